using UnityEngine;

public static class GlobalLogic
{
    /// <summary>
    /// A booster can be cast only during play, when the player owns one, and where it helps: more
    /// moves on a move-limited level, more or slower time on a timed one.
    /// </summary>
    public static bool CanCastNow(SpellKind spell)
    {
        GameLogic game = The.gameLogic;
        if (game == null || !game.gameStarted || game.gameFinished || GetBoosterCount(spell) <= 0)
            return false;
        switch (spell)
        {
            case SpellKind.AddMoves:
                return The.level.IsMoveLimit;
            case SpellKind.AddTime:
            case SpellKind.TimeFreeze:
                return The.level.IsTimeLimit;
            case SpellKind.Wiki:
                return false;
            default:
                return true;
        }
    }

    public static int GetBoosterCount(SpellKind spell)
    {
        int count;
        return The.progress != null && The.progress.boosters.TryGetValue(spell, out count) ? count : 0;
    }

    /// <summary>A booster the progress knows is open to the player.</summary>
    public static bool IsSpellAvailable(SpellKind spell)
    {
        return The.progress.boosters.ContainsKey(spell);
    }

    public static void AddBoosterCount(SpellKind spell, int delta, bool updateButton)
    {
        The.progress.boosters[spell] = Mathf.Max(0, GetBoosterCount(spell) + delta);
        if (updateButton && IntegrationCallbacks.UpdateBoosterButton != null)
            IntegrationCallbacks.UpdateBoosterButton(spell);
    }

    /// <summary>
    /// The level's limit, raised by dynamicDifficultyBonus (a share of the limit) for every
    /// dynamicDifficultyFailInterval failures of the level. A limit of 0 (none) stays 0.
    /// </summary>
    public static int GetLimitUsingDynamicDifficulty(LevelConfigAbstract level, int limit)
    {
        if (limit <= 0 || level.dynamicDifficultyFailInterval <= 0 || The.progress == null)
            return limit;
        int steps = Mathf.FloorToInt(GetTimesFailed(level) / level.dynamicDifficultyFailInterval);
        return limit + Mathf.RoundToInt(limit * level.dynamicDifficultyBonus * steps);
    }

    /// <summary>A first clear gives a ruby for every star.</summary>
    public static void ApplyReward(LevelConfigAbstract level, bool isFirstTime)
    {
        if (isFirstTime)
            Wealth.Add(WealthType.RUBIES, ProgressLogic.GetStars(level), TransactionType.Reward);
    }

    public static void UpdateTimesFailed(LostCondition lostCondition)
    {
        The.progress.timesFailed[GetLevelKey(The.level)] = GetTimesFailed(The.level) + 1;
    }

    /// <summary>Ctrl+Shift+F1 turns the cheats on and off for developers.</summary>
    public static void Cheats()
    {
        if (GlobalSetup.developer && Utils.GetKeyDown(KeyCode.F1, true, false, true))
            GlobalSetup.cheats = !GlobalSetup.cheats;
    }

    private static int GetTimesFailed(LevelConfigAbstract level)
    {
        int times;
        return The.progress.timesFailed.TryGetValue(GetLevelKey(level), out times) ? times : 0;
    }

    private static string GetLevelKey(LevelConfigAbstract level)
    {
        return level.Campaign + "_" + level.Index;
    }
}
