/// <summary>
/// Turns a finished level's figures into one LevelResult, setting rubies on the base statistic
/// since LevelResult has no such field, then adds it to the collector and calls Apply straight
/// after.
/// </summary>
public static class LevelStat
{
    /// <summary>Sends the result of a finished level with the statistics.</summary>
    public static void CollectLevelStat(int levelIndexTotal, int score, int stars, string info, bool win, bool replay, int usedBoosters, int startingRubies, int rubiesDelta, int rubies)
    {
        StatisticCollector.Add(new LevelResult(win)
        {
            levelIndexTotal = levelIndexTotal, score = score, stars = stars, info = info, replay = replay,
            usedBoosters = usedBoosters, startingRubies = startingRubies, rubiesDelta = rubiesDelta, rubies = rubies
        });
        StatisticCollector.Apply();
    }
}
