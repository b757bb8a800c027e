using System;

public static class StatisticCollector
{
    public static void Add(GameStat stat) { throw new NotImplementedException(); }
    public static void Apply() { throw new NotImplementedException(); }
}
