/*
 * A plain serializable record of the player's saved progress: best and total scores, currency,
 * chosen item and rider, store state, upgrade levels, lifetime counts, reward and notification
 * bookkeeping and ad counters. It has no methods; every field is public, and whatever saves or
 * loads it reads and writes the fields directly.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// What PersistenceEngine writes to playerInfo.dat; dates are kept as round-trip strings, except
/// LastOnGame.
/// </summary>
[Serializable]
public class PlayerData
{
    public int HighScore;
    public int Currency;
    public string ChosenItem;
    public string ChosenRider;
    public GameStats Stats;
    public string InstallDate;
    public string LastPlayDate;
    /// <summary>
    /// Each value is a StoreItemData struct, so a lookup hands back a copy, and a changed entry has
    /// to be stored back under its key.
    /// </summary>
    public Dictionary<string, StoreItemData> StoreItems;
    public int Offline;
    public int Tricks;
    public int Boost;
    public int Speed;
    public int Level;
    public int FirstTime;
    public int FirstTime2;
    public int FirstTime3;
    public bool NoAds;
    public int OverallScore;
    public int OverallRiders;
    public int OverallFlips;
    public int OverallCrash;
    public int OverallBikes;
    public int OverallWins;
    public DateTime LastOnGame;
    public string DailyRewardLastDate;
    public int DailyRewardPosition;
    public int RacesWithoutUpgradingBike;
    public string OfflineEarningsLocalNotificationID;
    public string DailyRewardLocalNotificationID;
    public int OfflineEarningsNotificationOpenCount;
    public int DailyRewardNotificationOpenCount;
    public int RewardedVideosCompleted;
    public int InterstitialsViews;
}
