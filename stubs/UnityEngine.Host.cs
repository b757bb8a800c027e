// Stand-in for the Unity engine's player loop, time, input, screen, camera, logging and device
// info (UnityEngine.dll is not available here). Host is not Unity API: it is the few calls the
// start program and the tests use to drive frames and feed the player's input.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour, string, float)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(Object, float)> pendingDestroys = new List<(Object, float)>();

        /// <summary>Forgets every object, coroutine and input of an earlier run.</summary>
        public static void Reset()
        {
            foreach (var mb in behaviours.ToArray()) if (mb.owner != null) Object.DestroyImmediate(mb.owner);
            behaviours.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroys.Clear();
            Time.Reset(); Input.ClearAll(); GUI.ClearInput(); Camera.main = null;
        }

        internal static void AwakeIfNeeded(Component c)
        {
            if (c is MonoBehaviour mb && !mb.awoken)
            {
                mb.awoken = true;
                Messages.Send(mb, "Awake");
                if (mb.IsRunning) Messages.Send(mb, "OnEnable");
            }
        }

        /// <summary>
        /// A prefab asset: a game object outside the scene, never awake, whose Instantiate clones
        /// come out active. Build it, then Instantiate it.
        /// </summary>
        public static GameObject NewPrefab(string name) { return new GameObject(name) { isPrefabAsset = true }; }

        /// <summary>Runs one frame of dt unscaled seconds.</summary>
        public static void Step(float dt = 1f / 30)
        {
            Time.Advance(dt);
            foreach (var mb in behaviours.ToArray())
                if (mb.IsRunning && mb.awoken && !mb.started) { mb.started = true; Messages.Send(mb, "Start"); }
            // Unlike Unity, no FixedUpdate or LateUpdate message is sent in a frame.
            foreach (var mb in behaviours.ToArray()) if (mb.IsRunning && mb.started) Messages.Send(mb, "Update");
            foreach (var co in coroutines.ToArray())
                if (!co.done && co.owner && co.owner.gameObject.activeInHierarchy && co.Ready) co.Step();
            coroutines.RemoveAll(c => c.done || !c.owner);
            foreach (var inv in invokes.Where(i => i.Item3 <= Time.time).ToArray())
            {
                invokes.Remove(inv);
                if (inv.Item1) Messages.Send(inv.Item1, inv.Item2);
            }
            GUI.BeginFrame();
            // OnGUI runs once a frame here; Unity calls it once per GUI event, so several times a
            // frame.
            foreach (var mb in behaviours.ToArray()) if (mb.IsRunning && mb.started) Messages.Send(mb, "OnGUI");
            GUI.EndFrame();
            foreach (var d in pendingDestroys.Where(d => d.Item2 <= Time.time).ToArray())
            {
                pendingDestroys.Remove(d);
                Object.DestroyImmediate(d.Item1);
            }
            Input.EndFrame();
        }

        /// <summary>Runs frames for the given unscaled seconds.</summary>
        public static void Run(float seconds, float dt = 1f / 30)
        {
            for (float t = 0; t < seconds; t += dt) Step(dt);
        }

        public static void MouseDown(Vector3 screenPosition) { Input.mousePosition = screenPosition; Input.SetButton(true); }
        public static void MouseMove(Vector3 screenPosition) { Input.mousePosition = screenPosition; }
        public static void MouseUp() { Input.SetButton(false); }
        public static void KeyDown(KeyCode key) { Input.SetKey(key, true); }
        public static void KeyUp(KeyCode key) { Input.SetKey(key, false); }
        public static void SetScreenSize(int width, int height) { Screen.width = width; Screen.height = height; }

        /// <summary>Clicks a GameObject as NGUI would: its UIEventListener and its OnClick messages.</summary>
        public static void Click(GameObject go)
        {
            go.SendMessage("OnClick");
            var listener = go.GetComponent<UIEventListener>();
            if (listener != null && listener.onClick != null) listener.onClick(go);
        }

        /// <summary>Clicks the immediate-mode GUI at a point, in GUI coordinates, during the next frame.</summary>
        public static void ClickGui(float x, float y) { GUI.pendingClick = new Vector2(x, y); }

        /// <summary>Clicks the immediate-mode GUI control that shows this caption during the next frame.</summary>
        public static void ClickCaption(string caption) { GUI.pendingCaption = caption; }

        /// <summary>Types text into the GUI text field at a point during the next frame.</summary>
        public static void TypeGui(float x, float y, string text) { GUI.pendingClick = new Vector2(x, y); GUI.pendingText = text; }

        /// <summary>The labels and captions the immediate-mode GUI drew in the last frame.</summary>
        public static IReadOnlyList<string> GuiLabels { get { return GUI.drawn; } }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        /// <summary>
        /// Advances by each Step's dt, not by wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float time { get; private set; }

        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
            frameCount++;
        }

        internal static void Reset() { deltaTime = 0; time = 0; frameCount = 0; timeScale = 1f; }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only a few keys, numbered in order from zero, so their int values differ from Unity's
        /// KeyCode values.
        /// </summary>
        None, F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, KeypadMinus, KeypadPlus,
        LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt, Escape, Return, Space
    }

    public static class Input
    {
        static bool button, buttonDown, buttonUp;
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButton(int b) { return b == 0 && button; }
        public static bool GetMouseButtonDown(int b) { return b == 0 && buttonDown; }
        public static bool GetMouseButtonUp(int b) { return b == 0 && buttonUp; }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        internal static void SetButton(bool pressed)
        {
            if (pressed && !button) buttonDown = true;
            if (!pressed && button) buttonUp = true;
            button = pressed;
        }

        internal static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            if (!pressed && held.Remove(key)) up.Add(key);
        }

        internal static void EndFrame() { buttonDown = buttonUp = false; down.Clear(); up.Clear(); }
        internal static void ClearAll() { EndFrame(); button = false; held.Clear(); mousePosition = Vector3.zero; }
    }

    public sealed class Screen
    {
        public static int width { get; internal set; } = 800;
        public static int height { get; internal set; } = 1280;
    }

    public sealed class Camera : Behaviour
    {
        static Camera mainCamera;
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main
        {
            get { return mainCamera ? mainCamera : null; }
            set { mainCamera = value; }
        }

        /// <summary>
        /// The first Camera created becomes main, unlike Unity, whose Camera.main is the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public Camera() { if (!mainCamera) mainCamera = this; }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pixelsPerUnit = Screen.height / (2f * orthographicSize);
            Vector3 p = transform.position;
            return new Vector3((position.x - p.x) * pixelsPerUnit + Screen.width / 2f,
                (position.y - p.y) * pixelsPerUnit + Screen.height / 2f, position.z - p.z);
        }

        /// <summary>Orthographic: the screen's height spans twice orthographicSize world units.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2f * orthographicSize / Screen.height;
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                p.y + (position.y - Screen.height / 2f) * unitsPerPixel, p.z + position.z);
        }
    }

    public class Collider : Component { }
    public class BoxCollider : Collider { }

    public class ParticleSystem : Component
    {
        public Color startColor { get; set; } = Color.white;
    }

    public class Texture : Object { }
    public sealed class Texture2D : Texture { }

    /// <summary>There is no audio device here: a clip only has a name.</summary>
    public sealed class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class Debug
    {
        /// <summary>
        /// Unlike Unity, Log and LogWarning do not raise Application.logMessageReceived; only
        /// LogError does.
        /// </summary>
        public static void Log(object message) { Console.WriteLine(message); }
        public static void Log(object message, Object context) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
            Application.OnLog(message + "", new System.Diagnostics.StackTrace(1).ToString(), LogType.Error);
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public sealed class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>
        /// Always true here; in Unity it is false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }

        internal static void OnLog(string condition, string stackTrace, LogType type) { logMessageReceived?.Invoke(condition, stackTrace, type); }
    }

    public sealed class SystemInfo
    {
        /// <summary>
        /// Gives a core count, and graphicsDeviceName a fixed string; Unity reports the actual
        /// processor and graphics device names.
        /// </summary>
        public static string processorType { get { return Environment.ProcessorCount + " cores"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string graphicsDeviceName { get { return "none"; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public class SceneManager
    {
        /// <summary>
        /// Always a scene named Game, unlike Unity, which gives the scene actually loaded.
        /// </summary>
        public static Scene GetActiveScene() { return new Scene { name = "Game" }; }
    }
}
