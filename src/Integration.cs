using UnityEngine;

/// <summary>
/// Stand-in for the sign-in and cloud-save services, which cannot be had here: the player signs
/// in unauthorized and plays on a progress made locally.
/// </summary>
public static class Integration
{
    public static void Init()
    {
        if (The.progress == null)
            The.progress = Progress.CreateDefaultSave();
        Application.logMessageReceived -= StatisticCollector.OnLog;
        Application.logMessageReceived += StatisticCollector.OnLog;
        GameInit.PlayerAuthorized(null, new SaveProgressState(), Wealth.Get(WealthType.RUBIES), Utils.GetPlatform());
        if (IntegrationCallbacks.OnProgressReady != null)
            IntegrationCallbacks.OnProgressReady();
    }
}
