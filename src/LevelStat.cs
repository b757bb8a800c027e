using UnityEngine;

public static class LevelStat
{
    /// <summary>Records the result of a finished level.</summary>
    public static void CollectLevelStat(int levelIndexTotal, int score, int stars, string info, bool win, bool replay, int usedBoosters, int startingRubies, int rubiesDelta, int rubies)
    {
        Debug.Log(string.Format("Level {0} {1}: score {2}, stars {3}, replay {4}, boosters {5}, rubies {6} ({7:+0;-0;0})",
            levelIndexTotal, win ? "won" : "lost", score, stars, replay, usedBoosters, rubies, rubiesDelta));
    }
}
