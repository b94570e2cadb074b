// Stand-in for Unity's core types that the scripts use: vectors, Time, Mathf, Random, Debug,
// Application, Handheld, 2D physics bodies and colliders, sprites, Animator, the inspector
// attributes, PlayerPrefs (kept in a file outside the repo), JsonUtility (handed on to
// System.Text.Json) and Resources (placeholder assets beside the build).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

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
        public static Vector3 zero => new Vector3(0, 0, 0);
    }

    public static class Time
    {
        public static float timeScale = 1, time;
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        /// <summary>
        /// Math.Clamp throws ArgumentException when min exceeds max, whereas Unity's Mathf.Clamp
        /// still returns a value.
        /// </summary>
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Random
    {
        internal static System.Random generator = new System.Random();
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static int targetFrameRate;
        /// <summary>
        /// This stub prints the URL instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
    }

    public static class Handheld
    {
        /// <summary>
        /// This stub prints instead of vibrating the device as Unity does.
        /// </summary>
        public static void Vibrate() => Console.WriteLine("Vibrate");
    }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// Engine.Frame moves the body by velocity alone. This stub has no gravity, drag or
        /// collision response, which a dynamic Unity body has.
        /// </summary>
        public Vector2 velocity;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

    /// <summary>Each value is saved at once, with its type, in one JSON file.</summary>
    public static class PlayerPrefs
    {
        public static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs.json");

        static Dictionary<string, string> Load() => File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();

        static void Set(string key, string value)
        {
            Dictionary<string, string> values = Load();
            values[key] = value;
            File.WriteAllText(file, JsonSerializer.Serialize(values));
        }

        static string Get(string key, string type) => Load().TryGetValue(key, out string value) && value.StartsWith(type) ? value.Substring(type.Length) : null;

        public static int GetInt(string key, int defaultValue = 0) => Get(key, "i:") is string v ? int.Parse(v) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, "f:") is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, "s:") ?? defaultValue;
        public static void SetInt(string key, int value) => Set(key, "i:" + value);
        public static void SetFloat(string key, float value) => Set(key, "f:" + value.ToString(CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, "s:" + value);
        public static bool HasKey(string key) => Load().ContainsKey(key);
        public static void DeleteAll() => File.Delete(file);
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Here public fields and public properties are written. Unity's JsonUtility writes public
        /// and SerializeField fields, private ones included, but not properties.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    /// <summary>
    /// An asset is Resources/PATH.asset beside the build, whose text names its type. Like Unity,
    /// the same path gives the same asset object.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".asset");
            if (!assets.ContainsKey(path) && File.Exists(file))
            {
                assets[path] = (Object)Activator.CreateInstance(typeof(Resources).Assembly.GetType(File.ReadAllText(file).Trim()));
                assets[path].name = Path.GetFileName(path);
            }
            return assets.GetValueOrDefault(path);
        }
    }
}
