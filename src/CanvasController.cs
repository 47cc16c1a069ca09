using UnityEngine;

/// <summary>
/// Switches between the screens: each transition shows its one screen and hides the others.
/// </summary>
public class CanvasController : MonoSingleton<CanvasController>
{
    /// <summary>
    /// The store item just unlocked, shown by the unlocked pop-up when newPrize is set.
    /// </summary>
    public StoreItem Item;
    public bool newPrize;

    public TitleScreenController TitleScreen;
    public CurrencyAnimation CurrencyAnimation;

    [SerializeField]
    private GameObject _gameplayScreen;
    [SerializeField]
    private GameObject _gameOverScreen;
    [SerializeField]
    private GameObject _raceCrashScreen;
    [SerializeField]
    private GameObject _raceEndScreen;
    [SerializeField]
    private GameObject _storeScreen;
    [SerializeField]
    private UnlockedPopUp _unlockedPopUp;

    private void ShowScreen(GameObject screen)
    {
        GameObject[] screens = { TitleScreen.gameObject, _gameplayScreen, _gameOverScreen, _raceCrashScreen, _raceEndScreen, _storeScreen, _unlockedPopUp.gameObject };
        foreach (GameObject other in screens)
        {
            if (other != screen)
                other.SetActive(false);
        }
        screen.SetActive(true);
    }

    /// <summary>
    /// Resets the game, so OnReset listeners rebuild the level; after a finished race in Levels
    /// mode the title plays its level-complete animation.
    /// </summary>
    public void TransitionToTitleScreen()
    {
        MonoSingleton<GameController>.Instance.ResetGame();
        ShowScreen(TitleScreen.gameObject);

        if (MonoSingleton<GameController>.Instance._raceOver)
        {
            MonoSingleton<GameController>.Instance._raceOver = false;
            if (MonoSingleton<GameController>.Instance.Mode == GameMode.Levels)
                TitleScreen.SetupLevelComplete();
        }
    }

    /// <summary>
    /// Start from the title screen, where the level is already reset.
    /// </summary>
    public void TransitionToGame2()
    {
        ShowScreen(_gameplayScreen);
        MonoSingleton<GameController>.Instance.StartGame();
    }

    /// <summary>
    /// Restart from the game-over screen.
    /// </summary>
    public void TransitionToGame()
    {
        MonoSingleton<GameController>.Instance.ResetGame();
        ShowScreen(_gameplayScreen);
        MonoSingleton<GameController>.Instance.StartGame();
    }

    public void TransitionToRevivedGame()
    {
        ShowScreen(_gameplayScreen);
        MonoSingleton<GameController>.Instance.Revive();
    }

    /// <summary>
    /// Endless mode ends on the game-over screen with its revive; Levels mode on the race-crash
    /// screen that pays the race's coins.
    /// </summary>
    public void TransitionToGameOverScreen()
    {
        if (MonoSingleton<GameController>.Instance.Mode == GameMode.Endless)
            ShowScreen(_gameOverScreen);
        else
            ShowScreen(_raceCrashScreen);
    }

    public void TransitionToRaceEndScreen()
    {
        ShowScreen(_raceEndScreen);
    }

    public void TransitionToStoreScreen()
    {
        ShowScreen(_storeScreen);
    }

    public void TransitionToPrizeScreen()
    {
        if (newPrize)
        {
            ShowScreen(_unlockedPopUp.gameObject);
            _unlockedPopUp.NewUnlock();
        }
        else
        {
            TransitionToTitleScreen();
        }
    }

    public void TurnOnNotif()
    {
        TitleScreen.TurnOnNotif();
    }
}
