/// <summary>
/// Sets the label's text by putting score into format's {0} placeholder.
/// </summary>
public class ScorePanel
{
    public static void SetScore(UILabel label, int score, string format)
    {
        label.text = string.Format(format, score);
    }
}
