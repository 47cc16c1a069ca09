using UnityEngine;

/// <summary>
/// Keeps the time of the player's last action.
/// </summary>
public static class IdleCheck
{
    public static float LastActionTime { get; private set; }

    public static void ReportAction()
    {
        LastActionTime = Time.time;
    }
}
