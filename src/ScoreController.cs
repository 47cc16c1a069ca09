/*
 * Keeps the pickup score of one game. Each PlayerController pickup adds one and updates the label.
 * GameController's lose event reports the score and checks it against the stored high score, and
 * its reset event sets everything back to zero. The handlers are attached in OnEnable and detached
 * in OnDisable, so the score only moves while this object is enabled.
 */
using UnityEngine;
using TMPro;
using System.Collections;

public class ScoreController : MonoSingleton<ScoreController> {

    [SerializeField]
    private TextMeshProUGUI _scoreLabel;

    private int _currentScore;
    private bool _highscore;
    public int CurrentScore { get { return _currentScore; } }
    public bool Highscore { get { return _highscore; } }

    public delegate void ScoreEvent(int x);
    public static event ScoreEvent OnHighscore;
    public static event ScoreEvent OnScore;
    public static event ScoreEvent OnCurrentScore;


    protected override void Awake()
    {
        base.Awake();
        _currentScore = 0;
        _scoreLabel.text = _currentScore.ToString();
    }

    private void OnEnable()
    {
        GameController.OnStart += GameStart;
        GameController.OnLose += GameOver;
        GameController.OnReset += GameReset;
        PlayerController.OnPickup += Pickup;
    }

    private void OnDisable()
    {
        // The events are static, so each handler added in OnEnable is removed here to stop calls
        // into a disabled object.
        GameController.OnStart -= GameStart;
        GameController.OnLose -= GameOver;
        GameController.OnReset -= GameReset;
        PlayerController.OnPickup -= Pickup;
    }

    public void GameStart()
    {
        
    }

    private void GameOver()
    {
        // OnScore fires on every game over, before the high-score check.
        if(OnScore != null)
            OnScore(_currentScore);

        // A score equal to the stored high score does not count, and OnHighscore is raised before
        // the new value is saved.
        if (_currentScore > MonoSingleton<PersistenceEngine>.Instance.HighScore)
        {
            _highscore = true;
            if(OnHighscore !=null)
            {
                OnHighscore(_currentScore);
            }

            MonoSingleton<PersistenceEngine>.Instance.HighScore = _currentScore;
        }
    }

    private void GameReset()
    {
        _currentScore = 0;
        _scoreLabel.text = _currentScore.ToString();
        // Clears the high-score flag so the next game starts without it.
        _highscore = false;
    }

    private void  AddScore()
    {
        _currentScore++;
        _scoreLabel.text = _currentScore.ToString();
        if (OnCurrentScore != null)
            OnCurrentScore(_currentScore);
    }

    private void Pickup()
    {
        AddScore();
    }

    private IEnumerator AnimateLabel(int from, int to, TextMeshProUGUI label, float delay = 0)
    {
        if(delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        // Same count spread as on the race-end screen, fixed at half a second.
        float totalTime = .5f;
        int amountAdded = to - from;
        int frames = (int)(totalTime / Time.deltaTime);
        int amountPerFrame = amountAdded / frames;

        // Example: 0 to 10 at 60 fps gives 30 frames and a step of 0, so it counts by 1 for 10
        // frames.
        if (amountPerFrame == 0)
        {
            amountPerFrame = 1;
            frames = amountAdded;
        }

        int originalAmount = from;

        for (int i = 0; i < frames; i++)
        {

            originalAmount += amountPerFrame;
            label.text = "$" + originalAmount;

            yield return null;
        }

        // Ends on the exact target, since integer division per frame can fall short of it.
        label.text = "$" + to;
    }

    public void AnimateLabelCount(int from, int to, TextMeshProUGUI label, float delay = 0)
    {
        StartCoroutine(AnimateLabel(from, to, label, delay));
    }
}
