using UnityEngine;

/// <summary>
/// Counts what the store's goal items ask for: flips and coins in this race, and the saved totals.
/// </summary>
public class Challenges : MonoSingleton<Challenges>
{
    public int flips;
    public int score;
    public int overallUnlocks;

    public void addFlip()
    {
        flips++;
        MonoSingleton<PersistenceEngine>.Instance.OverallFlips++;
    }

    /// <summary>
    /// The race's coins become this race's score and are added to the overall score.
    /// </summary>
    public void addScore()
    {
        score = MonoSingleton<RotationManager>.Instance.NewCoinsTotal;
        MonoSingleton<PersistenceEngine>.Instance.OverallScore += score;
    }

    public void addCrash()
    {
        MonoSingleton<PersistenceEngine>.Instance.OverallCrash++;
    }

    public void addWin()
    {
        MonoSingleton<PersistenceEngine>.Instance.OverallWins++;
    }

    public void RaceReset()
    {
        flips = 0;
        score = 0;
    }

    public void unlockedPrizesCheck()
    {
        overallUnlocks = MonoSingleton<PersistenceEngine>.Instance.CountUnlockedItems();
    }
}
