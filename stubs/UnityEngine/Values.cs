// Stand-in for the Unity engine (UnityEngine.dll), not a rebuild of it: its value types, Mathf, Random,
// Time, PlayerPrefs (in memory), Debug (printed), Application, Screen, Input and the inspector attributes.
using System;
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine {
    [Serializable]
    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => MathF.Sqrt(sqrMagnitude);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        internal static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0f, 1f);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    [Serializable]
    public struct Quaternion {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        N.Quaternion Q => new N.Quaternion(x, y, z, w);
        static Quaternion From(N.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        public static Quaternion operator *(Quaternion a, Quaternion b) => From(a.Q * b.Q);
        public static Vector3 operator *(Quaternion q, Vector3 v) { var r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), q.Q); return new Vector3(r.X, r.Y, r.Z); }
        public static Quaternion Inverse(Quaternion q) => From(N.Quaternion.Inverse(q.Q));
        public static Quaternion AngleAxis(float angle, Vector3 axis) => From(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(new N.Vector3(axis.x, axis.y, axis.z)), angle * Mathf.Deg2Rad));
        /// <summary>Unity's order: z, then x, then y.</summary>
        public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, new Vector3(0, 0, 1));
        public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
        public Vector3 eulerAngles {
            get {
                float ex = MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1f, 1f));
                float ey = MathF.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
                float ez = MathF.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
                return new Vector3(Deg(ex), Deg(ey), Deg(ez));
            }
        }
        static float Deg(float r) => ((r * Mathf.Rad2Deg) % 360f + 360f) % 360f;
    }

    [Serializable]
    public struct Color {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color clear => new Color(0, 0, 0, 0);
        public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }

    /// <summary>
    /// Color32 has no fields in this stub, unlike Unity's, which holds r, g, b and a as bytes.
    /// </summary>
    [Serializable]
    public struct Color32 { }

    [Serializable]
    public struct Rect {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf {
        public const float Deg2Rad = MathF.PI / 180f, Rad2Deg = 180f / MathF.PI;
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp(float v, float min, float max) => Math.Clamp(v, min, max);
        public static float DeltaAngle(float current, float target) { float d = ((target - current) % 360f + 540f) % 360f - 180f; return d; }
    }

    public static class Random {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        /// <summary>Both bounds are included.</summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
        /// <summary>
        /// Normalizes a point drawn from a cube, so directions lean toward the corners, unlike
        /// Unity's, which are spread evenly over the sphere; a draw near zero gives Vector3.up.
        /// </summary>
        public static Vector3 onUnitSphere {
            get { var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); return v.sqrMagnitude < 1e-6f ? Vector3.up : v * (1f / v.magnitude); }
        }
    }

    public static class Time {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class PlayerPrefs {
        static Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public enum SystemLanguage { English, Russian }
    public enum UserAuthorization { WebCam }

    public static class Application {
        /// <summary>From the machine's locale (LC_ALL, else LANG): ru_RU.UTF-8 gives Russian, any other English.</summary>
        public static SystemLanguage systemLanguage {
            get {
                var lang = Environment.GetEnvironmentVariable("LC_ALL");
                if (string.IsNullOrEmpty(lang)) lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                return lang.StartsWith("ru") ? SystemLanguage.Russian : SystemLanguage.English;
            }
        }
        /// <summary>
        /// No dialog is shown in this stub: the request only records Host.frame and returns at
        /// once, where Unity asks the user.
        /// </summary>
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) { Host.cameraAsked = Host.frame; return new AsyncOperation(); }
        public static bool HasUserAuthorization(UserAuthorization mode) => Host.cameraPermission && Host.cameraAsked < Host.frame;
    }

    public static class Screen {
        /// <summary>
        /// Fixed, writable fields here, unlike Unity's read-only properties that report the real
        /// screen.
        /// </summary>
        public static int width = 1080, height = 1920;
    }

    public struct Touch { }

    public static class Input {
        public static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition;
    }

    /// <summary>
    /// The header text is dropped in this stub; Unity's attribute keeps it in a header field.
    /// </summary>
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }
    public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}

namespace UnityEngine.UI {
    class Marker { }
}
