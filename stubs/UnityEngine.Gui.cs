// Stand-in for Unity's immediate-mode GUI (UnityEngine.dll is not available here). Nothing is
// drawn: a control answers the host's click or typed text of this frame (see Host.ClickGui,
// Host.ClickCaption, Host.TypeGui), and labels and captions are recorded for the host to print.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIContent
    {
        public Texture image;
        public string text;
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text) { this.text = text; }
    }

    public sealed class GUILayoutOption { }

    public class GUI
    {
        internal static Vector2? pendingClick, activeClick;
        internal static string pendingCaption, activeCaption, pendingText, activeText;
        internal static List<string> drawn = new List<string>();
        static readonly Stack<Vector2> offsets = new Stack<Vector2>();

        public static Color backgroundColor { get; set; } = Color.white;

        internal static void ClearInput() { pendingClick = activeClick = null; pendingCaption = activeCaption = pendingText = activeText = null; }

        internal static void BeginFrame()
        {
            activeClick = pendingClick; activeCaption = pendingCaption; activeText = pendingText;
            pendingClick = null; pendingCaption = null; pendingText = null;
            drawn = new List<string>();
            offsets.Clear();
        }

        internal static void EndFrame() { activeClick = null; activeCaption = null; activeText = null; }

        static Vector2 Offset { get { return offsets.Count == 0 ? new Vector2(0, 0) : offsets.Peek(); } }

        static bool Hit(Rect r)
        {
            if (activeClick == null) return false;
            Vector2 o = Offset;
            if (!new Rect(r.x + o.x, r.y + o.y, r.width, r.height).Contains(activeClick.Value)) return false;
            activeClick = null;
            return true;
        }

        internal static bool HitCaption(string text)
        {
            drawn.Add(text);
            if (activeCaption == null || activeCaption != text) return false;
            activeCaption = null;
            return true;
        }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
        {
            Vector2 o = Offset;
            offsets.Push(new Vector2(o.x + position.x - scrollPosition.x, o.y + position.y - scrollPosition.y));
            return scrollPosition;
        }

        public static void EndScrollView() { if (offsets.Count > 0) offsets.Pop(); }

        public static void Label(Rect position, GUIContent content) { if (content.text != null) drawn.Add(content.text); }

        /// <summary>True when the host clicks inside the rectangle, or clicks the caption (when it has one).</summary>
        public static bool Button(Rect position, string text) { return text.Length > 0 && HitCaption(text) || Hit(position); }

        public static string TextField(Rect position, string text)
        {
            if (activeText == null || !Hit(position)) return text;
            string typed = activeText;
            activeText = null;
            return typed;
        }

        public static bool Toggle(Rect position, bool value, string text) { drawn.Add(text); return Hit(position) ? !value : value; }
    }

    public class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { GUI.drawn.Add(text); }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.HitCaption(text); }
        /// <summary>
        /// Opens no layout group here, unlike Unity, where BeginHorizontal starts a horizontal
        /// group that EndHorizontal closes.
        /// </summary>
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void FlexibleSpace() { }

        /// <summary>
        /// xCount is ignored here, unlike Unity, which lays the buttons out in that many columns;
        /// only a click on a caption changes the selection.
        /// </summary>
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
        {
            for (int i = 0; i < texts.Length; i++) if (GUI.HitCaption(texts[i])) selected = i;
            return selected;
        }
    }
}
