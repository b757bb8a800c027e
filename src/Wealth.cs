using System;

public static class Wealth
{
    public static int Get(WealthType type) { throw new NotImplementedException(); }
    public static void Add(WealthType type, int amount, TransactionType transaction) { throw new NotImplementedException(); }
    public static void Consume(WealthType type, int amount, TransactionType transaction) { throw new NotImplementedException(); }
    public static bool HasUnlimitedLives() { throw new NotImplementedException(); }
}
