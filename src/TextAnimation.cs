using System;
using UnityEngine;

/// <summary>A big text over the board that closes itself after its time, or when its background is clicked.</summary>
public class TextAnimation : MonoBehaviour
{
    public Timer timer;
    public Action onFinish;

    private void Update()
    {
        if (timer != null && timer.IsEnded())
            Close();
    }

    public void Close()
    {
        timer = null;
        Destroy(gameObject);
        if (onFinish != null)
            onFinish();
        onFinish = null;
    }
}
