/*
 * Shows the localized "LevelComplete" text with the truncated score as {0}, stars as {1}, and a
 * Continue button.
 */
using System;

public class WinLevelPopup : IngamePopup
{
    public static void ShowPopup(Action onClose)
    {
        string text = string.Format(Localization.Get("LevelComplete"), (int) The.gameLogic.score, ProgressLogic.GetStars(The.level));
        Show("WinLevelPopup", text, onClose, Button("Continue", null));
    }
}
