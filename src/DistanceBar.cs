using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows how far along the race the player is.
/// </summary>
public class DistanceBar : MonoSingleton<DistanceBar>
{
    [SerializeField]
    private Slider _slider;

    /// <summary>
    /// Length of one track piece along z.
    /// </summary>
    [SerializeField]
    private float _pieceLength = 20f;

    /// <summary>
    /// The range is the race's length and the value the player's distance from the start.
    /// </summary>
    public void SliderCheck()
    {
        _slider.maxValue = MonoSingleton<LevelController>.Instance.LevelLength * _pieceLength;
        _slider.value = Distance();
    }

    private void Update()
    {
        if (MonoSingleton<GameController>.Instance.Playing)
            _slider.value = Distance();
    }

    private float Distance()
    {
        GameController game = MonoSingleton<GameController>.Instance;
        return game.Player.transform.position.z - game._playerStartingPosition.position.z;
    }
}
