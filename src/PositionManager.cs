using UnityEngine;

/// <summary>
/// Works out the player's place in the race, counted from 1: one more than the racers ahead.
/// </summary>
public class PositionManager : MonoSingleton<PositionManager>
{
    public int PlayerPos = 1;

    private GameObject[] _racers;
    private Transform _player;

    public void RaceStart()
    {
        _racers = MonoSingleton<RacersManager>.Instance.SpawnedRacer;
        _player = MonoSingleton<GameController>.Instance.Player.transform;
        UpdatePosition();
    }

    private void Update()
    {
        if (_player != null)
            UpdatePosition();
    }

    private void UpdatePosition()
    {
        int ahead = 0;
        foreach (GameObject racer in _racers)
        {
            if (racer != null && racer.transform.position.z > _player.position.z)
                ahead++;
        }
        PlayerPos = ahead + 1;
    }
}
