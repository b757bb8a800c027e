using System;

/// <summary>Shows the level's goal and its minimap before play; closing it starts the game.</summary>
public class MissionPopup : IngamePopup
{
    public static void ShowPopup(LevelConfigAbstract level, Action onStart)
    {
        IngamePopup popup = Show("MissionPopup", level.GetFullTargetText(), onStart, Button("Play", null));
        MinimapAbstract minimap = NGUITools.AddChild(popup.gameObject, GameGuiJelly.instance.minimapPrefab.gameObject).GetComponent<MinimapAbstract>();
        minimap.SetLevelConfig(level);
    }
}
