using System;
using UnityEngine;

/// <summary>Calls OnResize when the screen size changes.</summary>
public abstract class ScreenSizeListener : MonoBehaviour
{
    protected void Awake() { throw new NotImplementedException(); }
    protected abstract void OnResize();
    public static float GetScreenKoef() { throw new NotImplementedException(); }
}
