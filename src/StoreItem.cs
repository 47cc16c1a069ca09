/*
 * Defines a store entry asset holding its kind, unlock rule and unlock thresholds, and orders
 * entries for sorting by unlock rule.
 */
using System;
using UnityEngine;

// Create ScriptableObject Menu
[CreateAssetMenu(fileName = "Store Item", menuName = "Store Item", order = 2)]
public class StoreItem : ScriptableObject, IComparable {

	public string Name;
	public Type ItemType;
	public bool Locked = true;
    public string ID;
    public int RVCounter;
    public int CurrencyAmount;
    public int Flips;
    public int OverallFlips;
    public int Score;
    public int OverallScore;
    public int Crashes;
    public int Unlocks;
    public int Level;
    public int Wins;
    public Unlock UnlockBy = Unlock.None;
    public Sprite Sprite;
    public GameObject Prefab;
    public int RVNeeded = 4;

    /// <summary>
    /// Both unlocked by Wins compare by Wins ascending, both by Currency compare by
    /// `CurrencyAmount`, and other matching rules tie. Otherwise None sorts first and remaining
    /// mixed pairs tie. For example, None vs Currency gives -1, and Currency 50 vs Currency 20
    /// gives 1. A non-`StoreItem` argument throws on the cast.
    /// </summary>
    public int CompareTo(object obj) {
        var other = (StoreItem)obj;
        if (UnlockBy == Unlock.Wins && other.UnlockBy == Unlock.Wins)
        {
            if (Wins < other.Wins) return -1;
            else if (Wins == other.Wins) return 0;
            else return 1;
        }

        if (UnlockBy == other.UnlockBy)
        {
            if (UnlockBy != Unlock.Currency) return 0;
            else
            {
                if (CurrencyAmount < other.CurrencyAmount) return -1;
                else if (CurrencyAmount == other.CurrencyAmount) return 0;
                else return 1;
            }
        }
        if (UnlockBy == Unlock.None)
            return -1;
        if (other.UnlockBy == Unlock.None)
            return 1;
        return 0;
    }

    public enum Type {
        Bike,
        Rider,
        Level
    }

    /// <summary>
    /// `CompareTo` only tests these for equality, so their numeric values do not set the sort
    /// order.
    /// </summary>
    public enum Unlock {
        IAP = 1,
        None = 2,
        Currency = 3,
        Instagram = 4,
        RewardedAds = 5,
        DailyReward = 6, 
        Score = 7,
        OverallScore = 8,
        Flips = 9,
        OverallFlips = 10,
        Crashes = 11,
        Unlocks = 12,
        Level = 13,
        Wins = 14
    }
}
