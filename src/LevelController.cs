using UnityEngine;

/// <summary>
/// Lays out the level: the starting platform at the player's start, and on each reset the track and
/// the racers anew.
/// </summary>
public class LevelController : MonoSingleton<LevelController>
{
    /// <summary>
    /// Track pieces before the finish piece.
    /// </summary>
    public int LevelLength = 10;

    [SerializeField]
    private GameObject _startingPlatform;

    private GameObject _platform;

    /// <summary>
    /// Subscribed in OnEnable and removed in OnDisable, like the other OnReset listeners.
    /// </summary>
    private void OnEnable()
    {
        GameController.OnReset += RebuildLevel;
    }

    private void OnDisable()
    {
        GameController.OnReset -= RebuildLevel;
    }

    /// <summary>
    /// Puts a starting platform at the player's start, replacing the last race's.
    /// </summary>
    public void OnStart()
    {
        if (_platform != null)
            Destroy(_platform);

        _platform = Instantiate(_startingPlatform, MonoSingleton<GameController>.Instance._playerStartingPosition.position, Quaternion.identity, transform);
    }

    private void RebuildLevel()
    {
        OnStart();
        MonoSingleton<TrackManager>.Instance.New();
        MonoSingleton<RacersManager>.Instance.RaceSetup();
    }
}
