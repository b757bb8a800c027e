using System.Collections.Generic;

public static class ProgressLogic
{
    /// <summary>The furthest campaign the player has a completed level in, at least the first.</summary>
    public static Campaign GetMaxUnlockedCampaign()
    {
        Campaign max = Campaign.FirstCampaign;
        foreach (Campaign campaign in The.progress.levels.levels.Keys)
        {
            if (campaign > max)
                max = campaign;
        }
        return max;
    }

    public static bool IsLevelCompleted(LevelConfigAbstract level)
    {
        return GetBestScore(level) > 0;
    }

    public static void SetLevelCompleted(Campaign campaign, int index, int score)
    {
        The.progress.levels.AddScore(campaign, index, score);
    }

    /// <summary>
    /// Stars for the best score: one at the target score, one more at each of the level's
    /// second, third and fourth star coefficients times the target (a coefficient of 0 gives none).
    /// </summary>
    public static int GetStars(LevelConfigAbstract level)
    {
        int score = GetBestScore(level);
        if (score <= 0 || score < level.TargetScore)
            return 0;
        int stars = 1;
        foreach (float koef in new[] { level.secondStarKoef, level.thirdStarKoef, level.fourthStarKoef })
        {
            if (koef <= 0 || score < level.TargetScore * koef)
                break;
            stars++;
        }
        return stars;
    }

    private static int GetBestScore(LevelConfigAbstract level)
    {
        CampaignInfo info;
        int score;
        if (The.progress.levels.levels.TryGetValue(level.Campaign, out info) && info != null
            && info.levelScores.TryGetValue(level.Index, out score))
            return score;
        return 0;
    }
}
