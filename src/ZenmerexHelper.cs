/// <summary>Stand-in for the analytics service, which cannot be had here: screen hits go nowhere.</summary>
public static class ZenmerexHelper
{
    public static void SendAppScreenHit(string screenName, string info)
    {
    }
}
