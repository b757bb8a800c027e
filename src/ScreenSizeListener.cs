using UnityEngine;

/// <summary>Fits itself to the screen on Awake, and again whenever the screen's size changes.</summary>
public abstract class ScreenSizeListener : MonoBehaviour
{
    private int width, height;

    protected void Awake()
    {
        width = Screen.width;
        height = Screen.height;
        OnResize();
    }

    private void Update()
    {
        if (width == Screen.width && height == Screen.height)
            return;
        width = Screen.width;
        height = Screen.height;
        OnResize();
    }

    protected abstract void OnResize();

    /// <summary>The screen's width to height ratio.</summary>
    public static float GetScreenKoef()
    {
        return (float) Screen.width / Screen.height;
    }
}
