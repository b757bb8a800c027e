/// <summary>
/// Stand-in for the sign-in and cloud-save services, which cannot be had here: the player stays
/// signed out and plays on a progress made locally.
/// </summary>
public static class Integration
{
    public static void Init()
    {
        if (The.progress == null)
            The.progress = Progress.CreateDefaultSave();
        if (IntegrationCallbacks.OnProgressReady != null)
            IntegrationCallbacks.OnProgressReady();
    }
}
