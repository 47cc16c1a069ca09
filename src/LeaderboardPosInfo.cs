using UnityEngine;
using TMPro;

/// <summary>
/// One row of the race-end leaderboard.
/// </summary>
public class LeaderboardPosInfo : MonoBehaviour
{
    public new TextMeshProUGUI name;
    public TextMeshProUGUI score;
}
