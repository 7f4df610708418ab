// Stand-in for Unity's frame clock, input, application and storage services (UnityEngine.Time,
// Input, KeyCode, Application, RuntimePlatform, PlayerPrefs, Debug). The host (Host.cs) sets what
// a device would: keys, axes, tilt, platform; level loads are carried out at the end of a frame.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal const float frameSeconds = 0.02f;
        internal static double elapsed;

        public static float timeScale = 1;

        public static float deltaTime => frameSeconds * timeScale;

        public static float time => (float)elapsed;
    }

    public enum KeyCode
    {
        R,
        U,
        Space,
        LeftShift,
        RightShift
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>The device's tilt, set by the host.</summary>
        public static Vector3 acceleration { get; internal set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);

        /// <summary>True only in the frame in which the key went down.</summary>
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;

        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
    }

    public enum RuntimePlatform
    {
        WindowsEditor,
        Android
    }

    public static class Application
    {
        internal static string pendingLevel;
        // A blank 1x1 PNG: there is no renderer to take a real picture.
        const string BlankPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=";

        public static RuntimePlatform platform { get; internal set; }

        /// <summary>The last level loaded, for the host.</summary>
        public static string loadedLevelName { get; internal set; } = "";

        public static bool isLoadingLevel => pendingLevel != null;

        /// <summary>Set once the game asks to quit, for the host.</summary>
        public static bool quitRequested { get; internal set; }

        public static void LoadLevel(string name) => pendingLevel = name;

        public static void LoadLevelAsync(string name) => pendingLevel = name;

        public static void Quit() => quitRequested = true;

        public static void CaptureScreenshot(string filename, int superSize) =>
            File.WriteAllBytes(filename, Convert.FromBase64String(BlankPng));
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static void SetInt(string key, int value) => values[key] = value;

        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static void SetString(string key, string value) => values[key] = value;
    }

    public static class Debug
    {
        /// <summary>Writes to the error stream, the console's log, apart from a program's output.</summary>
        public static void Log(object message) => Console.Error.WriteLine(message);

        /// <summary>Draws nothing: there is no renderer.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0)
        {
        }
    }
}
