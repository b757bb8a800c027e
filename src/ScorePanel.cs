using System;

public class ScorePanel
{
    public static void SetScore(UILabel label, int score, string format) { throw new NotImplementedException(); }
}
