/// <summary>The player's rubies and lives, kept in the progress.</summary>
public static class Wealth
{
    public static int Get(WealthType type)
    {
        if (The.progress == null)
            return 0;
        return type == WealthType.RUBIES ? The.progress.rubies : The.progress.lives;
    }

    public static void Add(WealthType type, int amount, TransactionType transaction)
    {
        if (type == WealthType.RUBIES)
            The.progress.rubies += amount;
        else
            The.progress.lives += amount;
    }

    public static void Consume(WealthType type, int amount, TransactionType transaction)
    {
        Add(type, -amount, transaction);
    }

    /// <summary>Lives are never unlimited: no offer sells them here.</summary>
    public static bool HasUnlimitedLives()
    {
        return false;
    }
}
