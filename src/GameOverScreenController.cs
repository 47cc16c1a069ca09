/*
 * Game-over menu. On each enable it restarts the revive countdown, shows the score and high score,
 * and shows or hides the revive button according to GameController.ReviveAvailable. On a new high
 * score it also spawns a pooled particle effect. Update counts the revive time down, and two
 * delayed calls start the button heartbeat and the instructions half a second in. Revive and
 * restart cancel those calls, close the menu through the base Disable, then ask CanvasController
 * for the next screen.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameOverScreenController : MenuController
{
    [SerializeField]
    private int _reviveSeconds;
    [SerializeField]
    private Text _scoreLabel, _highscoreLabel, _reviveCounterLabel;
    [SerializeField]
    private GameObject _reviveButton;
    [SerializeField]
    private GameObject _newHighscoreImage;
    [SerializeField]
    private GameObject _highscorePS;
    [SerializeField]
    private GameObject _unlockNotice;
    [SerializeField]
    private GUIHorizontalMovement _instructions;
    [SerializeField]
    private GameObject _unlockImage;
    [SerializeField]
    private Wiggle _wiggleScript;

    private bool _allowRestart = true;
    private float _currentTimer;

    private GameObject _particleEffect;

    private bool _restarting;

    private bool _unseenUnlockedStuff;

    protected override void OnEnable()
    {
        base.OnEnable();
        _currentTimer = _reviveSeconds;
        _reviveCounterLabel.text = _reviveSeconds.ToString();
        if (!MonoSingleton<GameController>.Instance.ReviveAvailable)
            _reviveButton.SetActive(false);
        else
            _reviveButton.SetActive(true);

        Invoke("AddHeartbeat", 0.5f);
        Invoke("AnimateInstructions", 0.5f);
        _scoreLabel.text = "$"+MonoSingleton<ScoreController>.Instance.CurrentScore.ToString();
        _highscoreLabel.text = MonoSingleton<PersistenceEngine>.Instance.HighScore.ToString();
        if (MonoSingleton<ScoreController>.Instance.Highscore)
        {
            _newHighscoreImage.SetActive(true);


            Vector3 offset;
            var camera = Camera.main;
            var distanceFromCamera = camera.orthographicSize;
            
                // Places the effect one orthographic size below the camera, which is the bottom
                // edge of the view; a camera at y 10 with size 5 gives y 5.
                offset = camera.transform.position - new Vector3(0, 1, 0) * distanceFromCamera;
            
            

              _particleEffect = SimplePool.Spawn(_highscorePS,offset, _highscorePS.transform.rotation);

        }
        else
        {
            _newHighscoreImage.SetActive(false);
        }





        if (_unseenUnlockedStuff)
        {
            _unlockNotice.SetActive(true);
            _wiggleScript.StartWiggle();
        }
        else
        {
            _unlockNotice.SetActive(false);
            _wiggleScript.StopWiggle();
        }

        _restarting = false;
    }

    void OnDisable()
    {
        // Returns the effect to the pool when the menu closes, so it does not outlive the screen.
        if (_particleEffect != null)
            SimplePool.Despawn(_particleEffect);
    }

    void Update()
    {
        _currentTimer -= Time.deltaTime;

        // Shown as the truncated time plus one, so 2.3 s reads "3" and the last second reads "1";
        // at 0 s the button is hidden.
        if (_currentTimer > 0f)
            _reviveCounterLabel.text = ((int)_currentTimer + 1).ToString();
        else
        {
            _reviveButton.SetActive(false);
        }
        
    }

    void AddHeartbeat()
    {
        // After a revive, _allowRestart is false, so the first heartbeat that follows is skipped
        // and only allows restarting again.
        if (_allowRestart)
            _reviveButton.transform.DOScale(Vector3.one, 0.3f).OnComplete(() =>
            {
                _reviveCounterLabel.transform.parent.gameObject.GetComponent<ScaleBeat>().Animate();
                // The revive button becomes clickable only once the scale tween has ended.
                _reviveButton.GetComponent<Button>().enabled = true;
            });
        _allowRestart = true;
    }

    void AnimateInstructions()
    {
        _instructions.enabled = true;
    }

    public void ButtonRevive()
    {
        // Cancels the pending heartbeat and instructions calls so they do not fire after the menu
        // starts closing.
        CancelInvoke();
        Disable(() =>
        {
            MonoSingleton<CanvasController>.Instance.TransitionToRevivedGame();
        });
       
        _allowRestart = false;
    }

    /// <summary>
    /// The rate, share and missions buttons only write a log line.
    /// </summary>
    public void ButtonRate()
    {
        Debug.Log("Rate Button Pressed");
    }

    public void ButtonShare()
    {
        Debug.Log("Share Button Pressed");
    }

    public void ButtonMissions()
    {
        Debug.Log("Missions Button Pressed");
    }

    public void ButtonRestart()
    {
        // Guards against repeated presses during the closing animation, reset in OnEnable, and
        // against presses before the heartbeat allows a restart again after a revive.
        if (!_restarting && _allowRestart)
        {
            _restarting = true;
            CancelInvoke();

            if (_allowRestart)
                Disable(() => { MonoSingleton<CanvasController>.Instance.TransitionToGame(); });
        }
    }
}
