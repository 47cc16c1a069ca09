/*
 * Drives the game end to end through a Session, which each test opens in a using block so it is
 * disposed when the test ends. Do takes typed commands such as frames, press, release, touch,
 * pause, resume and "click target method", and returns text that some tests search. Label and Find
 * read UI text and objects by hierarchy path. Session.Save exposes saved player data, which tests
 * both read and set directly before clicking. Most steps are followed by a number of frames,
 * because screen changes, payouts and animations only show after frames run.
 */
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>One short test a job, through the example's scene and the commands a user types.</summary>
public class JobTests
{
    /// <summary>
    /// Hierarchy path prefixes that are joined to child names for Label and Find; Bikes is nested
    /// under Store, so Bikes + "bike_gold/_achievementCounter" names a label inside one bike's
    /// entry.
    /// </summary>
    const string Title = "Canvas/TitleScreen/";
    const string Hud = "Canvas/GameplayScreen/";
    const string Store = "Canvas/StoreScreen/";
    const string Bikes = Store + "BikesScroll/Bikes/";
    const string Riders = Store + "RidersScroll/Riders/";

    [Fact]
    public void StartBuildsTheLevelAndShowsTheTitle()
    {
        using (Session s = new Session())
        {
            // Checked straight after construction with no frames run, so building the track pieces
            // and spawning racers must finish during start; null entries in SpawnedRacer are not
            // counted.
            Assert.Equal(4, s.Find("TrackManager").transform.childCount);
            Assert.Equal(8, MonoSingleton<RacersManager>.Instance.SpawnedRacer.Count(r => r != null));
            Assert.Equal("0", s.Label(Title + "_highscore"));
            Assert.Equal("$0", s.Label(Title + "_currency"));
            Assert.Equal("LVL: 1", s.Label(Title + "_scoreLabelT"));
            Assert.Equal("+$100", s.Label(Title + "_plusCoinsLabel"));

            // The splash is asserted visible before any frame and hidden after one, so hiding it
            // has to happen on the frame loop and not during construction.
            GameObject splash = s.Find(Title + "_fakeSplashScreen");
            Assert.True(splash.activeSelf);
            s.Do("frames 1");
            Assert.False(splash.activeSelf);
        }
    }

    [Fact]
    public void ARaceFlipsLandsFinishesAndPaysThePlace()
    {
        using (Session s = new Session())
        {
            s.StartRace();
            // Holding the press for 70 frames gives exactly one flip worth 5 coins, and the HUD
            // shows the count and the running total while still in the air.
            s.Do("press", "frames 70", "release");
            Assert.Equal("1 反转 | $5", s.Label(Hud + "Tricks"));
            Assert.Equal(5, MonoSingleton<RotationManager>.Instance.NewCoinsTotal);

            // Touching Ground ends the trick: the Tricks label clears, its 5 coins move to
            // rotationCoins, and the position and level labels show the standing (level 1, next
            // 2).
            s.Do("touch Ground", "frames 1");
            Assert.Null(s.Label(Hud + "Tricks"));
            Assert.Equal("$5", s.Label(Hud + "rotationCoins"));
            Assert.Equal("第3名", s.Label(Hud + "currentPosT"));
            Assert.Equal("1", s.Label(Hud + "currentLevelT"));
            Assert.Equal("2", s.Label(Hud + "nextLevelT"));

            // Save.Level already reads 1 straight after the Finish touch, before anything is
            // claimed.
            s.Do("frames 300", "touch Finish");
            Assert.Equal(1, Session.Save.Level);
            Assert.Equal("玩家", s.Label("Canvas/RaceEndScreen/Row1/Name"));
            Assert.Equal("获得 $ 50 ", s.Label("Canvas/RaceEndScreen/_rewardLabelAmount1"));

            // The video-closed callback is fired by hand before the claim, and 120 frames let the
            // end screen hand back to the title; the saved 50 is the end screen's reward, and the
            // 5 flip coins are not added on top.
            s.Do("click RaceEndScreen OnRewardedVideoClosed", "click RaceEndScreen ButtonClaim", "frames 120");
            Assert.Equal(50, Session.Save.Currency);
            Assert.Equal("$50", s.Label(Title + "_currency"));
            Assert.Equal("LVL: 2", s.Label(Title + "_scoreLabelT"));
            Assert.Equal("关卡完成", s.Label(Title + "_levelCompleteLabel/Effect"));
        }
    }

    /// <summary>
    /// ButtonClaim pays the 5 race coins and ButtonRewardVideo pays 10, twice that; each case
    /// checks the saved currency is exactly that amount, and that OverallCrash counted one crash.
    /// </summary>
    [Theory]
    [InlineData("ButtonClaim", 5)]
    [InlineData("ButtonRewardVideo", 10)]
    public void ACrashInLevelsModePaysTheRaceCoinsOnce(string button, int paid)
    {
        using (Session s = new Session())
        {
            s.StartRace();
            // Flip(90) crashes the rider, after which the crash screen offers $5.
            s.Flip(90);
            Assert.Equal("$5", s.Label("Canvas/RaceCrashScreen/_rewardLabel"));

            s.Do("click RaceCrashScreen OnRewardedVideoClosed", "click RaceCrashScreen " + button, "frames 30");
            Assert.Equal(paid, Session.Save.Currency);
            Assert.Equal(1, Session.Save.OverallCrash);
            Assert.Equal("$" + paid, s.Label(Title + "_currency"));
        }
    }

    [Fact]
    public void ACrashInEndlessModeOffersOneRevivePerRace()
    {
        using (Session s = new Session())
        {
            const string Counter = "Canvas/GameOverScreen/_reviveButton/ReviveCounter/_reviveCounterLabel";
            // Endless mode has to be picked on the title before the race starts.
            s.Do("click TitleScreen ButtonEndlessMode");
            s.StartRace();
            s.Flip(20);
            s.Do("frames 1");
            // One frame after the crash the game-over screen shows the revive counter, starting at
            // 5.
            Assert.Equal("5", s.Label(Counter));

            // Reviving puts the game back into play in the same race, with the HUD position label
            // still shown.
            s.Do("click GameOverScreen ButtonRevive", "frames 20");
            Assert.True(MonoSingleton<GameController>.Instance.Playing);
            Assert.NotNull(s.Label(Hud + "currentPosT"));

            s.Flip(20);
            // After a second crash and a Restart the counter label is null, so no revive is
            // offered then.
            s.Do("click GameOverScreen ButtonRestart", "frames 40");
            Assert.Null(s.Label(Counter));

            // A further Restart returns to play with ReviveAvailable true again.
            s.Do("click GameOverScreen ButtonRestart", "frames 20");
            Assert.True(MonoSingleton<GameController>.Instance.Playing);
            Assert.True(MonoSingleton<GameController>.Instance.ReviveAvailable);
        }
    }

    [Fact]
    public void TheStoreSellsUnlocksAndSelects()
    {
        using (Session s = new Session())
        {
            s.Do("click TitleScreen ButtonStore", "frames 20");
            // With no currency the first click leaves the gold bike locked.
            s.Do("click bike_gold ButtonUse");
            Assert.True(Session.Save.StoreItems["bike_gold"].Locked);

            // The save's currency is set directly; the next click buys the item, 600 - 500 = 100,
            // shown on the store label, and the entry's counter changes to its select text.
            Session.Save.Currency = 600;
            s.Do("click bike_gold ButtonUse", "frames 40");
            Assert.False(Session.Save.StoreItems["bike_gold"].Locked);
            Assert.Equal(100, Session.Save.Currency);
            Assert.Equal("$100", s.Label(Store + "_currencyLabel"));
            Assert.Equal("选择", s.Label(Bikes + "bike_gold/_achievementCounter"));

            // Each click counts one step toward bike_video: one click shows 1/4, after four it is
            // still locked, and the fifth click unlocks it.
            s.Do("click bike_video ButtonUse", "frames 60");
            Assert.Equal("1/4", s.Label(Bikes + "bike_video/_achievementCounter"));
            s.Do("click bike_video ButtonUse", "frames 60", "click bike_video ButtonUse", "frames 60", "click bike_video ButtonUse", "frames 60");
            Assert.True(Session.Save.StoreItems["bike_video"].Locked);
            s.Do("click bike_video ButtonUse", "frames 40");
            Assert.False(Session.Save.StoreItems["bike_video"].Locked);

            // bike_follow opens the app link and stays locked until a pause and a resume follow.
            Assert.Contains("OpenURL instagram://user?username=bikeracinggame", s.Do("click bike_follow ButtonUse"));
            Assert.True(Session.Save.StoreItems["bike_follow"].Locked);
            s.Do("pause", "resume");
            Assert.False(Session.Save.StoreItems["bike_follow"].Locked);

            // After UpdateStore2 the bike entry's label reads null, and rider items take clicks.
            s.Do("click StoreController UpdateStore2");
            Assert.Null(s.Label(Bikes + "bike_gold/_achievementCounter"));
            // A rider locked by a crash challenge shows its task and 0/3 progress when clicked,
            // and is not unlocked.
            s.Do("click rider_crashes ButtonUse");
            Assert.Equal("3 撞车数", s.Label(Store + "ChallengesText/ChallengePanel/taskText"));
            Assert.Equal("0/3", s.Label(Store + "ChallengesText/ChallengePanel/UnlockText"));

            // StoreItemUnlock skips the challenge. The saved choices hold names that differ from
            // the store IDs: rider_crashes gives stuntman and bike_gold gives gold.
            Session.Save.StoreItemUnlock("rider_crashes");
            s.Do("click rider_crashes ButtonUse", "frames 20");
            Assert.Equal("stuntman", Session.Save.ChosenRider);
            s.Do("click TitleScreen ButtonStore", "frames 20", "click bike_gold ButtonUse", "frames 20");
            Assert.Equal("gold", Session.Save.ChosenItem);
            Assert.NotNull(s.Label(Title + "_currency"));
        }
    }

    [Fact]
    public void TheTricksUpgradeSpendsCurrencyForCoinsPerFlip()
    {
        using (Session s = new Session())
        {
            // 150 - 100 = 50: the first upgrade costs 100, raises Save.Tricks to 1 and CurrTricks
            // to 6, one more than the 5 a flip paid in the race test, and the price label moves to
            // $200.
            Session.Save.Currency = 150;
            s.Do("click UpgradeManager ButtonUpgradeTricks", "frames 1");
            Assert.Equal(50, Session.Save.Currency);
            Assert.Equal(1, Session.Save.Tricks);
            Assert.Equal(6, MonoSingleton<UpgradeManager>.Instance.CurrTricks);
            Assert.Equal("$50", s.Label(Title + "_currency"));
            Assert.Equal("$200", s.Label(Title + "UpgradeManager/_tricksPriceLabel"));

            // At 50 currency against the 200 price the second click changes nothing.
            s.Do("click UpgradeManager ButtonUpgradeTricks", "frames 1");
            Assert.Equal(50, Session.Save.Currency);
            Assert.Equal(1, Session.Save.Tricks);
        }
    }

    [Fact]
    public void ASecondStartReadsWhatTheFirstSaved()
    {
        // A new directory under the temp path for each run, deleted in finally even when an
        // assertion fails, so the sessions never read another run's save.
        string dir = Path.Combine(Path.GetTempPath(), "bike-tests-" + System.Guid.NewGuid().ToString("N"));
        try
        {
            using (Session s = new Session(dir))
            {
                s.StartRace();
                s.Do("frames 300", "touch Finish", "click RaceEndScreen ButtonClaim", "frames 60");
                s.Do("click TitleScreen ButtonPlus100RV", "click SettingsController ToggleMusic");
                s.Do("click TitleScreen ButtonStore", "frames 20", "click bike_follow ButtonUse", "pause", "resume");
            }
            // The second session sees what the first earned and set: $100, level 2, bike_follow
            // unlocked and music off, with the audio listener paused at load.
            using (Session s = new Session(dir))
            {
                Assert.Equal("$100", s.Label(Title + "_currency"));
                Assert.Equal("LVL: 2", s.Label(Title + "_scoreLabelT"));
                Assert.False(Session.Save.StoreItems["bike_follow"].Locked);
                Assert.False(MonoSingleton<SettingsController>.Instance.Music);
                Assert.True(AudioListener.pause);
            }

            string save = Path.Combine(dir, "playerInfo.dat");
            // Cutting the save to its first 100 bytes makes the next session start at $0 instead
            // of failing; ButtonPlus100RV there gives $100, which the fourth session reads back,
            // so a good save is written over the cut one.
            File.WriteAllBytes(save, File.ReadAllBytes(save).Take(100).ToArray());
            using (Session s = new Session(dir))
            {
                Assert.Equal("$0", s.Label(Title + "_currency"));
                s.Do("click TitleScreen ButtonPlus100RV");
            }
            using (Session s = new Session(dir))
                Assert.Equal("$100", s.Label(Title + "_currency"));
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void SettingsAreKeptInPlayerPrefs()
    {
        using (Session s = new Session())
        {
            // Each GetInt is given the opposite default, so the assert proves the value was
            // written and not just defaulted; music off also pauses AudioListener.
            s.Do("click SettingsController ToggleMusic");
            Assert.Equal(0, PlayerPrefs.GetInt("Music", 1));
            Assert.True(AudioListener.pause);
            s.Do("click SettingsController ToggleMusic");
            Assert.Equal(1, PlayerPrefs.GetInt("Music", 0));
            Assert.False(AudioListener.pause);

            // Turning haptics off writes Vibration 0 and swaps the button sprite to haptic_off.
            s.Do("click SettingsScreen ButtonHaptic");
            Assert.Equal(0, PlayerPrefs.GetInt("Vibration", 1));
            Assert.Equal("haptic_off", s.Find(Title + "SettingsScreen/_toggleHapticButton").GetComponent<UnityEngine.UI.Image>().sprite.name);

            // FirstGame starts true and is false and saved as 0 after StartRace and Flip(20).
            Assert.True(MonoSingleton<SettingsController>.Instance.FirstGame);
            s.StartRace();
            s.Flip(20);
            Assert.False(MonoSingleton<SettingsController>.Instance.FirstGame);
            Assert.Equal(0, PlayerPrefs.GetInt("FirstGame", 1));
        }
    }

    [Fact]
    public void SocialAccountsFallBackToTheWebAndReportTheVisit()
    {
        // The static OnAccountVisited event is subscribed around the session and removed in
        // finally, because a static handler would outlive this test.
        SocialAccount? visited = null;
        SocialAccountsController.SocialAccountEvent report = account => visited = account;
        SocialAccountsController.OnAccountVisited += report;
        try
        {
            using (Session s = new Session())
            {
                // With no pause after the app link, the web link follows by frame 61 and no visit
                // is reported.
                string web = s.Do("click SocialAccountsController OpenInstagram", "frames 61");
                Assert.Contains("OpenURL instagram://user?username=bikeracinggame", web);
                Assert.Contains("OpenURL https://www.instagram.com/bikeracinggame", web);
                Assert.Null(visited);

                // A pause right after the app link means no web link is opened, and the visit has
                // been reported by the time of the resume.
                string app = s.Do("click SocialAccountsController OpenTwitter", "pause", "frames 61");
                Assert.DoesNotContain("https://", app);
                s.Do("resume");
                Assert.Equal(SocialAccount.Twitter, visited);
            }
        }
        finally
        {
            SocialAccountsController.OnAccountVisited -= report;
        }
    }

    [Fact]
    public void TheTitleSwitchesModeAndShowsTheStoreDot()
    {
        using (Session s = new Session())
        {
            // The levels box shows LVL: 1 in levels mode; in endless mode its label is null.
            s.Do("click TitleScreen ButtonLevelsMode");
            Assert.Equal("LVL: 1", s.Label(Title + "_levelsBox/_levelDescription"));
            Assert.Equal(GameMode.Levels, MonoSingleton<GameController>.Instance.Mode);
            s.Do("click TitleScreen ButtonEndlessMode");
            Assert.Null(s.Label(Title + "_levelsBox/_levelDescription"));
            Assert.Equal(GameMode.Endless, MonoSingleton<GameController>.Instance.Mode);

            // The store dot is off at start, and on after Currency is set to 900 and
            // ButtonPlus100RV is clicked.
            GameObject dot = s.Find(Title + "_storeNoticeDot");
            Assert.False(dot.activeSelf);
            Session.Save.Currency = 900;
            s.Do("click TitleScreen ButtonPlus100RV");
            Assert.True(dot.activeSelf);
        }
    }

    [Fact]
    public void EffectsRunOnTheFrameLoop()
    {
        using (Session s = new Session())
        {
            GradientSwitcher switcher = MonoSingleton<GradientSwitcher>.Instance;
            // Colors are read before and after Switch and BackToFirst, with 60 frames after each,
            // so the changes are checked after frames have run.
            Color first = switcher.PillarMaterial.color, firstSky = RenderSettings.skybox.GetColor("_TopColor");
            s.Do("click GradientSwitcher Switch", "frames 60");
            Color switched = switcher.PillarMaterial.color, switchedSky = RenderSettings.skybox.GetColor("_TopColor");
            Assert.NotEqual(first, switched);
            Assert.NotEqual(firstSky, switchedSky);
            s.Do("click GradientSwitcher BackToFirst", "frames 60");
            Assert.NotEqual(switched, switcher.PillarMaterial.color);
            Assert.NotEqual(switchedSky, RenderSettings.skybox.GetColor("_TopColor"));
            // EngineHost.Set replaces the private _gradients with one entry; two BackToFirst calls
            // then run on a background thread, and the test fails if they do not return within the
            // 5-second Join.
            EngineHost.Set(switcher, "_gradients", new[] { new GradientSwitcher.Gradient() });
            Thread back = new Thread(() => s.Do("click GradientSwitcher BackToFirst", "click GradientSwitcher BackToFirst")) { IsBackground = true };
            back.Start();
            Assert.True(back.Join(5000));

            // PullCamera widens the field of view and slows time; after 400 frames they are back
            // at 60 and 1, and fixedDeltaTime at 0.02, checked to 5 decimals.
            s.Do("click GradientSwitcher PullCamera", "frames 10");
            Assert.True(Camera.main.fieldOfView > 60f);
            Assert.True(Time.timeScale < 1f);
            s.Do("frames 400");
            Assert.Equal(60f, Camera.main.fieldOfView);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(0.02f, Time.fixedDeltaTime, 5);

            // With the canvas at 540,960 and the content moved to x = -280, 120 frames settle the
            // carousel at -300, where Item2 is at full scale and Item1 at 0.7.
            s.Find("Canvas").transform.position = new Vector3(540f, 960f, 0f);
            RectTransform content = s.Find("Canvas/Carousel/Content").GetComponent<RectTransform>();
            content.anchoredPosition = new Vector2(-280f, 0f);
            s.Do("frames 120");
            Assert.Equal(-300f, content.anchoredPosition.x, 1);
            Assert.Equal(1f, s.Find("Canvas/Carousel/Content/Item2").transform.localScale.x);
            Assert.Equal(0.7f, s.Find("Canvas/Carousel/Content/Item1").transform.localScale.x, 3);

            // The instructions start left of zero, and the obstacle moves in 30 frames while
            // staying between -4 and 4.
            Assert.True(s.Find(Title + "_instructions").GetComponent<RectTransform>().anchoredPosition.x < 0f);
            GameObject obstacle = GameObject.Find("Obstacle");
            float x = obstacle.transform.localPosition.x;
            s.Do("frames 30");
            Assert.NotEqual(x, obstacle.transform.localPosition.x);
            Assert.InRange(obstacle.transform.localPosition.x, -4f, 4f);

            s.Do("click TitleScreen ButtonStore", "frames 20");
            // The shine on a store entry starts right of zero and is at exactly 0 after 40 frames.
            RectTransform shine = s.Find(Bikes + "bike_default/Shine/ShineImage").GetComponent<RectTransform>();
            Assert.True(shine.anchoredPosition.x > 0f);
            s.Do("frames 40");
            Assert.Equal(0f, shine.anchoredPosition.x);

            // A ScaleRotateEffect added to a new object turns it within 5 frames; after Animate
            // and then Kill, its rotation no longer changes.
            GameObject pulse = new GameObject("Pulse");
            pulse.AddComponent<RectTransform>();
            ScaleRotateEffect effect = pulse.AddComponent<ScaleRotateEffect>();
            s.Do("frames 5");
            Assert.NotEqual(Quaternion.identity.w, pulse.transform.localRotation.w);
            effect.Animate();
            effect.Kill();
            Quaternion still = pulse.transform.localRotation;
            s.Do("frames 5");
            Assert.Equal(still.w, pulse.transform.localRotation.w);
        }
    }

    [Fact]
    public void DataTypesOrderLookUpAndRoundTrip()
    {
        // free sorts before cheap, amounts order items of the same unlock kind, and a Currency
        // item compared with a Wins item gives 0, as cheap against fewWins shows.
        StoreItem free = Item("free", StoreItem.Unlock.None), cheap = Item("cheap", StoreItem.Unlock.Currency, currency: 100);
        StoreItem dear = Item("dear", StoreItem.Unlock.Currency, currency: 500), fewWins = Item("few", StoreItem.Unlock.Wins, wins: 2);
        StoreItem manyWins = Item("many", StoreItem.Unlock.Wins, wins: 5);
        Assert.Equal(-1, free.CompareTo(cheap));
        Assert.Equal(1, cheap.CompareTo(free));
        Assert.Equal(-1, cheap.CompareTo(dear));
        Assert.Equal(1, manyWins.CompareTo(fewWins));
        Assert.Equal(0, cheap.CompareTo(fewWins));

        // StoreItemList is looked up by ID; loading a list that holds the same item twice records
        // an ArgumentException in EngineHost.Errors.
        StoreItemList list = EngineHost.Asset<StoreItemList>("StoreItems", new System.Collections.Generic.List<StoreItem> { cheap, dear });
        Assert.Same(dear, list.ItemList["dear"]);
        EngineHost.Asset<StoreItemList>("StoreItems", new System.Collections.Generic.List<StoreItem> { cheap, cheap });
        Assert.Contains(EngineHost.Errors, e => e.StartsWith("ArgumentException"));
        EngineHost.Unload();

        // The implicit conversions both ways keep every component exactly.
        SerializableVector3 vector = new Vector3(1.5f, -2f, 3f);
        Vector3 back = vector;
        Assert.Equal(new[] { 1.5f, -2f, 3f }, new[] { back.x, back.y, back.z });
        SerializableQuaternion rotation = new Quaternion(0.1f, 0.2f, 0.3f, 0.9f);
        Quaternion turned = rotation;
        Assert.Equal(new[] { 0.1f, 0.2f, 0.3f, 0.9f }, new[] { turned.x, turned.y, turned.z, turned.w });

        // Of these inputs only 0 is changed, to first place; 12, 2 and 7 give their own number.
        Assert.Equal("第1名", GameplayScreenManager.AddOrdinal(0));
        Assert.Equal("第12名", GameplayScreenManager.AddOrdinal(12));
        Assert.Equal("第2名", GameplayScreenManager.AddOrdinal(2));
        Assert.Equal("第7名", GameplayScreenManager.AddOrdinal(7));
    }

    /// <summary>
    /// Creates a StoreItem through ScriptableObject.CreateInstance and sets its ID, unlock kind and
    /// both amounts; amounts not passed stay 0.
    /// </summary>
    static StoreItem Item(string id, StoreItem.Unlock unlockBy, int currency = 0, int wins = 0)
    {
        StoreItem item = ScriptableObject.CreateInstance<StoreItem>();
        item.ID = id;
        item.UnlockBy = unlockBy;
        item.CurrencyAmount = currency;
        item.Wins = wins;
        return item;
    }
}
