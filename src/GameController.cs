/*
 * Singleton that holds the run state (playing, race over, revive still available) and announces
 * changes through static events. Awake raises OnAppStart, then sets up the level, tracks, racers,
 * challenges and distance bar in that order. A player crash arrives through
 * PlayerController.OnCrash and ends the run via GameOver. StartGame, Revive, ResetGame and RaceEnd
 * are public entry points that set the flags, raise their event, restart the soundtrack or open
 * another screen.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Assertions;

public class GameController : MonoSingleton<GameController>
{
   public Transform _playerStartingPosition;

    public delegate void GameEvent();

    /// <summary>
    /// The events are static, so listeners subscribe without a reference to the instance; each
    /// raise checks for null because an event with no subscribers is null.
    /// </summary>
    public static event GameEvent OnReset;
    public static event GameEvent OnStart;
    public static event GameEvent OnAppStart;
    public static event GameEvent OnLose;
    public static event GameEvent OnRevive;
    public static event GameEvent OnGameModeSwitch;

    public GameObject Player;

    [Space(10), Header("Audio"), SerializeField]
    private AudioSource _audioSource;
    [SerializeField]
    private AudioClip _crashSFX;
    [SerializeField]
    private AudioClip _soundtrack;

    [SerializeField]
    private Image _fadeOutPanel;
    [SerializeField]
    private float _fadeOutTime = 0.3f;
   

    public bool _raceOver;

    public bool _playing;
    public bool Playing{get{return _playing;}}
    
    private bool _firstGameSinceAppLaunch = true;
    
    private bool _reviveAvailable = true;
    public bool ReviveAvailable{get{return _reviveAvailable;}}

    private bool _shouldFadeIn;



    GameMode _gameMode = GameMode.Levels;
    public GameMode Mode{ 
        get{return _gameMode;}
        
        // Raises OnGameModeSwitch on every assignment, even when the new value equals the old one.
        set{
            _gameMode = value;
            if (OnGameModeSwitch != null)
                OnGameModeSwitch();
            
        }
    }

    override protected void Awake()
    {
        base.Awake();

        Application.targetFrameRate = 60;

    

        if (OnAppStart != null)
            OnAppStart();

        //Spawn starting platforms 
         MonoSingleton<LevelController>.Instance.OnStart();

        //Starting tracks
         MonoSingleton<TrackManager>.Instance.New();

        //Racers 
         MonoSingleton<RacersManager>.Instance.RaceSetup();
         MonoSingleton<Challenges>.Instance.unlockedPrizesCheck();
        //slider check
         MonoSingleton<DistanceBar>.Instance.SliderCheck();

    

        // Any recorded score or crash sets all three first-time flags to 1; turnTUTOff and
        // turnTUT2Off in GameplayScreenManager set the first two the same way.
        if (MonoSingleton<PersistenceEngine>.Instance.OverallScore >= 1 ||
            MonoSingleton<PersistenceEngine>.Instance.OverallCrash >= 1)
        {
            MonoSingleton<PersistenceEngine>.Instance.FirstTime =  1;
            MonoSingleton<PersistenceEngine>.Instance.FirstTime2 = 1;
             MonoSingleton<PersistenceEngine>.Instance.FirstTime3 = 1;
        }

        
    }

    void OnEnable()
    {
        PlayerController.OnCrash += PlayerCrash;
    }

    void OnDisable()
    {
        // Pairs with the subscription in OnEnable, so a disabled controller stops handling crashes
        // and the static event no longer holds it.
        PlayerController.OnCrash -= PlayerCrash;
    }

    

    void PlayerCrash()
    {

        GameOver(true);
        _audioSource.PlayOneShot(_crashSFX);
    }

    void GameOver(bool disablePlayer = false)
    {
        // Only the first call while playing raises OnLose and shows the game-over screen; later
        // calls just fade the audio again.
        if (_playing)
        {
            _playing = false;
            if (OnLose != null)
                OnLose();
            
                MonoSingleton<CanvasController>.Instance.TransitionToGameOverScreen();

        }
        _audioSource.DOFade(0, 1f).OnComplete(() =>
        {
            _audioSource.Stop();
            // _playing is read when the 1 s fade finishes, so a Revive or StartGame within that
            // second gets the soundtrack restarted at full volume.
            if (_playing)
            {
                _audioSource.clip = _soundtrack;
                _audioSource.volume = 1f;
                _audioSource.Play();
            }
        });
    }

    public void ResetGame()
    {
        if (_shouldFadeIn)
        {
            _shouldFadeIn = false;
            _fadeOutPanel.DOFade(0, 0.1f);
        }

        _reviveAvailable = true;

        // The position and velocity are reset before OnReset, so listeners see the player already
        // back at the start.
        Player.transform.position = _playerStartingPosition.transform.position;
        Player.GetComponent<Rigidbody>().velocity = Vector3.zero;

        if (OnReset != null)
            OnReset();

        MonoSingleton<DistanceBar>.Instance.SliderCheck();
        
    }

    public void StartGame()
    {
        
        
        // _playing is true before OnStart fires, so handlers that read Playing see a running game.
        _playing = true;
        if (OnStart != null)
            OnStart();
        _audioSource.clip = _soundtrack;
        _audioSource.volume = 1f;
        _audioSource.Play();


           MonoSingleton<DistanceBar>.Instance.SliderCheck();

           MonoSingleton<RotationManager>.Instance.RaceStart();
    }

    public void Revive()
    {
        _playing = true;
        // Allows one revive per run: the game-over screen hides its revive button while this is
        // false, and ResetGame or RaceEnd set it back to true.
        _reviveAvailable = false;
        
        
        PlayerController playerController = Player.GetComponent<PlayerController>();
        
        playerController.GameReset();
        
        if(OnRevive != null)
            OnRevive();

        _audioSource.clip = _soundtrack;
        _audioSource.volume = 1f;
        _audioSource.Play();
    }

    public void RaceEnd()
    {
        _raceOver = true;
        _playing = false;

         _reviveAvailable = true;

        
        
         MonoSingleton<PersistenceEngine>.Instance.RacesWithoutUpgradingBike++;
         MonoSingleton<PersistenceEngine>.Instance.Level++;

         // The store is refreshed both before and after the challenge score and prize checks, so
         // the second refresh reflects whatever those two calls changed.
         MonoSingleton<StoreController>.Instance.UpdateStore();
         MonoSingleton<StoreController>.Instance.UpdateStore2();

         MonoSingleton<Challenges>.Instance.addScore();
         MonoSingleton<Challenges>.Instance.unlockedPrizesCheck();

         MonoSingleton<StoreController>.Instance.UpdateStore();
         MonoSingleton<StoreController>.Instance.UpdateStore2();

          MonoSingleton<CanvasController>.Instance.TransitionToRaceEndScreen();
    }
}
