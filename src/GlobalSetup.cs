using System;

/// <summary>The game's switches: bot, developer and cheat modes, the device id and the statistics settings.</summary>
public class GlobalSetup
{
    public static bool bot;
    public static bool developer;
    public static bool cheats;
    public static string deviceID;
    public int levelOfStatistic;
    public bool statisticEnabled;

    public static void CheckProjectSettings() { throw new NotImplementedException(); }
}
