// Stand-in for the Unity engine's runtime services: time, keys, saved settings, the log, the
// phone's vibration, its screen and the camera.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static float frameDeltaTime;
        public static float timeScale = 1;
        /// <summary>Scaled seconds since the start.</summary>
        public static float time { get; internal set; }
        public static float fixedDeltaTime => 0.02f;
        /// <summary>The scaled length of this frame, or of the fixed step inside FixedUpdate.</summary>
        public static float deltaTime => Engine.inFixedUpdate ? fixedDeltaTime : frameDeltaTime;
    }

    public enum KeyCode
    {
        E,
        R
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        /// <summary>Pressed by the host: down for the whole of the next frame.</summary>
        public static void Press(KeyCode key) => keys.Add(key);

        internal static void Clear() => keys.Clear();

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    }

    /// <summary>Saved ints, kept in a file in the working folder so they survive a restart.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        static void Save() => File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value));

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }

    public static class Debug
    {
        /// <summary>A development build: true in the Debug configuration, as in the editor; false in Release.</summary>
#if DEBUG
        public static bool isDebugBuild = true;
#else
        public static bool isDebugBuild = false;
#endif
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>Draws nothing: there is no scene view.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("Handheld.Vibrate");
    }

    /// <summary>A 1080x1920 portrait phone.</summary>
    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main => Engine.ActiveObjects().Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - Screen.width / 2f) * unitsPerPixel, centre.y + (position.y - Screen.height / 2f) * unitsPerPixel, centre.z + position.z);
        }
    }
}
