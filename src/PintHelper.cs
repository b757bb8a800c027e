using System;

public static class PintHelper
{
    public static bool WasHacked;

    public static void CheckHacking() { throw new NotImplementedException(); }
}
