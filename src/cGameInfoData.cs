/*
 * Holds the statistics of the current run in static fields: coin and score only grow through the
 * add methods, while the start level, start time and obstacle layout are set by the game states
 * and read for the end-of-run log.
 */
using System;

public static class cGameInfoData
{
    private static int _gameCoin = 0;
    private static int _gameScore =0;

    public static int PlayStartLevel;
    public static DateTime PlayStartTime;
    public static cObstacleDisposeInfo ObstacleDisposeInfo;

    /// <summary>
    /// PlayStartTime is not reset here; the start state sets it on entry.
    /// </summary>
    public static void Init()
    {
        _gameCoin = 0;
        _gameScore = 0;
        PlayStartLevel = 0;
        ObstacleDisposeInfo = null;
    }

    public static void SetAddGameCoin(int inAddCoin)
    {
        _gameCoin += inAddCoin;
    }

    public static int GetGameCoin()
    {
        return _gameCoin;
    }

    public static void SetAddGameScore(int inAddScore)
    {
        _gameScore += inAddScore;
    }

    public static int GetGameScore()
    {
        return _gameScore;
    }
}
