/*
 * Singleton that holds a leaderboard identifier set in the inspector and exposes it read-only
 * through LeaderboardID.
 */
using UnityEngine;

public class GameServicesController : MonoSingleton<GameServicesController>
{
    [SerializeField]
    private string _leaderboardID;

    public string LeaderboardID
    {
        get { return _leaderboardID; }
    }

    override protected void Awake()
    {
        base.Awake();
    }

    public void ShowLeaderboard()
    {
    }
}
