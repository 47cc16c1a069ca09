/*
 * Serializable set of integer game counters and first-time flags; the constructor lets every field
 * default to zero.
 */
using System;

[Serializable]
public struct GameStats
{
    public int Highscores;
    public int Missions;
    public int SlowMos;
    public int Games;
    public int ConsecutiveDays;
    public int Revives;
    public int Speed;
    public int Boost;
    public int Tricks;
    public int Offline;
    public int ScoreOverall;
    public int Level;
    public int wins;
    public int FirstTime;
    public int FirstTime2;
    public int FirstTime3;

    /// <summary>
    /// The parameters follow a different order than the fields: scoreOverall comes before speed,
    /// and winCount sits between firstTime2 and firstTime3 and fills wins. Positional calls must
    /// follow this list, not the field list.
    /// </summary>
    public GameStats(int highscores = 0, int missions = 0, int slowMos = 0, int games = 0, int consecutiveDays = 0, int revives = 0, int scoreOverall = 0, int speed = 0, int boost = 0, int tricks = 0, int offline = 0, int level = 0, int firstTime = 0, int firstTime2 = 0, int winCount = 0, int firstTime3 = 0)
    {
        Highscores = highscores;
        Missions = missions;
        SlowMos = slowMos;
        Games = games;
        ConsecutiveDays = consecutiveDays;
        Revives = revives;
        ScoreOverall = scoreOverall;
        Speed = speed;
        Boost = boost;
        Tricks = tricks;
        Offline = offline;
        Level = level;
        FirstTime = firstTime;
        FirstTime2 = firstTime2;
        wins = winCount;
        FirstTime3 = firstTime3;
    }
}
