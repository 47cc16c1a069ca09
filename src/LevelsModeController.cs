using UnityEngine;

/// <summary>
/// Names the current level in the title's levels box.
/// </summary>
public class LevelsModeController : MonoSingleton<LevelsModeController>
{
    /// <summary>
    /// Level is stored from zero and shown from one, as the title's "LVL:" label shows it.
    /// </summary>
    public string CurrentLevelDescription
    {
        get { return "LVL: " + (MonoSingleton<PersistenceEngine>.Instance.Level + 1); }
    }
}
