/*
 * Each xUnit test builds a fresh Session and drives the scene with typed commands such as click,
 * touch, press and frames. It then asserts on the saved PersistenceEngine state, on the text of
 * on-screen labels or on whether objects are active. Session state is static, so the tests run one
 * at a time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests
{
    /// <summary>
    /// Prefix joined with a label name to look up title-screen labels through Session.Label.
    /// </summary>
    const string Title = "Canvas/TitleScreen/";

    /// <summary>
    /// The player's z position at the finish decides the payout, which drops from 50 at z 250 to 5
    /// at z 20; at z 20 the reward-video button pays 10 where claim pays 5.
    /// </summary>
    [Theory]
    [InlineData(250f, "ButtonClaim", 50)]
    [InlineData(80f, "ButtonClaim", 25)]
    [InlineData(50f, "ButtonClaim", 10)]
    [InlineData(20f, "ButtonClaim", 5)]
    [InlineData(20f, "ButtonRewardVideo", 10)]
    public void ThePlaceMultipliesTheRaceCoins(float z, string button, int paid)
    {
        using (Session s = new Session())
        {
            s.StartRace();
            s.Flip(70);
            s.Do("frames 300");
            // Moved after 300 frames so that the Finish touch happens at depth z.
            s.Scene.Player.transform.position = new Vector3(0f, 0f, z);
            s.Do("frames 1", "touch Finish", "click RaceEndScreen " + button, "frames 30");
            Assert.Equal(paid, Session.Save.Currency);
        }
    }

    /// <summary>
    /// Each case sets OverallWins and lists the first-set digit seen on each visit to the title: 0
    /// wins cycles three sets, 250 cycles five and 500 cycles six.
    /// </summary>
    [Theory]
    [InlineData(0, "1 2 3 1 2")]
    [InlineData(250, "1 2 3 4 5 1")]
    [InlineData(500, "1 2 3 4 5 6 1")]
    public void TheTrackRotatesThroughMoreSetsWithMoreWins(int wins, string sets)
    {
        using (Session s = new Session())
        {
            Session.Save.OverallWins = wins;
            string seen = FirstSet(s);
            // Starts at 1 because one set was already read, so "1 2 3 1 2" needs four transitions.
            for (int i = 1; i < sets.Split(' ').Length; i++)
            {
                s.Do("click Canvas TransitionToTitleScreen", "frames 1");
                seen += " " + FirstSet(s);
            }
            Assert.Equal(sets, seen);
        }
    }

    static string FirstSet(Session s)
    {
        // Takes the one character at index 3 of the first child's name under TrackManager, so the
        // test relies on that name layout.
        return s.Find("TrackManager").transform.GetChild(0).gameObject.name.Substring(3, 1);
    }

    [Fact]
    public void OffTheRaceAPressStartsItAndContactsDoNothing()
    {
        using (Session s = new Session())
        {
            // Contacts before a race must leave the title currency label shown and the score at 0.
            s.Do("touch Ground", "touch Pickup");
            Assert.NotNull(s.Label(Title + "_currency"));
            Assert.Equal(0, MonoSingleton<ScoreController>.Instance.CurrentScore);

            // A 30-frame hold and release starts play, which removes the title currency label.
            s.Do("press", "frames 30", "release");
            Assert.True(MonoSingleton<GameController>.Instance.Playing);
            Assert.Null(s.Label(Title + "_currency"));
        }
    }

    [Fact]
    public void OnlyABeatenHighScoreCountsAndTheReviveRunsOut()
    {
        using (Session s = new Session())
        {
            const string NewBest = "Canvas/GameOverScreen/_newHighscoreImage";
            s.Do("click TitleScreen ButtonEndlessMode");
            s.StartRace();
            // One pickup and a flip in endless mode give a high score of 1 and show the new-best
            // image.
            s.Do("touch Pickup");
            s.Flip(20);
            Assert.Equal(1, Session.Save.HighScore);
            Assert.True(s.Find(NewBest).activeSelf);

            // 400 frames let the revive offer run out.
            s.Do("frames 400");
            Assert.False(s.Find("Canvas/GameOverScreen/_reviveButton").activeSelf);

            // The same score only equals the best, so HighScore stays 1 and the new-best image
            // stays hidden.
            s.Do("click GameOverScreen ButtonRestart", "frames 20", "touch Pickup");
            s.Flip(20);
            Assert.Equal(1, Session.Save.HighScore);
            Assert.False(s.Find(NewBest).activeSelf);
        }
    }

    /// <summary>
    /// Each case pairs a Tricks level with its label and payout; for example, 20 tricks shows
    /// "+$1000" and pays 1000.
    /// </summary>
    [Theory]
    [InlineData(0, "+$100", 100)]
    [InlineData(20, "+$1000", 1000)]
    [InlineData(50, "+$2500", 2500)]
    [InlineData(100, "+$5000", 5000)]
    [InlineData(150, "+$10000", 10000)]
    public void TheTitleRewardFollowsTheTricksLevel(int tricks, string label, int reward)
    {
        using (Session s = new Session())
        {
            Session.Save.Tricks = tricks;
            // One frame lets the title refresh its label after Tricks changes.
            s.Do("frames 1");
            Assert.Equal(label, s.Label(Title + "_plusCoinsLabel"));
            s.Do("click TitleScreen ButtonPlus100RV");
            Assert.Equal(reward, Session.Save.Currency);
        }
    }

    [Theory]
    [InlineData("changeToNew", "stuntman")]
    [InlineData("closePopUp", "default")]
    public void AMetGoalOpensThePrizePopUpToEquipOrClose(string button, string rider)
    {
        using (Session s = new Session())
        {
            // Three crashes unlock rider_crashes once UpdateStore2 runs, and the prize screen then
            // shows the pop-up.
            Session.Save.OverallCrash = 3;
            s.Do("click StoreController UpdateStore2", "click Canvas TransitionToPrizeScreen", "frames 20");
            Assert.Equal("3 撞车总数", s.Label("Canvas/UnlockedPopUp/UnlockText"));
            Assert.False(Session.Save.StoreItems["rider_crashes"].Locked);

            // changeToNew equips stuntman, while closePopUp keeps default; either one clears
            // newPrize and returns to the title.
            s.Do("click UnlockedPopUp " + button, "frames 20");
            Assert.Equal(rider, Session.Save.ChosenRider);
            Assert.False(MonoSingleton<CanvasController>.Instance.newPrize);
            Assert.NotNull(s.Label(Title + "_currency"));
        }
    }

    [Fact]
    public void FlipGoalsNameTheirOwnCount()
    {
        using (Session s = new Session())
        {
            s.StartRace();
            // A 130-frame hold produces the flip count of 2 that the pop-up names after the claim.
            s.Flip(130);
            s.Do("frames 300", "touch Finish");
            s.Do("click RaceEndScreen ButtonClaim", "frames 30");
            Assert.Equal(" 一局比赛翻转次数2", s.Label("Canvas/UnlockedPopUp/UnlockText"));
        }
    }
}
