// Stand-in of the Unity engine: time, input, screen, application, GUI and log. What the host sets
// (keys, touches, debug-bar clicks, the data folder) holds for one frame or until it changes it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        public static float time { get { return (float)now; } }
        public static float deltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float step) { deltaTime = step * timeScale; now += deltaTime; }
        internal static void Reset() { now = 0; deltaTime = 0; timeScale = 1f; }
    }

    public enum KeyCode { Escape, Space }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static int touchCount { get; private set; }

        /// <summary>The host presses a key for the next frame.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }
        /// <summary>The host touches the screen for the next frame.</summary>
        public static void Touch() { touchCount = 1; }
        internal static void Clear() { keysDown.Clear(); touchCount = 0; }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool anyKey { get { return keysDown.Count > 0; } }
        /// <summary>The host has no mouse: no button goes down and the axes stay at rest.</summary>
        public static bool GetMouseButtonDown(int button) { return false; }
        public static float GetAxis(string axisName) { return 0f; }
    }

    /// <summary>The screen is a pixel buffer, rows from the bottom; nothing else draws into it.</summary>
    public static class Screen
    {
        public const int width = 64, height = 48;
        internal static readonly Color[] pixels = new Color[width * height];
        internal static void Fill(Color color) { for (int i = 0; i < pixels.Length; i++) pixels[i] = color; }
    }

    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
            if (clearColor) Screen.Fill(backgroundColor);
        }
    }

    public static class Application
    {
        /// <summary>Set by the host: the folder that stands for the device's app storage.</summary>
        public static string persistentDataPath { get; set; } = System.IO.Path.GetTempPath();
        public static string loadedLevelName { get; private set; }
        public static bool quitRequested { get; private set; }

        public static void Quit() { quitRequested = true; }
        /// <summary>Logs the URL: there is no browser or mail app here to open it.</summary>
        public static void OpenURL(string url) { Debug.Log("Opening URL " + url); }
        /// <summary>Records the level asked for; no scene is loaded here.</summary>
        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
            Debug.Log("Loading level " + name);
        }
        internal static void Reset() { loadedLevelName = null; quitRequested = false; }
    }

    public static class Resources
    {
        /// <summary>Nothing is held outside the scene, so there is nothing to unload.</summary>
        public static void UnloadUnusedAssets() { }
    }

    /// <summary>The debug GUI: a button is true in the frame the host clicked its label.</summary>
    public static class GUILayout
    {
        internal static readonly HashSet<string> clicked = new HashSet<string>();
        public static void Click(string label) { clicked.Add(label); }

        public static bool Button(string text) { return clicked.Contains(text); }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static void BeginVertical() { }
        public static void EndVertical() { }
    }

    /// <summary>Writes each line to standard output and keeps it for the host to read.</summary>
    public static class Debug
    {
        public static readonly List<string> lines = new List<string>();

        static void Write(string line)
        {
            lines.Add(line);
            Console.WriteLine(line);
        }

        public static void Log(object message) { Write(Convert.ToString(message)); }
        public static void LogWarning(object message) { Write("Warning: " + message); }
        public static void LogWarning(object message, Object context) { Write("Warning: " + message + " (" + context + ")"); }
        public static void LogError(object message) { Write("Error: " + message); }
    }
}
