/*
 * Drives the title menu. On each enable it refreshes the high score, currency, level label and
 * store dot from PersistenceEngine, picks the endless or levels layout, and attaches ButtonStart
 * to PlayerController.OnRequestGameStart until disabled. Remote settings, subscribed once in
 * Start, can switch levels mode on and decide whether the fake splash screen stays up. Button
 * handlers hand off to CanvasController transitions through the inherited Disable, and every
 * Button handler except the empty ButtonShare calls IdleCheck.ReportAction. A five-tier table
 * keyed on PersistenceEngine.Tricks sets both the "+$" label, refreshed every frame, and the
 * amount ButtonPlus100RV adds to Currency.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;
using UnityEngine;


public class TitleScreenController : MenuController {
    [SerializeField] private GameObject _levelsModeButton;
    [SerializeField] private GameObject _endlessModeButton;
    [SerializeField] private GameObject _levelsBox;
    [SerializeField] private TextMeshProUGUI _highscore;
    [SerializeField] private TextMeshProUGUI _currency;
    [SerializeField] private TextMeshProUGUI _levelDescription;
    [SerializeField] private TextMeshProUGUI _levelCompleteLabel;
    [SerializeField] private Image _highscoreIcon;
    [SerializeField] private GUIHorizontalMovement _instructions;
    [SerializeField] private GameObject _fakeSplashScreen;
    [SerializeField] private GameObject _storeNoticeDot;
    [SerializeField] private TextMeshProUGUI _scoreLabelT;
    [SerializeField] private TextMeshProUGUI _plusCoinsLabel;
    [SerializeField] public TextMeshProUGUI _Instructions;

    /// <summary>
    /// Public and serialized, so the inspector or ShouldAutoPopLevelsBox can request a one-shot pop
    /// animation; SetupLevelsMode consumes it and SetupEndlessMode clears it.
    /// </summary>
    public bool _shouldAutoPopLevelsBox;

    /// <summary>
    /// Stays false until remote settings arrive, and while false every setup path chooses endless
    /// mode.
    /// </summary>
    private bool _levelsModeEnabled;
    private bool _startWithLevelsMode;
    private bool _shouldDisplaySplashInterstitial;
    private bool _calledForRV;
    private bool _gotRewardFromAd;
    /// <summary>
    /// Last amount added to Currency by ButtonPlus100RV or the offerwall credit; the counter
    /// animations start from Currency minus this value.
    /// </summary>
    private int _rewardAsked;
    public Animator mask;

	public bool ShouldAutoPopLevelsBox {
		get{ return _shouldAutoPopLevelsBox; }
		set{ _shouldAutoPopLevelsBox = value; }
	}

	/// <summary>
	/// Resets the remote-driven flags and shows the fake splash screen; HandleRemoteSettingsUpdate
	/// later hides it unless the StaticInterstitial setting is true.
	/// </summary>
	void Start() {
        _levelsModeEnabled                  = false;
        _startWithLevelsMode                = false;
        _shouldDisplaySplashInterstitial    = false;
        _fakeSplashScreen.SetActive(true);
        _shouldAutoPopLevelsBox             = false;
        RemoteSettings.Updated              += HandleRemoteSettingsUpdate;
    }

    protected override void OnEnable() {
        base.OnEnable();

        _highscore.text = MonoSingleton<PersistenceEngine>.Instance.HighScore.ToString();
        _currency.text = "$" + MonoSingleton<PersistenceEngine>.Instance.Currency.ToString();

        MonoSingleton<UpgradeManager>.Instance.CheckUpgradesInfo();
        MonoSingleton<UpgradeManager>.Instance.UpdateStats();

        // Enables the instructions' horizontal movement half a second after the menu appears.
        Invoke("AnimateInstructions", 0.5f);

        // Level is shown one-based, so a stored Level of 0 reads "LVL: 1".
        _scoreLabelT.text = "LVL: " + (MonoSingleton<PersistenceEngine>.Instance.Level + 1);

        // Paired with the removal in OnDisable, so the handler is attached only while the menu is
        // active.
        PlayerController.OnRequestGameStart += ButtonStart;

		// Before remote settings enable levels mode this always lays out endless mode; afterwards
		// it keeps whichever mode GameController holds.
		if(!_levelsModeEnabled) 
            SetupEndlessMode();
        else
            if(MonoSingleton<GameController>.Instance.Mode == GameMode.Endless)
                SetupEndlessMode();
            else
                SetupLevelsMode();

        UpdateStoreButtonDotStatus();

        // Same tiers as Update and ButtonPlus100RV; for example 75 Tricks fails the 150 and 100
        // checks, matches >= 50 and shows "+$2500".
        if (MonoSingleton<PersistenceEngine>.Instance.Tricks >= 150)
        {
            _plusCoinsLabel.text = "+$10000";
        }
        else if (MonoSingleton<PersistenceEngine>.Instance.Tricks >= 100)
        {
            _plusCoinsLabel.text = "+$5000";
        }
        else if (MonoSingleton<PersistenceEngine>.Instance.Tricks >= 50)
        {
            _plusCoinsLabel.text = "+$2500";
        }
        else if (MonoSingleton<PersistenceEngine>.Instance.Tricks >= 20)
        {
            _plusCoinsLabel.text = "+$1000";
        }
        else
        {
            _plusCoinsLabel.text = "+$100";
        }



    }

    private void OnDisable() {
        PlayerController.OnRequestGameStart -= ButtonStart;
    }

    /// <summary>
    /// RemoteSettings.Updated is static and subscribed once in Start, so it is removed here.
    /// </summary>
    private void OnDestroy() {
        RemoteSettings.Updated -= HandleRemoteSettingsUpdate;
    }

    /// <summary>
    /// Reads three remote booleans, each false when the key is absent. While the fake splash is
    /// still showing, StartWithLevelsMode chooses the starting mode; once the splash is gone, the
    /// mode already held by GameController is kept, so a later update does not switch the player's
    /// current mode.
    /// </summary>
    private void HandleRemoteSettingsUpdate() {
        _levelsModeEnabled                  = RemoteSettings.GetBool("LevelsMode", false);
        _startWithLevelsMode                = RemoteSettings.GetBool("StartWithLevelsMode", false);
        _shouldDisplaySplashInterstitial    = RemoteSettings.GetBool("StaticInterstitial", false);

        if(!_levelsModeEnabled)
            SetupEndlessMode();
        else
            if(_fakeSplashScreen.activeSelf)
                if(_startWithLevelsMode)
                    SetupLevelsMode();
                else
                    SetupEndlessMode();
            else
                if(MonoSingleton<GameController>.Instance.Mode == GameMode.Endless)
                    SetupEndlessMode();
                else
                    SetupLevelsMode();

        // The splash stays up only when StaticInterstitial is true; nothing in this method hides
        // it in that case.
        if(!_shouldDisplaySplashInterstitial)
            _fakeSplashScreen.SetActive(false);
    }

    /// <summary>
    /// Swaps the mode buttons, shows the levels box, writes GameMode.Levels to GameController and
    /// shows the current level description from LevelsModeController.
    /// </summary>
    private void SetupLevelsMode() {

        _levelsModeButton.SetActive(false);
        _endlessModeButton.SetActive(true);
        _levelsBox.SetActive(true);

        // The pop request is consumed here: the box grows to 0.7 scale over 0.2 s with an OutBack
        // overshoot, and the level-complete label is shrunk to zero so it is hidden.
        if(_shouldAutoPopLevelsBox) {
            _shouldAutoPopLevelsBox = false;
            _levelsBox.transform.DOScale(Vector3.one * 0.7f, 0.2f).SetEase(Ease.OutBack);
            _levelCompleteLabel.gameObject.transform.localScale = Vector3.zero;
        }

        MonoSingleton<GameController>.Instance.Mode = GameMode.Levels;

        _levelDescription.text = MonoSingleton<LevelsModeController>.Instance.CurrentLevelDescription;
    }

    /// <summary>
    /// Unlike SetupLevelsMode it does not write GameController.Mode; ButtonEndlessMode sets that
    /// itself, while the enable and remote-settings paths call this without changing the mode.
    /// </summary>
    private void SetupEndlessMode() {
        _levelsModeButton.SetActive(true);
        _endlessModeButton.SetActive(false);
        _levelsBox.SetActive(false);
        _shouldAutoPopLevelsBox = false;
        _levelCompleteLabel.gameObject.SetActive(false);
    }

    private void AnimateInstructions() {
        _instructions.enabled = true;
    }

    public void UpdateCurrency() {
        _currency.text = "$" + MonoSingleton<PersistenceEngine>.Instance.Currency.ToString();
        UpdateStoreButtonDotStatus();
    }


    /// <summary>
    /// The dot shows when Currency is at least 1000 or an unlocked item is waiting to be claimed;
    /// for example 999 with nothing unclaimed hides it.
    /// </summary>
    private void UpdateStoreButtonDotStatus() {
        if(MonoSingleton<PersistenceEngine>.Instance.Currency >= 1000
            || MonoSingleton<PersistenceEngine>.Instance.IsItemUnlockedButNotClaimed())
            _storeNoticeDot.SetActive(true);
        else
            _storeNoticeDot.SetActive(false);
    }

    /// <summary>
    /// Polls every frame: rewrites the reward label from Tricks and, when UpgradeManager has
    /// flagged a currency change, redraws the currency and clears the flag so the redraw happens
    /// once per change.
    /// </summary>
    void Update()
    {
        if (MonoSingleton<PersistenceEngine>.Instance.Tricks >= 150)
        {
            _plusCoinsLabel.text = "+$10000";
        }
        else if (MonoSingleton<PersistenceEngine>.Instance.Tricks >= 100)
        {
            _plusCoinsLabel.text = "+$5000";
        }
        else if (MonoSingleton<PersistenceEngine>.Instance.Tricks >= 50)
        {
            _plusCoinsLabel.text = "+$2500";
        }
        else if (MonoSingleton<PersistenceEngine>.Instance.Tricks >= 20)
        {
            _plusCoinsLabel.text = "+$1000";
        }
        else
        {
            _plusCoinsLabel.text = "+$100";
        }

        if (MonoSingleton<UpgradeManager>.Instance.currencyChange)
        {
            _currency.text = "$" + MonoSingleton<PersistenceEngine>.Instance.Currency + string.Empty;
            MonoSingleton<UpgradeManager>.Instance.currencyChange = false;
        }
    }

    /// <summary>
    /// Animates the currency label counting up by _rewardAsked over 0.5 s; for example Currency
    /// 1500 after a 1000 reward counts from 500 to 1500. The store dot here looks only at the 1000
    /// threshold.
    /// </summary>
    private void UpdateDiamondsCounter(int x) {
        float duration      = 0.5f;
        int fromValue       = MonoSingleton<PersistenceEngine>.Instance.Currency - _rewardAsked;
        int toValue         = MonoSingleton<PersistenceEngine>.Instance.Currency;

        MonoSingleton<ScoreController>.Instance.AnimateLabelCount(fromValue, toValue, _currency, duration);
        MonoSingleton<CanvasController>.Instance.CurrencyAnimation.Animate(duration);

        if(MonoSingleton<PersistenceEngine>.Instance.Currency >= 1000)
            _storeNoticeDot.SetActive(true);
        else
            _storeNoticeDot.SetActive(false);


    }

    /// <summary>
    /// Plays the level-complete sequence: the label pops in over 0.15 s, its first child animates
    /// the label text, it holds for 1 s, slides to x = -600 in 0.3 s, then the levels box grows
    /// back to 0.7. The final callback restores the label's start position and zero scale so the
    /// next call starts from the same state.
    /// </summary>
    public void SetupLevelComplete() {
        GameObject labelGO = _levelCompleteLabel.gameObject;
        RectTransform labelRT = labelGO.GetComponent<RectTransform>();
        // Captured before the slide so the OnComplete callback can put the label back where it
        // started.
        Vector3 originalPos = labelRT.anchoredPosition;

        labelRT.localScale = Vector3.zero;
        labelGO.SetActive(true);

        // The levels box is hidden at zero scale until the last step of the sequence brings it
        // back.
        _levelsBox.transform.localScale = Vector3.zero;

        Sequence labelAnim = DOTween.Sequence();
        labelAnim.Append(
            labelRT.DOScale(Vector3.one, 0.15f)
                .OnComplete(delegate() {
                    // Requires the label's first child to carry an OutwardTextEffect component.
                    labelGO.transform.GetChild(0).GetComponent<OutwardTextEffect>().Animate(_levelCompleteLabel.text);
                })
        );
        labelAnim.AppendInterval(1f);
        labelAnim.Append(
            labelRT.DOAnchorPosX(-600, 0.3f)
        );
        labelAnim.Append(
            _levelsBox.transform.DOScale(Vector3.one * 0.7f, 0.15f)
        );
        labelAnim.OnComplete(delegate() {
            labelRT.anchoredPosition = originalPos;
            labelRT.localScale = Vector3.zero;
        });
    }

    /// <summary>
    /// Shrinks the levels box and passes the store transition as the callback of the inherited
    /// Disable.
    /// </summary>
    public void ButtonStore() {
        _levelsBox.transform.DOScale(Vector3.zero, 0.2f);
        Disable(()=>{
            MonoSingleton<CanvasController>.Instance.TransitionToStoreScreen();
        });

        IdleCheck.ReportAction();
    }

    /// <summary>
    /// Runs from the start button and from PlayerController.OnRequestGameStart. It queues the game
    /// transition through Disable, hides the high-score icon and text at zero scale, shrinks the
    /// levels box and resets the race challenge. Once PopOutUI(0) completes it deactivates this
    /// object, which runs OnDisable and detaches the event handler.
    /// </summary>
    public void ButtonStart() {
        Disable(()=>{
            MonoSingleton<CanvasController>.Instance.TransitionToGame2();
        });
        _highscoreIcon.transform.localScale = Vector3.zero;
        _highscore.transform.localScale = Vector3.zero;
        _levelsBox.transform.DOScale(Vector3.zero, 0.2f);
        MonoSingleton<Challenges>.Instance.RaceReset();
        PopOutUI(0).OnComplete(delegate() {
            gameObject.SetActive(false);
        });

        IdleCheck.ReportAction();
    }

    /// <summary>
    /// Sets GameMode.Endless explicitly because SetupEndlessMode leaves GameController's mode
    /// untouched.
    /// </summary>
    public void ButtonEndlessMode() {
        SetupEndlessMode();
        MonoSingleton<GameController>.Instance.Mode = GameMode.Endless;
        IdleCheck.ReportAction();
    }

    public void ButtonLevelsMode() {
        SetupLevelsMode();
        IdleCheck.ReportAction();
    }

    public void ButtonInstagram() {
        MonoSingleton<SocialAccountsController>.Instance.OpenInstagram(string.Empty);
        IdleCheck.ReportAction();
    }

    /// <summary>
    /// Picks the amount from the Tricks tiers and adds it to Currency at once; for example 20 to 49
    /// Tricks adds 1000, and 150 or more adds 10000. _rewardAsked keeps the amount for the counter
    /// animations, and UpdateCurrency then redraws the label and the dot.
    /// </summary>
    public void ButtonPlus100RV() {
        if (MonoSingleton<PersistenceEngine>.Instance.Tricks >= 150)
        {
            _rewardAsked = 10000;
        }
        else if (MonoSingleton<PersistenceEngine>.Instance.Tricks >= 100)
        {
            _rewardAsked = 5000;
        }
        else if (MonoSingleton<PersistenceEngine>.Instance.Tricks >= 50)
        {
            _rewardAsked = 2500;
        }
        else if (MonoSingleton<PersistenceEngine>.Instance.Tricks >= 20)
        {
            _rewardAsked = 1000;
        }
        else
        {
            _rewardAsked = 100;
        }

     
        MonoSingleton<PersistenceEngine>.Instance.Currency += _rewardAsked;
        UpdateCurrency();

        IdleCheck.ReportAction();
    }

    public void ButtonShare() {
    }

    /// <summary>
    /// Reads the "credits" entry as a string; a non-numeric value makes TryParse set _rewardAsked
    /// to 0, so Currency is unchanged.
    /// </summary>
    private void OfferwallAdCreditedEvent(Dictionary<string, object> dict) {
        int.TryParse((string)dict["credits"], out _rewardAsked);
        MonoSingleton<PersistenceEngine>.Instance.Currency += _rewardAsked;
    }

    /// <summary>
    /// Compares x with the number parsed from the currency label. When x is larger it animates from
    /// Currency minus _rewardAsked up to Currency; otherwise it writes x to the label directly.
    /// </summary>
    private void UpdateDiamondCounter(int x) {
        int currentC;

        int.TryParse(_currency.text, out currentC);
        
        if(x > currentC) {
            float duration      = 0.5f;
            int fromValue       = MonoSingleton<PersistenceEngine>.Instance.Currency - _rewardAsked;
            int toValue         = MonoSingleton<PersistenceEngine>.Instance.Currency;

            MonoSingleton<ScoreController>.Instance.AnimateLabelCount(fromValue, toValue, _currency, duration);
            MonoSingleton<CanvasController>.Instance.CurrencyAnimation.Animate(duration);
        }
        else
            _currency.text = "$" + x.ToString();
    }

    public void reward10000Coins()
    {
        MonoSingleton<PersistenceEngine>.Instance.Currency += 10000;
    }

    public void ButtonOfferwall() {
        IdleCheck.ReportAction();
    }

    public void TurnOnNotif() {
        _storeNoticeDot.SetActive(true);
    }

    public void TurnOffNotif() {
        _storeNoticeDot.SetActive(false);
    }

    /// <summary>
    /// The mask's "in" trigger and the upgrade hint appear only while the stored FirstTime3 counter
    /// is below 1.
    /// </summary>
    public void TurnOnMask() {
        if (MonoSingleton<PersistenceEngine>.Instance.FirstTime3 < 1)
        {
            mask.SetTrigger("in");
            _Instructions.text = "upgrade your bike to win more races!";
        }
    }
}
