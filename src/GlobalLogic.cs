using System;

public static class GlobalLogic
{
    public static bool CanCastNow(SpellKind spell) { throw new NotImplementedException(); }
    public static int GetBoosterCount(SpellKind spell) { throw new NotImplementedException(); }
    public static bool IsSpellAvailable(SpellKind spell) { throw new NotImplementedException(); }
    public static void AddBoosterCount(SpellKind spell, int delta, bool save) { throw new NotImplementedException(); }
    public static int GetLimitUsingDynamicDifficulty(LevelConfigAbstract level, int limit) { throw new NotImplementedException(); }
    public static void ApplyReward(LevelConfigAbstract level, bool isFirstTime) { throw new NotImplementedException(); }
    public static void UpdateTimesFailed(LostCondition lostCondition) { throw new NotImplementedException(); }
    public static void Cheats() { throw new NotImplementedException(); }
}
