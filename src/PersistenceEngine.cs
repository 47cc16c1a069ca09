/*
 * Keeps the player's progress, settings, store item states and ad counters in one singleton
 * component and persists them all to a single binary file in the app's persistent data folder.
 * Awake loads that file once into the private fields, and from then on callers go through the
 * properties. Nearly every setter writes its field and at once calls Save, which rebuilds a
 * PlayerData snapshot from every field and rewrites the whole file; the StoreItems setter is the
 * exception and does not save. Store items live in a string-keyed dictionary whose entries the
 * helper methods copy out, change, write back and save. Currency changes and the two ad counters
 * raise static events only after the new value has been written.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.Serialization;

public class PersistenceEngine : MonoSingleton<PersistenceEngine>
{
    [SerializeField] 
    int _highScore;

    [SerializeField] 
    int _OverallFlips;
    
    [SerializeField] 
    int _FirstTime;
    
    [SerializeField] 
    int _FirstTime2;

    [SerializeField]
    int _FirstTime3;
    
    [SerializeField] 
    int _OverallScore;
    
    [SerializeField] 
    int _OverallWins;
    
    [SerializeField] 
    int _OverallCrash;
    
    [SerializeField] 
    int _OverallBikes;
    
    [SerializeField]
    int _OverallRiders;
    
    [SerializeField] 
    int _racesWithoutUpgradingBike;
    
    [SerializeField] 
    int _Speed;
    
    [SerializeField] 
    int _Boost;
    
    [SerializeField] 
    int _Tricks;
    
    [SerializeField] 
    int _Level;
    
    [SerializeField] 
    int _Offline;
    
    [SerializeField] 
    int _currency;
    
    [SerializeField] 
    bool _resetPlayerData;

    [SerializeField] 
    int _rewardedVideosCompleted;
    [SerializeField] 
    int _interstitialViews;

    [SerializeField] 
    int _dailyRewardPosition;

    /// <summary>
    /// Holds DateTime.MinValue until Load or the setter assigns it, and Save still formats that
    /// value with "O" like any other date.
    /// </summary>
    [SerializeField] 
    DateTime _dailyRewardLastDate;

    [SerializeField] 
    int _dailyRewardNotificationOpenCount;
    [SerializeField] 
    int _offlineEarningsNotificationOpenCount;

    [SerializeField] 
    string _chosenItem = "default";
    [SerializeField] 
    string _chosenRider = "default";
    [SerializeField] 
    bool _NoAds = true;
    
    [SerializeField] 
    GameStats _stats = new GameStats();

    /// <summary>
    /// Initialised to the local time when the component is created, and kept only if Load finds no
    /// readable file.
    /// </summary>
    [SerializeField] 
    DateTime _lastPlayDate = DateTime.Now;

    [SerializeField] 
    DateTime _LastOnGame = DateTime.Now;

    /// <summary>
    /// Starts empty, but Load may replace it with the dictionary stored in the file, and Awake puts
    /// back an empty one if that comes back null.
    /// </summary>
    Dictionary<string, StoreItemData> _storeItems = new Dictionary<string, StoreItemData>();
    
    /// <summary>
    /// Handlers receive the new value of the currency or counter, and it has already been saved by
    /// the time they run.
    /// </summary>
    public delegate void DataEvent (int x);
    public static event DataEvent OnCurrencyChange;
    public static event DataEvent OnRewardedVideoView;
    public static event DataEvent OnInterstitialView;
    
    [SerializeField] 
    DateTime _installDate;

    [SerializeField]
    string _dailyRewardLocalNotificationID = String.Empty;

    [SerializeField]
    string _offlineEarningsLocalNotificationID = String.Empty;

    public string ChosenItem
    {
        get { return _chosenItem; }
        set
        {
            _chosenItem = value;
            // Each assignment rewrites the whole file, so setting several properties in a row
            // writes the file once per assignment.
            Save();
        }
    }
    
    public string ChosenRider
    {
        get { return _chosenRider; }
        set
        {
            _chosenRider = value;
            Save();
        }
    }
    
    public int HighScore {
        get { return _highScore; }
        set
        {
            _highScore = value;
            Save();
        }
    }
    public int OverallFlips {
        get { return _OverallFlips; }
        set
        {
            _OverallFlips = value;
            Save();
        }
    }
    public int FirstTime {
        get { return _FirstTime; }
        set
        {
            _FirstTime = value;
            Save();
        }
    }
    public int FirstTime2 {
        get { return _FirstTime2; }
        set
        {
            _FirstTime2 = value;
            Save();
        }
    }
    public int FirstTime3 {
        get { return _FirstTime3; }
        set
        {
            _FirstTime3 = value;
            Save();
        }
    }
    public bool NoAds {
        get { return _NoAds; }
        set
        {
            _NoAds = value;
            Save();
        }
    }
    public int OverallScore {
        get { return _OverallScore; }
        set
        {
            _OverallScore = value;
            Save();
        }
    }
    public int OverallWins {
        get { return _OverallWins; }
        set
        {
            _OverallWins = value;
            Save();
        }
    }
    public int OverallCrash {
        get { return _OverallCrash; }
        set
        {
            _OverallCrash = value;
            Save();
        }
    }

    /// <summary>
    /// Counts the entries whose Locked flag is false, so an empty dictionary gives 0 and three
    /// items with one still locked give 2.
    /// </summary>
    public int CountUnlockedItems() {
        int unlocked = 0;
        foreach(KeyValuePair<string, StoreItemData> element in _storeItems ) {
            if (!element.Value.Locked) {
                unlocked++;
            }
        }
        return unlocked;
    }

    public int OverallBikes
    {
        get { return _OverallBikes; }
        set
        {
            _OverallBikes = value;
            Save();
        }
    }

    public int OverallRiders
    {
        get { return _OverallRiders; }
        set
        {
            _OverallRiders = value;
            Save();
        }
    }

    public int RacesWithoutUpgradingBike
    {
        get { return _racesWithoutUpgradingBike; }
        set
        {
            _racesWithoutUpgradingBike = value;
            Save();
        }
    }
    
    public int Speed
    {
        get { return _Speed; }
        set
        {
            _Speed = value;
            Save();
        }
    }
    
    public int Boost
    {
        get { return _Boost; }
        set
        {
            _Boost = value;
            Save();
        }
    }
    
    public int Tricks
    {
        get { return _Tricks; }
        set
        {
            _Tricks = value;
            Save();
        }
    }
    public int Level
    {
        get { return _Level; }
        set
        {
            _Level = value;
            Save();
        }
    }
    
    public int Offline
    {
        get { return _Offline; }
        set
        {
            _Offline = value;
            Save();
        }
    }
    
    public int Currency
    {
        get { return _currency; }
        set
        {
            _currency = value;
            // Saving before raising the event means a listener that reacts to the change sees a
            // value that is already on disk.
            Save();
            if (OnCurrencyChange != null)
                OnCurrencyChange(_currency);
        }
    }

    public GameStats Stats
    {
        get { return _stats; }
        set
        {
            _stats = value;
            Save();
        }
    }

    public DateTime LastPlayDate
    {
        get { return _lastPlayDate; }
        set
        {
            _lastPlayDate = value;
            Save();
        }
    }
    
    public DateTime LastOnGame
    {
        get { return _LastOnGame; }
        set
        {
            _LastOnGame = value;
            Save();
        }
    }

    /// <summary>
    /// Unlike the other setters this one does not save, so the new dictionary reaches the file only
    /// at the next Save. A null assigned here is not replaced the way Awake replaces a null after
    /// Load.
    /// </summary>
    public Dictionary<string, StoreItemData> StoreItems
    {
        get { return _storeItems; }
        set
        {
            _storeItems = value;
        }
    }

    /// <summary>
    /// Has no setter; the value changes only in the rewarded-video handler below, which also saves
    /// and raises OnRewardedVideoView.
    /// </summary>
    public int RewardedVideosCompleted
    {
        get { return _rewardedVideosCompleted; }
    }
    
    public int InterstitialsViews
    {
        get { return _interstitialViews; }
    }
    
    public DateTime InstallDate
    {
        get { return _installDate; }
        set
        {
            _installDate = value;
            Save();
        }
    }
    
    public int DailyRewardPosition
    {
        get { return _dailyRewardPosition; }
        set
        {
            _dailyRewardPosition = value;
            Save();
        }
    }

    public DateTime DailyRewardLastDate
    {
        get { return _dailyRewardLastDate; }
        set
        {
            _dailyRewardLastDate = value;
            Save();
        }
    }

    public string DailyRewardLocalNotificationID
    {
        get { return _dailyRewardLocalNotificationID; }
        set
        {
            _dailyRewardLocalNotificationID = value;
            Save();
        }
    }

    public string OfflineEarningsLocalNotificationID
    {
        get { return _offlineEarningsLocalNotificationID; }
        set
        {
            _offlineEarningsLocalNotificationID = value;
            Save();
        }
    }

    public int DailyRewardNotificationOpenCount
    {
        get { return _dailyRewardNotificationOpenCount; }
        set
        {
            _dailyRewardNotificationOpenCount = value;
            Save();
        }
    }

    public int OfflineEarningsNotificationOpenCount
    {
        get { return _offlineEarningsNotificationOpenCount; }
        set
        {
            _offlineEarningsNotificationOpenCount = value;
            Save();
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Load replaces the field initialisers and inspector values only when the file exists and
        // deserializes. Only SerializationException is caught there, so other I/O errors propagate
        // out of Awake.
        Load();
        
        // A save file can hold a null StoreItems, and restoring an empty dictionary keeps
        // CountUnlockedItems, the store helpers and Save working on a real collection.
        if (ReferenceEquals(_storeItems, null))
            _storeItems = new Dictionary<string, StoreItemData>();
    }

    void OnEnable ()
    {
    }

    void OnDisable ()
    {
    }
    
    public void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create creates or truncates the file, so every Save replaces the previous contents
        // entirely. The path must stay identical to the one Load opens.
        FileStream file = File.Create (Application.persistentDataPath + "/playerInfo.dat");

        // Dates are stored as "O" round-trip strings, which keep ticks and DateTimeKind and are
        // parsed back in Load with RoundtripKind. LastOnGame is the exception: it is handed over
        // as is and read back unparsed.
        PlayerData data = new PlayerData()
        {
            HighScore = _highScore,
            Currency = _currency,
            ChosenItem = _chosenItem,
            ChosenRider = _chosenRider,
            Stats = _stats,
            InstallDate = _installDate.ToString("O"),
            LastPlayDate = _lastPlayDate.ToString("O"),
            StoreItems = _storeItems,
            Offline = _Offline,
            Tricks = _Tricks,
            Boost = _Boost,
            Speed = _Speed,
            Level = _Level,
            FirstTime = _FirstTime,
            FirstTime2 = _FirstTime2,
            FirstTime3 = _FirstTime3,
            NoAds = _NoAds,
            OverallScore = _OverallScore,
            OverallRiders = _OverallRiders,
            OverallFlips = _OverallFlips,
            OverallCrash = _OverallCrash,
            OverallBikes = _OverallBikes,
            OverallWins = _OverallWins,
            LastOnGame = _LastOnGame,
            DailyRewardLastDate = _dailyRewardLastDate.ToString("O"),
            DailyRewardPosition = _dailyRewardPosition,
            RacesWithoutUpgradingBike = _racesWithoutUpgradingBike,
            OfflineEarningsLocalNotificationID = _offlineEarningsLocalNotificationID,
            DailyRewardLocalNotificationID = _dailyRewardLocalNotificationID,
            OfflineEarningsNotificationOpenCount = _offlineEarningsNotificationOpenCount,
            DailyRewardNotificationOpenCount = _dailyRewardNotificationOpenCount,
            RewardedVideosCompleted = _rewardedVideosCompleted,
            InterstitialsViews = _interstitialViews
        };

        // The serialized graph includes the Stats object and every StoreItemData in the
        // dictionary, so BinaryFormatter needs those types to be serializable as well.
        bf.Serialize (file, data);
        file.Close ();
    }

    void Load()
    {
        // With no file, nothing changes and the defaults stand, which is the first-run path; the
        // first setter call then creates the file.
        if (File.Exists (Application.persistentDataPath + "/playerInfo.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open (Application.persistentDataPath + "/playerInfo.dat", FileMode.Open);
            PlayerData data;
            // A corrupt or truncated save is closed and left out, so the game starts from the
            // defaults and the next Save writes over it.
            try
            {
                data = (PlayerData)bf.Deserialize (file);
            }
            catch (SerializationException)
            {
                return;
            }
            finally
            {
                file.Close ();
            }

            // Fields are copied only after a successful deserialize, so an early return in the
            // catch never leaves the fields half loaded.
            _highScore = data.HighScore;
            _currency = data.Currency;
            _chosenItem = data.ChosenItem;
            _chosenRider = data.ChosenRider;
            _stats = data.Stats;
            // InvariantCulture makes parsing independent of the device locale, and RoundtripKind
            // restores the Utc or Local kind that "O" wrote, so a time saved as UTC comes back as
            // UTC.
            _installDate = DateTime.Parse(data.InstallDate, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            _lastPlayDate = DateTime.Parse(data.LastPlayDate, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            
            // The deserialized dictionary replaces the in-memory one outright rather than merging,
            // so items absent from the file are absent afterwards; a null here is handled back in
            // Awake.
            _storeItems = data.StoreItems;

            _Offline = data.Offline;
            _Tricks = data.Tricks;
            _Boost = data.Boost;
            _Speed = data.Speed;
            _Level = data.Level;
            _FirstTime = data.FirstTime;
            _FirstTime2 = data.FirstTime2;
            _FirstTime3 = data.FirstTime3;
            _NoAds = data.NoAds;
            _OverallBikes = data.OverallBikes;
            _OverallCrash = data.OverallCrash;
            _OverallFlips = data.OverallFlips;
            _OverallRiders = data.OverallRiders;
            _OverallScore = data.OverallScore;
            _OverallWins = data.OverallWins;
            _LastOnGame = data.LastOnGame;

            _dailyRewardLastDate = DateTime.Parse(data.DailyRewardLastDate, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            _dailyRewardPosition = data.DailyRewardPosition;
            _racesWithoutUpgradingBike = data.RacesWithoutUpgradingBike;
            _offlineEarningsLocalNotificationID = data.OfflineEarningsLocalNotificationID;
            _dailyRewardLocalNotificationID = data.DailyRewardLocalNotificationID;
            _dailyRewardNotificationOpenCount = data.DailyRewardNotificationOpenCount;
            _offlineEarningsNotificationOpenCount = data.OfflineEarningsNotificationOpenCount;
            _rewardedVideosCompleted = data.RewardedVideosCompleted;
            _interstitialViews = data.InterstitialsViews;
            
            // Asks Unity to release assets that are no longer referenced, and runs only after a
            // file was read and applied.
            Resources.UnloadUnusedAssets();
        }
    }
    
    /// <summary>
    /// Increments the count, saves, then raises the event with the new total. For example, 3 views
    /// become 4, 4 is written to the file, and listeners receive 4.
    /// </summary>
    void OnInterstitialAdClosed()
    {
        _interstitialViews++;
        Save();
            
        // fire an event to be catched outside
        if (OnInterstitialView != null)
            OnInterstitialView(_interstitialViews);
    }
    
    /// <summary>
    /// Follows the same increment, save, notify order as the interstitial handler, passing the new
    /// rewarded-video total to OnRewardedVideoView.
    /// </summary>
    void OnRewardedVideoCompleted(object placement)
    {
       _rewardedVideosCompleted++;
       Save();
           
       // fire an event to be catched outside
       if (OnRewardedVideoView != null)
           OnRewardedVideoView(_rewardedVideosCompleted);

    }
    
    /// <summary>
    /// Add rvCounter = rvCounter + value.
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="value">Value.</param>
    public void StoreItemAddAchievementCounter(string id, int value = 1)
    {
        // The indexer throws KeyNotFoundException for an id that is not in the dictionary, whereas
        // StoreItemAddRVCounter returns quietly. The entry is copied out, changed and stored back,
        // which keeps the change even if StoreItemData is a value type. A negative value lowers
        // the counter.
        StoreItemData data = _storeItems[id];
        data.RVCounter += value;
        _storeItems[id] = data;
        Save();
    }
    
    public void StoreItemUnlock(string id) {
        // Uses the same copy, change and write-back pattern. Unlocking leaves RVCounter as it was,
        // so an unlocked item no longer counts as unclaimed in IsItemUnlockedButNotClaimed.
        StoreItemData data = _storeItems[id];
        data.Locked = false;
        _storeItems[id] = data;
        Save();
    }
    
    /// <summary>
    /// Checks if we have enough rewarded videos counter to be able to release this store item
    /// </summary>
    /// <returns><c>true</c>, if item unlocked but not clamed was ised, <c>false</c> otherwise.</returns>
    public bool IsItemUnlockedButNotClaimed()
    {
        // Stops at the first item that has reached the threshold but is still locked. An item with
        // counter 4 and Locked true returns true, while counter 5 with Locked false is skipped. An
        // empty dictionary returns false.
        foreach (KeyValuePair<string, StoreItemData> element in StoreItems)
        {
            // The threshold of 4 rewarded videos is fixed here and is not read from the item data.
            if (element.Value.RVCounter >= 4)
            {
                if (element.Value.Locked)
                {
                    return true;
                }
            }
        }
        return false;
    }
    
    /// <summary>
    /// Increments by one the rvCounter of the store item specified by id.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public void StoreItemAddRVCounter(string id)
    {
        // Unknown ids are ignored without saving, so calling this for an item that was never added
        // has no effect.
        if (!_storeItems.ContainsKey(id))
            return;
        
        // increase the rv videos counter
        StoreItemData data = _storeItems[id];
        // Goes up by exactly one per call. Once the counter reaches 4 while the item is still
        // locked, IsItemUnlockedButNotClaimed starts returning true.
        data.RVCounter++;
        _storeItems[id] = data;
        Save();
    }
}
