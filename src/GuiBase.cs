/*
 * Maps between screen space and a virtual UI space that is always 1280 units tall and as wide as
 * the screen's aspect allows, and spawns labels that remove themselves.
 */
using System;
using UnityEngine;

/// <summary>
/// The UI root: a fixed UI height, centred on the screen, and short-lived texts shown over the
/// board.
/// </summary>
public class GuiBase
{
    private const float UIRootHeight = 1280f;

    public static float GetUIRootWidth()
    {
        // Multiplying before dividing keeps this a float, since Screen.width / Screen.height alone
        // would be integer division; on 1920x1080 the width is 1280*1920/1080 ≈ 2275.6.
        return UIRootHeight * Screen.width / Screen.height;
    }

    public static float GetUIRootHeight()
    {
        return UIRootHeight;
    }

    public static void SpawnBigText(string text, Action onFinish, float time)
    {
        GameObject go = new GameObject("BigText");
        go.AddComponent<UILabel>().text = text;
        TextAnimation animation = go.AddComponent<TextAnimation>();
        animation.timer = new Timer(time);
        animation.onFinish = onFinish;
        IngamePopup.AddBackground(go);
    }

    public static void SpawnColoredText(Vector3 position, int scores, int colorIndex)
    {
        GameObject text = new GameObject("ColoredText" + colorIndex);
        text.AddComponent<UILabel>().text = scores.ToString();
        text.transform.position = position;
        // Removed after one second whatever its text.
        UnityEngine.Object.Destroy(text, 1f);
    }

    public static Vector3 FromUIPositionToWorld(Vector3 uiPosition)
    {
        // The UI origin is the screen centre; on a 1080-pixel screen one UI unit is 1080/1280 =
        // 0.84375 pixels, so UI x 100 lands at pixel 960 + 84.375.
        float pixelsPerUnit = Screen.height / UIRootHeight;
        Vector3 screen = new Vector3(uiPosition.x * pixelsPerUnit + Screen.width / 2f, uiPosition.y * pixelsPerUnit + Screen.height / 2f, 0);
        return Camera.main.ScreenToWorldPoint(screen);
    }
}
