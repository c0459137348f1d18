// A plain stand-in for the engine, written for these scripts: values, maths, time, input and saved preferences.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    public struct Rect
    {
        public float y;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
    }

    public static class Mathf
    {
        public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
    }

    public static class Random
    {
        /// <summary>
        /// Starts from a fixed seed of 0, so every run draws the same numbers until InitState is
        /// called. Unity seeds its generator differently on each start.
        /// </summary>
        static System.Random random = new System.Random(0);
        public static void InitState(int seed) { random = new System.Random(seed); }
        public static float value { get { return (float)random.NextDouble(); } }
        // Float ranges include the max, int ranges exclude it.
        public static float Range(float min, float max) { return min + (max - min) * (float)(random.Next(0, 1000001) / 1000000.0); }
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get { return (float)Engine.time; } }
        public static float timeScale = 1;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Application
    {
        // Kept so the host can see that the game asked to quit.
        public static bool quitRequested;
        /// <summary>
        /// Only records the request. Unity's Quit closes the player, though the editor ignores it.
        /// </summary>
        public static void Quit() { quitRequested = true; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static float GetFloat(string key, float defaultValue) { return prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        /// <summary>
        /// Does nothing here, so prefs live only in memory for the process. Unity writes them to
        /// disk.
        /// </summary>
        public static void Save() { }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public enum KeyCode { Backspace, F }

    /// <summary>Buttons, keys and axes as the host sets them; Down and Up hold for the one frame the state changed.</summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), last = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>
        /// A name that was never set gives false in this stub. Unity throws for a button not
        /// defined in its Input Manager.
        /// </summary>
        public static bool GetButton(string name) { return last.Contains(name); }
        public static bool GetButtonDown(string name) { return down.Contains(name); }
        public static bool GetButtonUp(string name) { return up.Contains(name); }
        public static bool GetKey(KeyCode key) { return GetButton("key " + key); }
        public static bool GetKeyDown(KeyCode key) { return GetButtonDown("key " + key); }
        public static bool GetKeyUp(KeyCode key) { return GetButtonUp("key " + key); }
        public static float GetAxis(string name) { return axes.TryGetValue(name, out var v) ? v : 0; }

        // The host's side, read from the next frame on.
        public static void SetButton(string name, bool pressed) { if (pressed) held.Add(name); else held.Remove(name); }
        public static void SetKey(KeyCode key, bool pressed) { SetButton("key " + key, pressed); }
        public static void SetAxis(string name, float value) { axes[name] = value; }

        internal static void NextFrame()
        {
            down.Clear(); up.Clear();
            foreach (var n in held) if (!last.Contains(n)) down.Add(n);
            foreach (var n in last) if (!held.Contains(n)) up.Add(n);
            last.Clear(); last.UnionWith(held);
        }

        internal static void Reset()
        {
            held.Clear(); last.Clear(); down.Clear(); up.Clear(); axes.Clear();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
