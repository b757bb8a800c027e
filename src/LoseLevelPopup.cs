/*
 * Shows why the level was lost; closing it by Continue or the background runs afterLose.
 */
using System;

public class LoseLevelPopup : IngamePopup
{
    public static void ShowPopup(LostCondition lostCondition, Action afterLose)
    {
        Show("LoseLevelPopup", The.level.GetLostTargetText(lostCondition), afterLose, Button("Continue", null));
    }
}
