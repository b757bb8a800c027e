// Stand-in for the NGUI user-interface library (not available here): widgets that hold their
// colour, size, sprite name and text; tweens that interpolate over their duration and fire
// onFinished; click listeners; and Localization, which reads the game's Localization.csv.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    [SerializeField] Color widgetColor = Color.white;
    [SerializeField] int widgetWidth = 100, widgetHeight = 100;
    public bool autoResizeBoxCollider;

    public Color color { get { return widgetColor; } set { widgetColor = value; } }
    public float alpha { get { return widgetColor.a; } set { widgetColor.a = value; } }
    public int width { get { return widgetWidth; } set { widgetWidth = value; } }
    public int height { get { return widgetHeight; } set { widgetHeight = value; } }
    /// <summary>
    /// Does nothing here, whereas NGUI's version snaps the widget to whole pixels.
    /// </summary>
    public virtual void MakePixelPerfect() { }
}

public abstract class UIBasicSprite : UIWidget { }

public class UISprite : UIBasicSprite
{
    [SerializeField] string sprite;
    public string spriteName { get { return sprite; } set { sprite = value; } }
}

public class UILabel : UIWidget
{
    [SerializeField] string labelText = string.Empty;
    public string text { get { return labelText; } set { labelText = value; } }
}

public class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer
{
    public GameObject tweenTarget;
    public Color hover, pressed;
    [SerializeField] Color normalColor = Color.white, disabled = Color.white;
    public Color defaultColor { get { return normalColor; } set { normalColor = value; } }
    public virtual Color disabledColor { get { return disabled; } set { disabled = value; } }
}

public class UIButton : UIButtonColor { }

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        go.name = prefab.name;
        Vector3 local = go.transform.localPosition;
        go.transform.parent = parent.transform;
        // Keeps the prefab's local position under the new parent, whereas NGUI sets the copy's
        // local position to zero.
        go.transform.localPosition = local;
        return go;
    }

    public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
    public static void SetActiveSelf(GameObject go, bool state) { go.SetActive(state); }
    public static void DestroyImmediate(UnityEngine.Object obj) { UnityEngine.Object.DestroyImmediate(obj); }
    /// <summary>
    /// Empty here, whereas NGUI resizes the object's BoxCollider to fit its widget.
    /// </summary>
    public static void UpdateWidgetCollider(GameObject go) { }
}

public static class NGUIText
{
    /// <summary>Reads "RRGGBB" at offset as a colour.</summary>
    public static Color ParseColor(string text, int offset = 0)
    {
        int v = Convert.ToInt32(text.Substring(offset, 6), 16);
        return new Color((v >> 16 & 255) / 255f, (v >> 8 & 255) / 255f, (v & 255) / 255f);
    }
}

public class EventDelegate
{
    public delegate void Callback();
    public Callback callback;
    public bool oneShot;

    public static EventDelegate Set(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        list.Clear();
        var d = new EventDelegate { callback = callback, oneShot = oneShot };
        list.Add(d);
        return d;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (var d in list.ToArray())
        {
            if (d.oneShot) list.Remove(d);
            d.callback?.Invoke();
        }
    }
}

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }

    /// <summary>
    /// method is never read: every tween here runs linearly, while NGUI eases by it.
    /// </summary>
    public Method method = Method.Linear;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float factor;

    public void ResetToBeginning() { factor = 0f; Sample(0f); }
    public void PlayForward() { enabled = true; }

    void Update()
    {
        // Advances by Time.deltaTime, so Time.timeScale slows these tweens; NGUI's tweens by
        // default ignore the time scale.
        factor = duration <= 0f ? 1f : Mathf.Min(1f, factor + Time.deltaTime / duration);
        Sample(factor);
        if (factor < 1f) return;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    protected abstract void Sample(float t);

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
        tween.duration = duration;
        tween.factor = 0f;
        tween.enabled = true;
        return tween;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    protected override void Sample(float t)
    {
        var widget = GetComponent<UIWidget>();
        if (widget != null) widget.alpha = Mathf.Lerp(from, to, t);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        var tween = Begin<TweenAlpha>(go, duration);
        var widget = go.GetComponent<UIWidget>();
        tween.from = widget != null ? widget.alpha : 1f;
        tween.to = alpha;
        return tween;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void Sample(float t) { transform.localPosition = Vector3.Lerp(from, to, t); }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        var tween = Begin<TweenPosition>(go, duration);
        tween.from = go.transform.localPosition;
        tween.to = pos;
        return tween;
    }
}

public class TweenRotation : UITweener
{
    protected override void Sample(float t) { }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    /// <summary>
    /// Nothing in this stub ever calls onClick, while NGUI raises it when the object is clicked.
    /// </summary>
    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go) { return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>(); }
}

public static class Localization
{
    static Dictionary<string, string> strings;

    /// <summary>
    /// Only stored: Get takes everything after a line's first comma as the value, whereas NGUI
    /// picks the column named by language.
    /// </summary>
    public static string language { get; set; } = "English";

    /// <summary>The value of key in Localization.csv ("KEY,English" lines), or the key itself.</summary>
    public static string Get(string key)
    {
        if (strings == null) strings = Load(Path.Combine(AppContext.BaseDirectory, "Localization.csv"));
        return strings.TryGetValue(key, out var value) ? value : key;
    }

    static Dictionary<string, string> Load(string path)
    {
        var result = new Dictionary<string, string>();
        if (!File.Exists(path)) return result;
        foreach (var line in File.ReadAllLines(path, Encoding.UTF8).Skip(1))
        {
            int comma = line.IndexOf(',');
            if (comma < 0) continue;
            string value = line.Substring(comma + 1);
            if (value.Length >= 2 && value[0] == '"') value = value.Substring(1, value.Length - 2).Replace("\"\"", "\"");
            result[line.Substring(0, comma)] = value.Replace("\\n", "\n");
        }
        return result;
    }
}
