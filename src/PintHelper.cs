using UnityEngine;

/// <summary>Anti-cheat bookkeeping for pint and pfloat.</summary>
public static class PintHelper
{
    public static bool WasHacked;
    internal static bool tampered;
    private static readonly System.Random masks = new System.Random();

    /// <summary>Marks the game hacked once a protected value has been found changed.</summary>
    public static void CheckHacking()
    {
        if (tampered && !WasHacked)
        {
            WasHacked = true;
            Debug.LogError("A protected value was changed from outside");
        }
    }

    internal static int NextMask()
    {
        return masks.Next();
    }

    internal static int Check(int value, int mask)
    {
        return unchecked(value * 31 + mask);
    }
}
