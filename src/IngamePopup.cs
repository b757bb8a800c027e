/*
 * Builds popups at run time and keeps a static list of the open ones. Show adds each popup to the
 * list and Close takes it out, so PopupsShown counts only open popups and Close acts once per
 * popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A popup over the game: its text, its buttons and a background that closes it when clicked.
/// A button runs its action and closes the popup; closing runs the popup's onClose.
/// </summary>
public class IngamePopup : MonoBehaviour
{
    private const float HideTime = 0.3f;
    private static readonly List<IngamePopup> shown = new List<IngamePopup>();

    public WindowBackgroundCloser windowBackgroundCloser;
    public UILabel text;
    private Action onClose;

    public static bool PopupsShown()
    {
        // Unity's overloaded bool drops popups destroyed without Close before they are counted.
        shown.RemoveAll(popup => !popup);
        return shown.Count > 0;
    }

    public void Close()
    {
        // A second Close, from a button click after a background click for example, finds nothing
        // to remove and returns, so onClose never runs twice.
        if (!shown.Remove(this))
            return;
        if (windowBackgroundCloser != null)
            windowBackgroundCloser.EndAnimation(HideTime);
        // The destroy waits HideTime so the background's end animation can play, while onClose
        // runs at once.
        Destroy(gameObject, HideTime);
        if (onClose != null)
            onClose();
    }

    protected static IngamePopup Show(string name, string message, Action onClose, params KeyValuePair<string, Action>[] buttons)
    {
        GameObject go = new GameObject(name);
        // Without the game GUI the popup stays at the scene root.
        if (GameGuiJelly.instance != null)
            go.transform.parent = GameGuiJelly.instance.transform;
        IngamePopup popup = go.AddComponent<IngamePopup>();
        popup.onClose = onClose;
        popup.text = go.AddComponent<UILabel>();
        popup.text.text = message;
        AddBackground(go);
        foreach (KeyValuePair<string, Action> button in buttons)
        {
            GameObject buttonObject = new GameObject(button.Key);
            buttonObject.transform.parent = go.transform;
            buttonObject.AddComponent<UILabel>().text = button.Key;
            Action action = button.Value;
            // The action runs before Close, so a button's action always comes before the popup's
            // onClose.
            UIEventListener.Get(buttonObject).onClick = clicked =>
            {
                if (action != null)
                    action();
                popup.Close();
            };
        }
        shown.Add(popup);
        return popup;
    }

    /// <summary>Puts a background under owner that closes it when clicked.</summary>
    internal static void AddBackground(GameObject owner)
    {
        GameObject background = new GameObject("Background");
        background.transform.parent = owner.transform;
        background.AddComponent<WindowBackgroundCloser>().closeOnClick = true;
    }

    protected static KeyValuePair<string, Action> Button(string captionKey, Action action)
    {
        // The caption is localized once, when the button is built.
        return new KeyValuePair<string, Action>(Localization.Get(captionKey), action);
    }
}
