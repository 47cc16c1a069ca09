/// <summary>
/// Levels comes first: it is GameController's default mode.
/// </summary>
public enum GameMode
{
    Levels,
    Endless
}
