using System;
using UnityEngine;

public class GuiBase
{
    public static float GetUIRootWidth() { throw new NotImplementedException(); }
    public static float GetUIRootHeight() { throw new NotImplementedException(); }
    public static void SpawnBigText(string text, Action onFinish, float time) { throw new NotImplementedException(); }
    public static void SpawnColoredText(Vector3 position, int scores, int colorIndex) { throw new NotImplementedException(); }
    public static Vector3 FromUIPositionToWorld(Vector3 uiPosition) { throw new NotImplementedException(); }
}
