using System;

public static class ProgressLogic
{
    public static Campaign GetMaxUnlockedCampaign() { throw new NotImplementedException(); }
    public static bool IsLevelCompleted(LevelConfigAbstract level) { throw new NotImplementedException(); }
    public static void SetLevelCompleted(Campaign campaign, int index, int score) { throw new NotImplementedException(); }
    public static int GetStars(LevelConfigAbstract level) { throw new NotImplementedException(); }
}
