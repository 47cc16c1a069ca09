/*
 * Shows the coins earned in a race that ended in a crash and pays them out, either once through
 * ButtonClaim or doubled after a rewarded video. The video path needs three calls in order.
 * ButtonRewardVideo sets _calledForRV, OnRewardReceived turns it into _gotRewardFromAd, and
 * OnRewardedVideoClosed pays only if that flag is set. Both payouts read
 * RotationManager.NewCoinsTotal, update the challenge counters, raise OnRaceEnd and close the
 * screen into the prize screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class RaceCrashScreenController : MenuController {
    private bool _calledForRV;
    private bool _gotRewardFromAd;
    private int _currentReward;

    [SerializeField]
    private TextMeshProUGUI _rewardLabel;

    [SerializeField]
    private TextMeshProUGUI _rewardLabelAmount;

    [SerializeField]
    private TextMeshProUGUI _rewardLabelAmount1;

    private int currentPos;

    public int amountOfHours;
    public int earned;
    

    public delegate void RewardEvent(int x);
    public static event RewardEvent OnRewardClaimed;

    public delegate void GameEvent();
    public static event GameEvent OnRaceEnd;

    public void OnRewardReceived(object placement)
    {
        // Reward callbacks are ignored unless this screen asked for the video, and the request is
        // cleared so one video can set the flag only once.
        if (_calledForRV)
        {
            _gotRewardFromAd = true;
            _calledForRV = false;
        }
    }

    /// <summary>
    /// Pays the doubled amount when the video closes, only if the reward flag was set.
    /// </summary>
    public void OnRewardedVideoClosed()
    {
        if (_gotRewardFromAd)
        {
            _gotRewardFromAd = false;
            ExecuteReward2(isDailyReward: true);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Labels are refilled from the race total on every enable; with a total of 40 they show
        // 40, 80 on the doubled label, and 40.
        this._rewardLabel.text = "$" + MonoSingleton<RotationManager>.Instance.NewCoinsTotal + string.Empty;
        this._rewardLabelAmount.text = "DOuBLE $" + (MonoSingleton<RotationManager>.Instance.NewCoinsTotal *2) + string.Empty;
        this._rewardLabelAmount1.text = "收集 $" + MonoSingleton<RotationManager>.Instance.NewCoinsTotal;
    }


    private void OnDisable()
    {

    }

    private void ExecuteReward(bool isDailyReward = true)
    {
        MonoSingleton<Challenges>.Instance.addCrash();
        MonoSingleton<Challenges>.Instance.addScore();
        MonoSingleton<Challenges>.Instance.unlockedPrizesCheck();

        // Adds the race total once; ExecuteReward2 below is the same flow with the total doubled.
        MonoSingleton<PersistenceEngine>.Instance.Currency += MonoSingleton<RotationManager>.Instance.NewCoinsTotal;

        if (RaceCrashScreenController.OnRaceEnd != null)
        {
            RaceCrashScreenController.OnRaceEnd();
        }

        // The prize-screen transition and the currency animation run as the callback passed to
        // base.Disable, not right away.
        base.Disable(delegate
        {
            MonoSingleton<CanvasController>.Instance.TransitionToPrizeScreen();
            MonoSingleton<CanvasController>.Instance.CurrencyAnimation.Animate(0f);
        });
    }

    private void ExecuteReward2(bool isDailyReward = true)
    {
        MonoSingleton<Challenges>.Instance.addCrash();
        MonoSingleton<Challenges>.Instance.addScore();
        MonoSingleton<Challenges>.Instance.unlockedPrizesCheck();


        MonoSingleton<PersistenceEngine>.Instance.Currency += MonoSingleton<RotationManager>.Instance.NewCoinsTotal * 2;

        if (RaceCrashScreenController.OnRaceEnd != null)
        {
            RaceCrashScreenController.OnRaceEnd();
        }

        base.Disable(delegate
        {
            MonoSingleton<CanvasController>.Instance.TransitionToPrizeScreen();
            MonoSingleton<CanvasController>.Instance.CurrencyAnimation.Animate(0f);
        });
    }

    public void ButtonClaim()
    {
        ExecuteReward(true);
    }

    public void ButtonRewardVideo()
    {
        _calledForRV = true;
        // The string holds this object's name, the method to run when the video closes and the
        // class name, separated by commas.
        AdMander.Instance.ShowReward(gameObject.name + ",OnRewardedVideoClosed,RaceCrashScreenController");
    }
}
