using System;

/// <summary>What the sign-in, payment and social services call back into the game.</summary>
public static class IntegrationCallbacks
{
    public static Action OnProgressReady;
    public static Action<string> OnLoginFailed;
    public static Action<string> OnConnectionFailed;
    public static Action OnLoadFromBackup;
    public static Action OnFriendsReceived;
    public static Action OnPaymentSystemInit;
    public static Action<SpellKind> UpdateBoosterButton;
}
