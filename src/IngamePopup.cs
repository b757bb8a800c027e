using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A popup over the game: its text and buttons; a button closes it and runs its action.</summary>
public class IngamePopup : MonoBehaviour
{
    private static readonly List<IngamePopup> shown = new List<IngamePopup>();

    public WindowBackgroundCloser windowBackgroundCloser;
    public UILabel text;

    public static bool PopupsShown()
    {
        shown.RemoveAll(popup => !popup);
        return shown.Count > 0;
    }

    public void Close()
    {
        shown.Remove(this);
        Destroy(gameObject);
    }

    protected static IngamePopup Show(string name, string message, params KeyValuePair<string, Action>[] buttons)
    {
        GameObject go = new GameObject(name);
        if (GameGuiJelly.instance != null)
            go.transform.parent = GameGuiJelly.instance.transform;
        IngamePopup popup = go.AddComponent<IngamePopup>();
        popup.text = go.AddComponent<UILabel>();
        popup.text.text = message;
        foreach (KeyValuePair<string, Action> button in buttons)
        {
            GameObject buttonObject = new GameObject(button.Key);
            buttonObject.transform.parent = go.transform;
            buttonObject.AddComponent<UILabel>().text = button.Key;
            Action action = button.Value;
            UIEventListener.Get(buttonObject).onClick = clicked =>
            {
                popup.Close();
                if (action != null)
                    action();
            };
        }
        shown.Add(popup);
        return popup;
    }

    protected static KeyValuePair<string, Action> Button(string captionKey, Action action)
    {
        return new KeyValuePair<string, Action>(Localization.Get(captionKey), action);
    }
}
