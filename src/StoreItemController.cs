/*
 * Drives one store tile. Initialize records a StoreItem, builds its preview, which is either a
 * spinning copy of the item's prefab or a sprite, and picks the action sprite and counter text
 * from the persisted StoreItemData and the item's unlock rule. ButtonUse is the tap handler: it
 * branches on the same lock state and rule to select, count a rewarded view, claim, open
 * Instagram, fill the shared ChallengesText panel, or buy. UpdateVisuals re-reads the persisted
 * data after a change and unlocks progress items whose target is met. All persistent state is kept
 * in PersistenceEngine under Item.ID, so Initialize must run first.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class StoreItemController : MonoBehaviour
{
    /// <summary>
    /// Set by Initialize. Every other method looks up StoreItems[Item.ID], so none of them may run
    /// before it.
    /// </summary>
    [HideInInspector]
    public StoreItem Item;

    public delegate void StoreItemEvent();
    /// <summary>
    /// Static, so one subscription hears selections from every tile. ActionSelect raises it after
    /// the chosen name is stored and before the transition to the title screen.
    /// </summary>
    public static event StoreItemEvent OnSelect;
    public delegate void StoreItemAudioEvent(AudioClip clip);
    /// <summary>
    /// Static event that passes _rvWatchedClip. ExecuteRVReward raises it half a second after a
    /// rewarded view is counted.
    /// </summary>
    public static event StoreItemAudioEvent OnRVWatched;

    [Header("Visual components for the Store Item")]
    [SerializeField] private Image _previewImage;
    [SerializeField] private Image _actionImage;
    /// <summary>
    /// Stays inactive except during the short flash in ExecuteRVReward, which activates it, fades
    /// its alpha to 1 and back, then hides it again.
    /// </summary>
    [SerializeField] private Image _flashImage;
    /// <summary>
    /// Shows progress such as 2/3 for rewarded-video items, a fixed label for other states, or
    /// nothing once the claim button is on.
    /// </summary>
    [SerializeField] private TextMeshProUGUI _achievementCounter;

    /// <summary>
    /// Each sprite is assigned to _actionImage to show what a tap will do. _selectImage also serves
    /// as the claim look in EnableClaimButton.
    /// </summary>
    [Header("Action Images")]
    [SerializeField] private Sprite _rewardedVideoImage;
    [SerializeField] private Sprite _selectImage;
    [SerializeField] private Sprite _instagramFollowImage;
    [SerializeField] private Sprite _dailyRewardImage;
    [SerializeField] private Sprite _purchaseImage;
    [SerializeField] private Sprite _claimImage;
    [SerializeField] private Sprite _unlockImage;
    /// <summary>
    /// EnableClaimButton turns this component and its two images on, and ActionClaim turns them off
    /// again.
    /// </summary>
    [Header("Claim's Button Shine Effect")]
    [SerializeField] private ShineAcross _shineEffect;

    [Header("SFX")]
    [SerializeField] private AudioClip _rvWatchedClip;

    /// <summary>
    /// The preview copy's MeshRenderer, kept by Initialize; ActionClaim animates it.
    /// </summary>
    private MeshRenderer _previewPrefabMesh;
    private SkinnedMeshRenderer _previewPrefabSkinnedMesh;

    private bool _calledForRV;
    private bool _gotRewardFromAd;

    private void OnEnable()
    {
    }

    /// <summary>
    /// Drops the handler that ActionInstagram may have added, so a disabled tile is not unlocked by
    /// a later account visit. Removing a handler that was never added has no effect on a C# event.
    /// </summary>
    private void OnDisable()
    {
        SocialAccountsController.OnAccountVisited -= this.AccountVisited;
    }

    private void OnRewardedVideoClosed()
    {
    }
    /// <summary>
    /// Counts one rewarded view for this item, then raises OnRVWatched after 0.5 s, flashes the
    /// tile and refreshes the counter. The count is persisted first, so the later read of
    /// StoreItems[Item.ID] already includes this view. Example: with RVNeeded 3, a count that goes
    /// from 1 to 2 shows 2/3, and the view that reaches 3 switches the tile to the claim button.
    /// </summary>
    public void ExecuteRVReward()
    {
        MonoSingleton<PersistenceEngine>.Instance.StoreItemAddRVCounter(Item.ID);

        // The chained OnComplete starts the flash once the 0.5 s delay tween has finished.
        DOVirtual.DelayedCall(0.5f, () =>
        {
            // A static event with no subscribers is null, so invoking it without this check would
            // throw.
            if (OnRVWatched != null)
            {
                OnRVWatched(_rvWatchedClip);
            }
        }).OnComplete(() =>
        {
            _flashImage.gameObject.SetActive(true);
            // originalColor is captured so the second half of the flash can return to it. With a
            // duration of 0.3, each half of the fade takes 0.15 s.
            Color originalColor = _flashImage.color;
            Color targetColor = originalColor;
            targetColor.a = 1f;
            float duration = 0.3f;
            _flashImage.DOColor(targetColor, duration/2).OnComplete(() =>
            {
                _flashImage.DOColor(originalColor, duration/2).OnComplete(() =>
                {
                    _flashImage.gameObject.SetActive(false);
                    StoreItemData itemData = MonoSingleton<PersistenceEngine>.Instance.StoreItems[Item.ID];

                    // Once the persisted count reaches RVNeeded, the tile becomes the claim
                    // button. The text set after EnableClaimButton replaces the empty string that
                    // it writes.
                    if (itemData.RVCounter >= Item.RVNeeded)
                    {
                        EnableClaimButton();
                        _achievementCounter.text = "选择";
                    }
                    else
                    {
                        _achievementCounter.text = itemData.RVCounter.ToString() + "/" + Item.RVNeeded.ToString();
                    }
                });
            });
        });
    }

    /// <summary>
    /// Stores Name in ChosenRider for riders and in ChosenItem for every other type, so a rider and
    /// a non-rider choice are kept side by side. It then notifies OnSelect listeners and returns to
    /// the title screen.
    /// </summary>
    private void ActionSelect()
    {
        if (Item.ItemType == StoreItem.Type.Rider)
            MonoSingleton<PersistenceEngine>.Instance.ChosenRider = Item.Name;
        else
            MonoSingleton<PersistenceEngine>.Instance.ChosenItem = Item.Name;
        if (OnSelect != null)
        {
            OnSelect();
        }
        MonoSingleton<CanvasController>.Instance.TransitionToTitleScreen();
    }

    private void ActionPurchase()
    {
        // Only items unlocked by currency can be bought. With too little currency, nothing
        // changes.
        if (Item.UnlockBy != StoreItem.Unlock.Currency) return;

        int itemPrice = Item.CurrencyAmount;
        // Example: Currency 500 with a price of 300 leaves 200 and unlocks the item. Currency 200
        // leaves everything unchanged.
        if (MonoSingleton<PersistenceEngine>.Instance.Currency >= itemPrice)
        {
            // Currency is deducted before the unlock is stored. UpdateVisuals then finds Locked
            // false and shows the select state.
            MonoSingleton<PersistenceEngine>.Instance.Currency -= itemPrice;
            MonoSingleton<PersistenceEngine>.Instance.StoreItemUnlock(Item.ID);
            UpdateVisuals();
        }
    }

    /// <summary>
    /// Passes the click to AdMander.BtnClick and then counts the view through ExecuteRVReward
    /// within the same call.
    /// </summary>
    private void ActionRewardedAd()
    {
        AdMander.Instance.BtnClick("UnlockRider");
        Debug.Log("解锁车手");
        ExecuteRVReward();
    }

    private void ActionInstagram()
    {
        // Removed before it is added, so repeated taps leave one handler for OnDisable to remove.
        SocialAccountsController.OnAccountVisited -= AccountVisited;
        SocialAccountsController.OnAccountVisited += AccountVisited;
        // The unlock itself happens later in AccountVisited, when SocialAccountsController raises
        // OnAccountVisited.
        MonoSingleton<SocialAccountsController>.Instance.OpenInstagram(String.Empty);
    }

    /// <summary>
    /// Turns the shine off, stores the unlock at once, then plays a bounce on the 3D preview and
    /// calls UpdateVisuals when it ends. It needs _previewPrefabMesh, which Initialize sets only
    /// when the item has a prefab whose root has a MeshRenderer.
    /// </summary>
    private void ActionClaim()
    {
        _shineEffect.enabled = false;
        _shineEffect.ShineImage.SetActive(false);
        _shineEffect.FlashImage.SetActive(false);
        MonoSingleton<PersistenceEngine>.Instance.StoreItemUnlock(Item.ID);
        
        Vector3 originalPrefabScale = _previewPrefabMesh.transform.localScale;
        Vector3 scaledUpPrefabScale;
        // Items unlocked by wins grow to 1.3 times their scale before settling back, and all other
        // items dip to 0.6 times. Example: a scale of 10 peaks at 13 for Wins and at 6 otherwise.
        if (Item.UnlockBy != StoreItem.Unlock.Wins)
        {
            scaledUpPrefabScale = originalPrefabScale * 0.6f;
        }

        else
        {
            scaledUpPrefabScale = originalPrefabScale * 1.3f;
        }

        Sequence itemClaimedSequence = DOTween.Sequence();

        itemClaimedSequence.Append(_previewPrefabMesh.transform.DOScale(scaledUpPrefabScale, 0.3f).SetEase(Ease.OutBack));
        itemClaimedSequence.Append(_previewPrefabMesh.transform.DOScale(originalPrefabScale, 0.2f));
        // Join runs the color change alongside the step that returns the preview to its size, so
        // both finish together after 0.2 s. The whole sequence lasts 0.5 s.
        itemClaimedSequence.Join(_previewPrefabMesh.material.DOColor(Color.white, 0.2f));

        itemClaimedSequence.OnComplete(() => {
            UpdateVisuals();
        });
    }

    /// <summary>
    /// Unlocks only when the visited account is Instagram and this item is unlocked by Instagram.
    /// Any other visit leaves the item untouched.
    /// </summary>
    private void AccountVisited(SocialAccount account)
    {
        if (account == SocialAccount.Instagram && Item.UnlockBy == StoreItem.Unlock.Instagram)
        {
            // CanvasController.Item is set before the unlock so the canvas receives this item.
            MonoSingleton<CanvasController>.Instance.Item = Item;
            MonoSingleton<PersistenceEngine>.Instance.StoreItemUnlock(Item.ID);
            UpdateVisuals();
        }
    }

    /// <summary>
    /// Shows the claim state: select sprite, shine on, counter cleared, and a notification turned
    /// on through CanvasController. It does not persist an unlock; callers do that separately where
    /// they need it.
    /// </summary>
    private void EnableClaimButton()
    {
        _actionImage.sprite = _selectImage;
        _shineEffect.enabled = true;
        _shineEffect.ShineImage.SetActive(true);
        _shineEffect.FlashImage.SetActive(true);
        _achievementCounter.text = String.Empty;
        MonoSingleton<CanvasController>.Instance.TurnOnNotif();
    }

    /// <summary>
    /// Call once after the tile is created. Branches are checked in order, so an unlocked item, or
    /// one whose rule is None, always shows the select state whatever its other settings are. For
    /// locked items, the Flips, Score and Unlocks branches persist the unlock as soon as the target
    /// is met. The OverallFlips, OverallScore, Wins, Crashes and Level branches only show the claim
    /// button.
    /// </summary>
    public void Initialize(StoreItem item)
    {
        Item = item;
        StoreItemData itemData = MonoSingleton<PersistenceEngine>.Instance.StoreItems[Item.ID];

        if(Item.Prefab != null)
        {
            // The 3D copy takes the place of the flat image, so the image is hidden.
            _previewImage.enabled = false;
            GameObject prefab = Instantiate(Item.Prefab);
            // Layer 5 is Unity's built-in UI layer. Only the root and its direct children are
            // moved to it, not deeper descendants.
            prefab.layer = 5;

            foreach (Transform child in prefab.transform)
            {
                child.gameObject.layer = 5;
            }

            // Passing false keeps the prefab's local values, which the following lines then
            // overwrite in the tile's own space.
            prefab.transform.SetParent(this.transform, false);
            _previewPrefabMesh = prefab.GetComponent<MeshRenderer>();

            // Riders and bikes are scaled by the same factor. Other types keep the prefab's own
            // scale.
            if (Item.ItemType == StoreItem.Type.Rider)
            {
                prefab.transform.localScale = prefab.transform.localScale * 36.1468f;
            }
            else if(Item.ItemType == StoreItem.Type.Bike)
            {
                prefab.transform.localScale = prefab.transform.localScale * 36.1468f;
            }

            // Riders sit 20 units up and every other type sits 20 units down, at the same x and z.
            if (Item.ItemType == StoreItem.Type.Rider)
                prefab.transform.localPosition = new Vector3(-2, 20, -200);
            else
                prefab.transform.localPosition = new Vector3(-2, -20, -200);

            // The added Rotator is set to spin the preview about its y axis.
            Rotator rotator = prefab.AddComponent<Rotator>();
            rotator.SelectedAxis = Rotator.Axis.y;
            rotator.Rotate = true;
        }
        else
        {
            _previewImage.sprite = Item.Sprite;
        }

        if (!itemData.Locked || Item.UnlockBy == StoreItem.Unlock.None)
        {
            _actionImage.sprite = _selectImage;
            _achievementCounter.text = "选择";
        }
        else if (Item.UnlockBy == StoreItem.Unlock.RewardedAds)
        {
            _actionImage.sprite = _rewardedVideoImage;
            _achievementCounter.gameObject.SetActive(true);
            // The persisted view count is compared with the number of views needed, which gives
            // either the claim button or text such as 1/3.
            if (itemData.RVCounter >= item.RVNeeded)
            {
                EnableClaimButton();
            }
            else
            {
                _achievementCounter.text = itemData.RVCounter.ToString() + "/" + item.RVNeeded.ToString();
            }
        }
        else if (Item.UnlockBy == StoreItem.Unlock.Instagram)
        {
            _actionImage.sprite = _instagramFollowImage;
        }
        else if (Item.UnlockBy == StoreItem.Unlock.DailyReward)
        {
            _actionImage.sprite = _dailyRewardImage;
        }
        else if (item.UnlockBy == StoreItem.Unlock.Flips)
        {
            // This branch reads the count from Challenges.flips, while OverallFlips reads
            // PersistenceEngine.OverallFlips.
            if (MonoSingleton<Challenges>.Instance.flips >= Item.Flips)
            {
                EnableClaimButton();
                MonoSingleton<PersistenceEngine>.Instance.StoreItemUnlock(Item.ID);
            }
            else
            {
                _actionImage.sprite = _unlockImage;
                _achievementCounter.text = "解锁";
            }
        }
        else if (item.UnlockBy == StoreItem.Unlock.OverallFlips)
        {
            if (MonoSingleton<PersistenceEngine>.Instance.OverallFlips >= Item.OverallFlips)
            {
                EnableClaimButton();
            }
            else
            {
                _actionImage.sprite = _unlockImage;
                _achievementCounter.text = "解锁";
            }
        }
        else if (item.UnlockBy == StoreItem.Unlock.Score)
        {
            if (MonoSingleton<Challenges>.Instance.score >= Item.Score)
            {
                EnableClaimButton();
                MonoSingleton<PersistenceEngine>.Instance.StoreItemUnlock(Item.ID);
            }
            else
            {
                _actionImage.sprite = _unlockImage;
                _achievementCounter.text = "解锁";
            }
        }
        else if (item.UnlockBy == StoreItem.Unlock.OverallScore)
        {
            if (MonoSingleton<PersistenceEngine>.Instance.OverallScore >= Item.OverallScore)
            {
                EnableClaimButton();
            }
            else
            {
                _actionImage.sprite = _unlockImage;
                _achievementCounter.text = "解锁";
            }
        }
        else if (item.UnlockBy == StoreItem.Unlock.Wins)
        {
            if (MonoSingleton<PersistenceEngine>.Instance.OverallWins >= Item.Wins)
            {
                EnableClaimButton();
            }
            else
            {
                _actionImage.sprite = _unlockImage;
                _achievementCounter.text = "解锁";
            }
        }
        else if (item.UnlockBy == StoreItem.Unlock.Crashes)
        {
            if (MonoSingleton<PersistenceEngine>.Instance.OverallCrash >= Item.Crashes)
            {
                EnableClaimButton();
            }
            else
            {
                _actionImage.sprite = _unlockImage;
                _achievementCounter.text = "解锁";
            }
        }
        else if (item.UnlockBy == StoreItem.Unlock.Unlocks)
        {
            if (MonoSingleton<Challenges>.Instance.overallUnlocks >= Item.Unlocks)
            {
                EnableClaimButton();
                MonoSingleton<PersistenceEngine>.Instance.StoreItemUnlock(Item.ID);
            }
            else
            {
                _actionImage.sprite = _unlockImage;
                _achievementCounter.text = "解锁";
            }
        }
        else if (item.UnlockBy == StoreItem.Unlock.Level)
        {

            // When the level is not yet reached, nothing is set here, so _actionImage and the
            // counter keep their current values.
            if (MonoSingleton<PersistenceEngine>.Instance.Level >= Item.Level)
            {
                EnableClaimButton();
            }
        }
        else
        {
            // Every rule not handled above, such as Currency, shows the unlock sprite and label.
            _actionImage.sprite = _unlockImage;
            _achievementCounter.text = "解锁";
        }
    }

    /// <summary>
    /// Re-reads the persisted data and refreshes the tile after a purchase, claim, rewarded view or
    /// account visit. Locked items whose rule has no branch here, such as Instagram, DailyReward or
    /// Currency, are left as they are.
    /// </summary>
    public void UpdateVisuals()
    {
        StoreItemData itemData = MonoSingleton<PersistenceEngine>.Instance.StoreItems[Item.ID];

        if (!itemData.Locked)
        {
            // Activated here because, in Initialize, only the rewarded-video path activates the
            // counter.
            _achievementCounter.gameObject.SetActive(true);
            _actionImage.sprite = _selectImage;
            _achievementCounter.text = "选择";
            // Resets the preview tint to white, which ActionClaim also fades toward. The null
            // check covers prefabs whose root has no MeshRenderer.
            if (Item.Prefab != null && _previewPrefabMesh != null)
                _previewPrefabMesh.material.color = Color.white;
        }

        else if (Item.UnlockBy == StoreItem.Unlock.RewardedAds)
        {
            if (itemData.RVCounter >= Item.RVNeeded)
            {
                EnableClaimButton();
            }
            else
            {
                _achievementCounter.text = itemData.RVCounter.ToString() + "/" + Item.RVNeeded.ToString();
            }
        }
        else if (Item.UnlockBy == StoreItem.Unlock.Flips)
        {
            
            // Each progress branch follows one pattern: show the claim button, set
            // CanvasController.Item, persist the unlock, then set newPrize. Because the unlock is
            // stored, the next call takes the first branch and shows the select state.
            if (MonoSingleton<Challenges>.Instance.flips >= Item.Flips)
            {
                EnableClaimButton();
                MonoSingleton<CanvasController>.Instance.Item = Item;
                MonoSingleton<PersistenceEngine>.Instance.StoreItemUnlock(Item.ID);
                MonoSingleton<CanvasController>.Instance.newPrize = true;
            }
            else
            {
                _actionImage.sprite = _unlockImage;
                _achievementCounter.text = "解锁";
            }
        }
        else if (Item.UnlockBy == StoreItem.Unlock.OverallFlips)
        {
            if (MonoSingleton<PersistenceEngine>.Instance.OverallFlips >= Item.OverallFlips)
            {
                EnableClaimButton();
                MonoSingleton<CanvasController>.Instance.Item = Item;
                MonoSingleton<PersistenceEngine>.Instance.StoreItemUnlock(Item.ID);
                MonoSingleton<CanvasController>.Instance.newPrize = true;
            }
            else
            {
                _actionImage.sprite = _unlockImage;
                _achievementCounter.text = "解锁";
            }
        }
        else if (Item.UnlockBy == StoreItem.Unlock.Wins)
        {
            if (MonoSingleton<PersistenceEngine>.Instance.OverallWins >= Item.Wins)
            {
                EnableClaimButton();
                MonoSingleton<CanvasController>.Instance.Item = Item;
                MonoSingleton<PersistenceEngine>.Instance.StoreItemUnlock(Item.ID);
                MonoSingleton<CanvasController>.Instance.newPrize = true;
            }
            else
            {
                _actionImage.sprite = _unlockImage;
                _achievementCounter.text = "解锁";
            }
        }
        else if (Item.UnlockBy == StoreItem.Unlock.Score)
        {
            if (MonoSingleton<Challenges>.Instance.score >= Item.Score)
            {
                EnableClaimButton();
                MonoSingleton<CanvasController>.Instance.Item = Item;
                MonoSingleton<PersistenceEngine>.Instance.StoreItemUnlock(Item.ID);
                MonoSingleton<CanvasController>.Instance.newPrize = true;
            }
            else
            {
                _actionImage.sprite = _unlockImage;
                _achievementCounter.text = "解锁";
            }
        }
        else if (Item.UnlockBy == StoreItem.Unlock.OverallScore)
        {
            if (MonoSingleton<PersistenceEngine>.Instance.OverallScore >= Item.OverallScore)
            {
                EnableClaimButton();
                MonoSingleton<CanvasController>.Instance.Item = Item;
                MonoSingleton<PersistenceEngine>.Instance.StoreItemUnlock(Item.ID);
                MonoSingleton<CanvasController>.Instance.newPrize = true;
            }
            else
            {
                _actionImage.sprite = _unlockImage;
                _achievementCounter.text = "解锁";
            }
        }
        else if (Item.UnlockBy == StoreItem.Unlock.Crashes)
        {
            if (MonoSingleton<PersistenceEngine>.Instance.OverallCrash >= Item.Crashes)
            {
                EnableClaimButton();
                MonoSingleton<CanvasController>.Instance.Item = Item;
                MonoSingleton<PersistenceEngine>.Instance.StoreItemUnlock(Item.ID);
                MonoSingleton<CanvasController>.Instance.newPrize = true;
            }
            else
            {
                _actionImage.sprite = _unlockImage;
                _achievementCounter.text = "解锁";
            }
        }
        else if (Item.UnlockBy == StoreItem.Unlock.Unlocks)
        {
            if (MonoSingleton<Challenges>.Instance.overallUnlocks >= Item.Unlocks)
            {
                EnableClaimButton();
                MonoSingleton<CanvasController>.Instance.Item = Item;
                MonoSingleton<PersistenceEngine>.Instance.StoreItemUnlock(Item.ID);
                MonoSingleton<CanvasController>.Instance.newPrize = true;
            }
            else
            {
                _actionImage.sprite = _unlockImage;
                _achievementCounter.text = "解锁";
            }
        }
        else if (Item.UnlockBy == StoreItem.Unlock.Level)
        {
            if (MonoSingleton<PersistenceEngine>.Instance.Level >= Item.Level)
            {
                EnableClaimButton();
                MonoSingleton<CanvasController>.Instance.Item = Item;
                MonoSingleton<PersistenceEngine>.Instance.StoreItemUnlock(Item.ID);
                MonoSingleton<CanvasController>.Instance.newPrize = true;
            }
            else
            {
                _actionImage.sprite = _unlockImage;
                _achievementCounter.text = "解锁";
            }
        }
    }

    /// <summary>
    /// Tap handler. An unlocked item is selected. Otherwise UnlockBy chooses the action. The
    /// progress rules only fill the shared ChallengesText panel with the target and current
    /// progress and then call updateText; they never unlock anything here. Any rule not listed
    /// falls through to ActionPurchase, which returns at once unless the rule is Currency.
    /// </summary>
    public void ButtonUse()
    {
        StoreItemData itemData = MonoSingleton<PersistenceEngine>.Instance.StoreItems[Item.ID];
        if (!itemData.Locked)
        {
            ActionSelect();
        }
        else if (Item.UnlockBy == StoreItem.Unlock.RewardedAds)
        {
            
            // With enough views the tap claims the item; otherwise it counts another rewarded
            // view.
            if (itemData.RVCounter >= Item.RVNeeded)
            {
                ActionClaim();
            }
            else
            {
                ActionRewardedAd();
            }
        }
        else if (Item.UnlockBy == StoreItem.Unlock.Instagram)
        {
            ActionInstagram();
        }
        else if(Item.UnlockBy == StoreItem.Unlock.Level)
        {
            MonoSingleton<ChallengesText>.Instance.currentSpawn = Item.Prefab;
            MonoSingleton<ChallengesText>.Instance.currentItem = Item;
            MonoSingleton<ChallengesText>.Instance.taskText.text = Item.Level + " 场比赛";
            // Example: level 4 against a target of 10 shows 4/10.
            MonoSingleton<ChallengesText>.Instance.UnlockText.text = MonoSingleton<PersistenceEngine>.Instance.Level + "/" + Item.Level;
            MonoSingleton<ChallengesText>.Instance.updateText();
        }
        else if (Item.UnlockBy == StoreItem.Unlock.Wins)
        {
            MonoSingleton<ChallengesText>.Instance.currentItem = Item;
            MonoSingleton<ChallengesText>.Instance.taskText.text = Item.Wins + " 比赛胜利";
            MonoSingleton<ChallengesText>.Instance.UnlockText.text = MonoSingleton<PersistenceEngine>.Instance.OverallWins + "/" + Item.Wins;
            MonoSingleton<ChallengesText>.Instance.updateText();
        }
        else if (Item.UnlockBy == StoreItem.Unlock.OverallFlips)
        {
            MonoSingleton<ChallengesText>.Instance.currentSpawn = Item.Prefab;
            MonoSingleton<ChallengesText>.Instance.currentItem = Item;
            MonoSingleton<ChallengesText>.Instance.taskText.text = Item.OverallFlips + " 反转次数";
            MonoSingleton<ChallengesText>.Instance.UnlockText.text = MonoSingleton<PersistenceEngine>.Instance.OverallFlips + "/" + Item.OverallFlips;
            MonoSingleton<ChallengesText>.Instance.updateText();
        }
        else if (Item.UnlockBy == StoreItem.Unlock.Flips)
        {
            MonoSingleton<ChallengesText>.Instance.currentSpawn = Item.Prefab;
            MonoSingleton<ChallengesText>.Instance.currentItem = Item;
            MonoSingleton<ChallengesText>.Instance.taskText.text = Item.Flips + " 在一场比赛中翻转";
            // Flips and Score targets apply within a single match, so no running total is shown
            // and UnlockText is cleared.
            MonoSingleton<ChallengesText>.Instance.UnlockText.text = "";
            MonoSingleton<ChallengesText>.Instance.updateText();
        }
        else if (Item.UnlockBy == StoreItem.Unlock.OverallScore)
        {
            MonoSingleton<ChallengesText>.Instance.currentSpawn = Item.Prefab;
            MonoSingleton<ChallengesText>.Instance.currentItem = Item;
            MonoSingleton<ChallengesText>.Instance.taskText.text = "$" + Item.OverallScore + " 全部收入";
            // Example: a target of 5000 with 1200 earned shows $1200/$5000.
            MonoSingleton<ChallengesText>.Instance.UnlockText.text = "$" + MonoSingleton<PersistenceEngine>.Instance.OverallScore + "/$" + Item.OverallScore;
            MonoSingleton<ChallengesText>.Instance.updateText();
        }
        else if (Item.UnlockBy == StoreItem.Unlock.Score)
        {
            MonoSingleton<ChallengesText>.Instance.currentSpawn = Item.Prefab;
            MonoSingleton<ChallengesText>.Instance.currentItem = Item;
            MonoSingleton<ChallengesText>.Instance.taskText.text = "在一场比赛中获得 $" + Item.Score;
            MonoSingleton<ChallengesText>.Instance.UnlockText.text = "";
            MonoSingleton<ChallengesText>.Instance.updateText();
        }
        else if (Item.UnlockBy == StoreItem.Unlock.Crashes)
        {
            MonoSingleton<ChallengesText>.Instance.currentSpawn = Item.Prefab;
            MonoSingleton<ChallengesText>.Instance.currentItem = Item;
            MonoSingleton<ChallengesText>.Instance.taskText.text = Item.Crashes + " 撞车数";
            MonoSingleton<ChallengesText>.Instance.UnlockText.text = MonoSingleton<PersistenceEngine>.Instance.OverallCrash + "/" + Item.Crashes;
            MonoSingleton<ChallengesText>.Instance.updateText();
        }
        else if (Item.UnlockBy == StoreItem.Unlock.Unlocks)
        {
            MonoSingleton<ChallengesText>.Instance.currentSpawn = Item.Prefab;
            MonoSingleton<ChallengesText>.Instance.currentItem = Item;
            MonoSingleton<ChallengesText>.Instance.taskText.text = Item.Unlocks + " 全部解锁";
            // Unlike the other totals, progress here comes from Challenges.overallUnlocks rather
            // than from PersistenceEngine.
            MonoSingleton<ChallengesText>.Instance.UnlockText.text = MonoSingleton<Challenges>.Instance.overallUnlocks + "/" + Item.Unlocks;
            MonoSingleton<ChallengesText>.Instance.updateText();
        }
        else
            ActionPurchase();
    }
}
