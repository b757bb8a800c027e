using System;
using UnityEngine;

/// <summary>The in-game HUD: goal panel, moves or time, score.</summary>
public class GameGuiJelly : MonoBehaviour
{
    public static GameGuiJelly instance;
    public TargetItem targetItemPrefab;
    public GameObject timeMovesPanel;

    public void SetLevel(LevelConfig level) { throw new NotImplementedException(); }
    public void Sync() { throw new NotImplementedException(); }
}
