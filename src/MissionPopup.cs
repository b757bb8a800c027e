using System;

/// <summary>Shows the level's goal before play; closing it starts the game.</summary>
public class MissionPopup : IngamePopup
{
    public static void ShowPopup(LevelConfigAbstract level, Action onStart)
    {
        Show("MissionPopup", level.GetFullTargetText(), onStart, Button("Play", null));
    }
}
