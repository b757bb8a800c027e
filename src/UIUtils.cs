using System;
using UnityEngine;

public static class UIUtils
{
    /// <summary>Runs action after the delay, from a game object with the given name.</summary>
    public static void SetTimeout(Action action, int milliseconds, string name)
    {
        Timeout timeout = new GameObject(name).AddComponent<Timeout>();
        timeout.action = action;
        timeout.timer = new Timer(milliseconds / 1000f);
    }

    private class Timeout : MonoBehaviour
    {
        public Action action;
        public Timer timer;

        private void Update()
        {
            if (!timer.IsEnded())
                return;
            Destroy(gameObject);
            action();
        }
    }
}
