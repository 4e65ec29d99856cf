// Stand-in for Unity (UnityEngine): vectors, rotations, colours, maths, random numbers, time, screen, input,
// prefs, resources, logging. Not the project's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates UnityEngine's value types and static helpers with plain .NET arithmetic, so that
    /// scripts can run without the engine. Time, screen size, touch input and stored prefs are
    /// either values set from inside this assembly or fixed numbers, not engine state.
    /// </summary>
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 back { get { return new Vector3(0, 0, -1); } }
        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
        public Vector3 normalized { get { float _m = magnitude; return _m > 1e-5f ? this / _m : zero; } }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 _v && this == _v; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
    }

    /// <summary>Euler angles turn Z, then X, then Y, in degrees, as Unity's do.</summary>
    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        static Quaternion Axis(float _x, float _y, float _z, float _deg)
        {
            double _r = _deg * Math.PI / 360;
            float _s = (float)Math.Sin(_r);
            return new Quaternion(_x * _s, _y * _s, _z * _s, (float)Math.Cos(_r));
        }
        public static Quaternion Euler(float x, float y, float z) { return Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z); }
        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }
        public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        public Vector3 eulerAngles
        {
            get
            {
                double _sx = Math.Max(-1, Math.Min(1, 2 * (w * x - y * z)));
                double _ex = Math.Asin(_sx);
                double _ey = Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
                double _ez = Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
                return new Vector3(Deg(_ex), Deg(_ey), Deg(_ez));
            }
        }
        static float Deg(double _rad) { float _d = (float)(_rad * 180 / Math.PI); return _d < 0 ? _d + 360 : _d; }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var _p = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(_p.x, _p.y, _p.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color Lerp(Color x, Color y, float t) { return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t); }
        public static bool operator ==(Color x, Color y) { return Math.Abs(x.r - y.r) + Math.Abs(x.g - y.g) + Math.Abs(x.b - y.b) + Math.Abs(x.a - y.a) < 1e-4f; }
        public static bool operator !=(Color x, Color y) { return !(x == y); }
        public override bool Equals(object o) { return o is Color _c && this == _c; }
        public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode(); }
    }

    public static class ColorUtility
    {
        /// <summary>"#RRGGBB" only.</summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = Color.white;
            // Anything but #RRGGBB gives false here, unlike Unity, which also reads #RGB, #RGBA,
            // #RRGGBBAA and colour names such as red.
            if (htmlString.Length != 7 || htmlString[0] != '#' ||
                !int.TryParse(htmlString.Substring(1), System.Globalization.NumberStyles.HexNumber, null, out int _rgb))
                return false;
            color = new Color((_rgb >> 16 & 255) / 255f, (_rgb >> 8 & 255) / 255f, (_rgb & 255) / 255f);
            return true;
        }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public static float Log(float f, float p) { return (float)Math.Log(f, p); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int Min(int a, int b) { return Math.Min(a, b); }
    }

    public static class Random
    {
        static System.Random sRandom = new System.Random();
        public static void InitState(int seed) { sRandom = new System.Random(seed); }
        /// <summary>The top is excluded.</summary>
        public static int Range(int minInclusive, int maxExclusive) { return maxExclusive <= minInclusive ? minInclusive : sRandom.Next(minInclusive, maxExclusive); }
        /// <summary>
        /// NextDouble is below 1, so maxInclusive itself is never returned here, unlike Unity,
        /// where it can be.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (float)sRandom.NextDouble() * (maxInclusive - minInclusive); }
    }

    public static class Time
    {
        /// <summary>
        /// Neither value advances by itself here, unlike Unity, which updates them each frame; they
        /// stay 0 until set from inside this assembly.
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1080 by 1920 here, unlike Unity, which reports the real screen or window size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    /// <summary>The host's part (or a test) sets the touch; a press counts as begun for the next frame.</summary>
    public static class Input
    {
        internal static bool sDown;
        public static int touchCount { get; set; }
        public static Vector3 mousePosition { get; set; }
        /// <summary>
        /// Only button 0 ever reads as down here, and only while sDown is set, unlike Unity, which
        /// also reports the other mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && sDown; }

        public static void Touch(Vector3 position)
        {
            sDown = touchCount == 0 || sDown;
            touchCount = 1;
            mousePosition = position;
        }
    }

    public static class Application
    {
        /// <summary>
        /// Fixed here, unlike Unity, which returns the version set for the build.
        /// </summary>
        public static string version { get { return "1.0.0"; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }

    /// <summary>Kept in memory.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> sPrefs = new Dictionary<string, object>();
        static T Get<T>(string _key, T _default) { return sPrefs.TryGetValue(_key, out var _v) && _v is T _t ? _t : _default; }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { sPrefs[key] = value; }
        public static void SetFloat(string key, float value) { sPrefs[key] = value; }
        public static void SetString(string key, string value) { sPrefs[key] = value; }
        public static void DeleteAll() { sPrefs.Clear(); }
    }

    public static class Resources
    {
        /// <summary>What the host's part registered under that path.</summary>
        public static T Load<T>(string path) where T : Object
        {
            UnityPlayer.sResources.TryGetValue(path, out var _asset);
            return _asset as T ?? (_asset as GameObject)?.GetComponent<T>();
        }
    }
}
