/*
 * Runs the store screen. Enabling it shows the header, subscribes UpdateDiamondCounter to currency
 * changes, shows the balance, refreshes the store and sets the video reward label from the trick
 * count. OnDisable removes the subscription and hides the header. _rewardAsked is shared by the
 * reward handlers and by the start value of the count-up animation.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class StoreScreenController : MenuController
{
    [SerializeField] private TextMeshProUGUI _currencyLabel;
	[SerializeField] private TextMeshProUGUI _videoText;
    [SerializeField] private GameObject _shopHeader;

    private bool _calledForRV;
    private bool _gotRewardFromAd;

    private int _rewardAsked;

    protected override void OnEnable()
    {
        _shopHeader.SetActive(true);
        base.OnEnable();
        PersistenceEngine.OnCurrencyChange += UpdateDiamondCounter;
        _currencyLabel.text = "$" + MonoSingleton<PersistenceEngine>.Instance.Currency;
        MonoSingleton<StoreController>.Instance.UpdateStore();

        // Thresholds are checked from the highest down, so the first match wins. Example: 120
        // tricks shows +$5000 and 19 shows +$100. UpdateDiamondCounter repeats the same ladder.
        if (MonoSingleton<PersistenceEngine>.Instance.Tricks >= 150)
        {
	        _videoText.text = "+$10000";
        }
		else if (MonoSingleton<PersistenceEngine>.Instance.Tricks >= 100)
		{
	        _videoText.text = "+$5000";
		}
		else if (MonoSingleton<PersistenceEngine>.Instance.Tricks >= 50)
		{
	        _videoText.text = "+$2500";
		}
		else if (MonoSingleton<PersistenceEngine>.Instance.Tricks >= 20)
		{
	        _videoText.text = "+$1000";
		}
		else
		{
		    _videoText.text =  "+$100";
        }
    }

    private void OnDisable()
    {
        PersistenceEngine.OnCurrencyChange -= UpdateDiamondCounter;
        _shopHeader.SetActive(false);
    }

    private void OnRewardReceived(object placement)
    {
        // A reward counts only while a rewarded view was requested. The request flag is cleared so
        // that one request yields one reward.
        if (!_calledForRV) return;
        _gotRewardFromAd = true;
        _calledForRV = false;
    }

    private void OnRewardedVideoClosed()
    {
        // Credits _rewardAsked only if OnRewardReceived ran first. The flag is cleared, so a
        // second close adds nothing.
        if (!_gotRewardFromAd) return;

        _gotRewardFromAd = false;
        MonoSingleton<PersistenceEngine>.Instance.Currency += _rewardAsked;
        _currencyLabel.text = "$" + MonoSingleton<PersistenceEngine>.Instance.Currency + string.Empty;
    }

    private void OfferwallAdCreditedEvent(Dictionary<string, object> dict)
    {
        // The entry is cast to string. If the text does not parse, TryParse sets _rewardAsked to 0
        // and the balance does not change.
        int.TryParse((string)dict["credits"], out _rewardAsked);
        MonoSingleton<PersistenceEngine>.Instance.Currency += _rewardAsked;
    }

	private void UpdateDiamondCounter(int x)
    {
		int currency;
	    // The label begins with "$", which is left out of the parse, so a lower balance is set
	    // directly and only a higher one is animated.
	    int.TryParse(_currencyLabel.text.TrimStart('$'), out currency);

		if (x > currency)
		{
		    float duration = 0.5f;
	        // The count starts _rewardAsked below the new balance. Example: a balance of 1500
	        // after a 500 reward counts up from 1000 to 1500.
	        int fromAmount = MonoSingleton<PersistenceEngine>.Instance.Currency - _rewardAsked;
		    int toAmount = MonoSingleton<PersistenceEngine>.Instance.Currency;

	        MonoSingleton<ScoreController>.Instance.AnimateLabelCount(fromAmount, toAmount, _currencyLabel, duration);
	        MonoSingleton<CanvasController>.Instance.CurrencyAnimation.Animate(duration);
		}
		else
		{
		    _currencyLabel.text = "$" + x;
		}
		if (MonoSingleton<PersistenceEngine>.Instance.Tricks >= 150)
        {
	        _videoText.text = "+$10000";
        }
		else if (MonoSingleton<PersistenceEngine>.Instance.Tricks >= 100)
		{
	        _videoText.text = "+$5000";
		}
		else if (MonoSingleton<PersistenceEngine>.Instance.Tricks >= 50)
		{
	        _videoText.text = "+$2500";
		}
		else if (MonoSingleton<PersistenceEngine>.Instance.Tricks >= 20)
		{
	        _videoText.text = "+$1000";
		}
		else
		{
		    _videoText.text =  "+$100";
        }
    }

    public void ButtonBack()
    {
        IdleCheck.ReportAction();
        // Sets the title screen to open its levels box on return, before the disable transition
        // runs.
        MonoSingleton<CanvasController>.Instance.TitleScreen.ShouldAutoPopLevelsBox = true;

        Disable(() =>
        {
            MonoSingleton<CanvasController>.Instance.TransitionToTitleScreen();
        });
    }
    public void UpdateCurrency()
    {
        _currencyLabel.text = "$" + MonoSingleton<PersistenceEngine>.Instance.Currency + string.Empty;
    }

    public void ButtonOfferwall()
    {
        IdleCheck.ReportAction();
    }

}
