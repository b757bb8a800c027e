/*
 * The record of one finished level, written as JSON on top of the base statistic's fields with a
 * "_t" tag naming the type.
 */
using Boomlagoon.JSON;

/// <summary>The statistic of a finished level.</summary>
public class LevelResult : GameStat
{
    public int levelIndexTotal;
    public int score;
    public int stars;
    public string info;
    public bool win;
    public bool replay;
    public int usedBoosters;
    public int startingRubies;
    public int rubiesDelta;

    /// <summary>
    /// The event name is chosen by the outcome: "level_win" or "level_lose".
    /// </summary>
    public LevelResult(bool win) : base(win ? "level_win" : "level_lose")
    {
        this.win = win;
    }

    public override string Serialize()
    {
        return SerializeJson().ToString();
    }

    public override JsonObject SerializeJson()
    {
        JsonObject result = base.SerializeJson();
        result.Add("_t", "LevelResult");
        result.Add("levelIndexTotal", levelIndexTotal);
        result.Add("score", score);
        result.Add("stars", stars);
        // info and replay are written only when set, so a reader must take a missing key as empty
        // or false.
        if (!string.IsNullOrEmpty(info))
            result.Add("info", info);
        result.Add("win", win);
        if (replay)
            result.Add("replay", replay);
        result.Add("usedBoosters", usedBoosters);
        result.Add("startingRubies", startingRubies);
        result.Add("rubiesDelta", rubiesDelta);
        return result;
    }
}
