using System;

/// <summary>
/// The game's switches: bot, developer and cheat modes, the device id, the statistics settings and
/// the game server's address.
/// </summary>
public class GlobalSetup
{
    public static bool bot;
    public static bool developer;
    public static bool cheats;
    public static string deviceID;
    public int levelOfStatistic = 2;
    public bool statisticEnabled;
    public string serverAddress;

    /// <summary>Makes the global setup, the scene switcher and the device id where none is set yet.</summary>
    public static void CheckProjectSettings()
    {
        if (The.setup == null)
            The.setup = new GlobalSetup();
        if (The.scenesLogic == null)
            The.scenesLogic = new ScenesLogic();
        if (string.IsNullOrEmpty(deviceID))
            deviceID = Guid.NewGuid().ToString("N");
    }
}
