/*
 * Runs the results screen at the end of a race. On enable it fills the leaderboard with random
 * rivals, highlights the player's row at their finishing rank and works out a rank multiplier on
 * RotationManager.NewCoinsTotal. NextButton shows the reward pop-up and counts the winnings up.
 * The player then claims once through ButtonClaim, or doubled after a rewarded video through the
 * flag handshake OnRewardReceived then OnRewardedVideoClosed. Both payouts raise OnRaceEnd, remove
 * the row's effect and close into the prize screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using System.Collections.Generic;
using System;
using System.Collections;

public class RaceEndScreenController : MenuController {

    [SerializeField]
    private GameObject popUp;

    [SerializeField]
    private GameObject[] leaderboardObjects;

    [SerializeField]
    private string[] playerNames;

    [SerializeField]
    private TextMeshProUGUI _rewardLabelAmount;

    [SerializeField]
    private TextMeshProUGUI _rewardLabelAmount1;

    private int currentPos;

    private int coins;
    private int origionalCoins;

    public TextMeshProUGUI winningsT;
    public TextMeshProUGUI timesT;
    public Animator anim;


    public int amountOfHours;
    public int earned;

    private bool _calledForRV;
    private bool _gotRewardFromAd;
    private int _currentReward;

    public delegate void GameEvent();
    public static event GameEvent OnRaceEnd;

    public void OnRewardReceived(object placement)
    {
        if (_calledForRV)
        {
            _gotRewardFromAd = true;
            _calledForRV = false;
        }
    }

    public void OnRewardedVideoClosed()
    {
        if (_gotRewardFromAd)
        {
            _gotRewardFromAd = false;
            ExecuteReward2();
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        AdMander.Instance.BtnClick("GameEnd");

        anim = this.GetComponent<Animator>();

        anim.SetTrigger("in");

        // PlayerPos is used as a 1-based rank and indexes leaderboardObjects as currentPos - 1, so
        // it must lie between 1 and the number of rows.
        currentPos = MonoSingleton<PositionManager>.Instance.PlayerPos;

        // Every row first gets a random name and a made-up score of 15 to 29 times CurrTricks,
        // because the integer Random.Range excludes its maximum. The player's row is overwritten
        // below.
        for (int i = 0; i < leaderboardObjects.Length; i++)
        {
            int nameIndex = UnityEngine.Random.Range(0, playerNames.Length);
            leaderboardObjects[i].GetComponent<LeaderboardPosInfo>().name.text = playerNames[nameIndex];

            int scoreFactor = UnityEngine.Random.Range(15, 30);

            leaderboardObjects[i].GetComponent<LeaderboardPosInfo>().score.text = "$" + (scoreFactor * MonoSingleton<UpgradeManager>.Instance.CurrTricks).ToString();
        }

        leaderboardObjects[currentPos - 1].GetComponent<LeaderboardPosInfo>().name.text = "玩家";

        // The added ScaleRotateEffect makes the player's row pulse; ExecuteReward or
        // ExecuteReward2 removes it again.
        leaderboardObjects[currentPos - 1].gameObject.AddComponent<ScaleRotateEffect>();

        leaderboardObjects[currentPos - 1].gameObject.GetComponent<ScaleRotateEffect>()._scalePct = 0.1f;
        leaderboardObjects[currentPos - 1].gameObject.GetComponent<ScaleRotateEffect>()._scaleDuration = 0.5f;
        leaderboardObjects[currentPos - 1].gameObject.GetComponent<ScaleRotateEffect>()._scaleInterval = 1f;

        leaderboardObjects[currentPos - 1].GetComponent<LeaderboardPosInfo>().score.text = "$" + MonoSingleton<RotationManager>.Instance.NewCoinsTotal + string.Empty;

        origionalCoins = MonoSingleton<RotationManager>.Instance.NewCoinsTotal;

        // Rank sets the multiplier on the race total: 1st is x10 with confetti and a counted win,
        // 2nd x5, 3rd x2, anything else x1. With a total of 40 and rank 2, coins is 200.
        switch (currentPos)
        {
            case 1:

                MonoSingleton<Conffetti>.Instance.spawnConffetti();
                MonoSingleton<Challenges>.Instance.addWin();

                coins = MonoSingleton<RotationManager>.Instance.NewCoinsTotal * 10;
                break;
            case 2:
                coins = MonoSingleton<RotationManager>.Instance.NewCoinsTotal * 5;
                
                break;
            case 3:
                coins = MonoSingleton<RotationManager>.Instance.NewCoinsTotal * 2;
                
                break;
            // Ranks past third get no count-up in NextButton, so the final winnings text is
            // written here and the multiplier text cleared.
            default:
                coins = MonoSingleton<RotationManager>.Instance.NewCoinsTotal;
                winningsT.text = "$" + MonoSingleton<RotationManager>.Instance.NewCoinsTotal;
                timesT.text = string.Empty;
                break;
        }

        // Continuing the example, the doubled offer reads 400 and the plain claim 200.
        this._rewardLabelAmount.text = "广告加倍 $ " + coins*2 + " ";
        this._rewardLabelAmount1.text = "获得 $ " + coins + " ";
    }


    private void OnDisable()
    {

    }

    public void NextButton()
    {
        popUp.SetActive(true);
        

        anim.SetTrigger("pop");



        // Counts winningsT up from the race total to its multiplied value over two seconds; ranks
        // past third were already labelled in OnEnable.
        switch (currentPos)
        {
            case 1:

                AnimateLabelCount(MonoSingleton<RotationManager>.Instance.NewCoinsTotal, (MonoSingleton<RotationManager>.Instance.NewCoinsTotal * 10), winningsT, 0,2);
                break;
            case 2:
                AnimateLabelCount(MonoSingleton<RotationManager>.Instance.NewCoinsTotal, (MonoSingleton<RotationManager>.Instance.NewCoinsTotal * 5), winningsT, 0,2);
                break;
            case 3:
                AnimateLabelCount(MonoSingleton<RotationManager>.Instance.NewCoinsTotal, (MonoSingleton<RotationManager>.Instance.NewCoinsTotal * 2), winningsT, 0,2);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Pays the same rank-multiplied total that OnEnable showed on the claim label.
    /// </summary>
    private void ExecuteReward()
    {
        popUp.SetActive(false);
        switch (currentPos)
        {
            case 1:

                MonoSingleton<PersistenceEngine>.Instance.Currency += MonoSingleton<RotationManager>.Instance.NewCoinsTotal * 10;
                break;
            case 2:
                MonoSingleton<PersistenceEngine>.Instance.Currency += MonoSingleton<RotationManager>.Instance.NewCoinsTotal * 5;
                break;
            case 3:
                MonoSingleton<PersistenceEngine>.Instance.Currency += MonoSingleton<RotationManager>.Instance.NewCoinsTotal * 2;
                break;
            default:
                MonoSingleton<PersistenceEngine>.Instance.Currency += MonoSingleton<RotationManager>.Instance.NewCoinsTotal;
                break;
        }

        if (RaceEndScreenController.OnRaceEnd != null)
        {
            RaceEndScreenController.OnRaceEnd();
        }
        // Destroy is deferred to the end of the frame, so the next line still finds the component,
        // and Kill stops its endless tweens.
        Destroy(leaderboardObjects[currentPos - 1].gameObject.GetComponent<ScaleRotateEffect>());
        leaderboardObjects[currentPos - 1].gameObject.GetComponent<ScaleRotateEffect>().Kill();

        // The prize-screen transition runs as the callback passed to base.Disable.
        base.Disable(delegate
        {
            MonoSingleton<CanvasController>.Instance.TransitionToPrizeScreen();
            MonoSingleton<CanvasController>.Instance.CurrencyAnimation.Animate(0f);
        });
    }

    /// <summary>
    /// Same as ExecuteReward with every multiplier doubled, but it does not start the currency
    /// animation.
    /// </summary>
    public void ExecuteReward2()
    {
        popUp.SetActive(false);
        switch (currentPos)
        {
            case 1:
              
                // Each case pays twice the ExecuteReward amount, matching the doubled label; rank
                // 2 with a total of 40 pays 400.
                MonoSingleton<PersistenceEngine>.Instance.Currency += MonoSingleton<RotationManager>.Instance.NewCoinsTotal * 10*2;
                break;
            case 2:
                MonoSingleton<PersistenceEngine>.Instance.Currency += MonoSingleton<RotationManager>.Instance.NewCoinsTotal * 5*2;
                break;
            case 3:
                MonoSingleton<PersistenceEngine>.Instance.Currency += MonoSingleton<RotationManager>.Instance.NewCoinsTotal * 2*2;
                break;
            default:
                MonoSingleton<PersistenceEngine>.Instance.Currency += MonoSingleton<RotationManager>.Instance.NewCoinsTotal * 2;
                break;
        }

        if (RaceEndScreenController.OnRaceEnd != null)
        {
            RaceEndScreenController.OnRaceEnd();
        }
        Destroy(leaderboardObjects[currentPos - 1].gameObject.GetComponent<ScaleRotateEffect>());
        leaderboardObjects[currentPos - 1].gameObject.GetComponent<ScaleRotateEffect>().Kill();

        base.Disable(delegate
        {
            MonoSingleton<CanvasController>.Instance.TransitionToPrizeScreen();
        });
    }

    public void ButtonClaim()
    {
        ExecuteReward();
    }

    public void ButtonRewardVideo()
    {
        _calledForRV = true;
        // The string holds this object's name, the method to run when the video closes and the
        // class name, separated by commas.
        AdMander.Instance.ShowReward(gameObject.name + ",OnRewardedVideoClosed,RaceEndScreenController");
        Debug.Log("双倍广告");
    }

    public void AnimateLabelCount(int from, int to, TextMeshProUGUI label, float delay = 0, int duration = 0)
    {
        StartCoroutine(AnimateLabel(from, to, label, delay, duration));
    }

    /// <summary>
    /// Counts label from 'from' to 'to' over duration seconds, adding one fixed integer step per
    /// frame, with the frame count estimated from the current Time.deltaTime.
    /// </summary>
    IEnumerator AnimateLabel(int from, int to, TextMeshProUGUI label, float delay = 0, int duration = 0)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        int amountAdded = to - from;
        // Example: 40 to 400 over 2 seconds at 60 fps gives about 120 frames with a step of 3.
        int frames = (int)(duration / Time.deltaTime);
        int amountPerFrame = amountAdded / frames;

        // When the gap is smaller than the frame count the step rounds to 0, so it counts by 1 for
        // as many frames as the gap instead.
        if (amountPerFrame == 0)
        {
            amountPerFrame = 1;
            frames = amountAdded;
        }

        int originalAmount = from;

        for (int i = 0; i < frames; i++)
        {

            originalAmount += amountPerFrame;

            label.text = originalAmount.ToString();
            // The suffix shows the rank multiplier; other ranks keep the bare number set just
            // above.
            if (currentPos == 1)
            {
                label.text = "$" + originalAmount.ToString() + " x10";

            }
            else if (currentPos == 2)
            {
                label.text = "$" + originalAmount.ToString() + " x5";
            }
            else if (currentPos == 3)
            {
                label.text = "$" + originalAmount.ToString() + " x2";
            }


            yield return null;
        }

        // Ends on the exact target, since the integer step can leave the count short; 0 to 100
        // over 30 frames stops at 90.
        if (currentPos == 1)
        {
            label.text = "$" + to.ToString() + " x10";
        }
        else if (currentPos == 2)
        {
            label.text = "$" + to.ToString() + " x5";
        }
        else if (currentPos == 3)
        {
            label.text = "$" + to.ToString() + " x2";
        }
    }
}
