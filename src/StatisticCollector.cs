using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the statistics (the stats with no url of their own) while statistics are on, and sends
/// them together as one GameUpdate.
/// </summary>
public static class StatisticCollector
{
    private const string UpdateUrl = "stat/update";
    private static readonly List<GameStat> stats = new List<GameStat>();

    public static void Add(GameStat stat)
    {
        if (The.setup == null || !The.setup.statisticEnabled)
            return;
        stats.Add(stat);
    }

    public static void Apply()
    {
        if (stats.Count == 0)
            return;
        Server.Post(UpdateUrl, new GameUpdate(stats, GlobalSetup.deviceID).Serialize());
        stats.Clear();
    }

    /// <summary>Sends every error the game logs as an ErrorEvent.</summary>
    internal static void OnLog(string condition, string stackTrace, LogType type)
    {
        if (type != LogType.Error && type != LogType.Exception)
            return;
        Add(new ErrorEvent(type.ToString(), condition, stackTrace));
        Apply();
    }
}
