using System;

public static class ZenmerexHelper
{
    public static void SendAppScreenHit(string screenName, string info) { throw new NotImplementedException(); }
}
