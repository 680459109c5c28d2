// Stand-in for Unity's value types, static services (Time, Random, Debug, Application, PlayerPrefs,
// JsonUtility, Resources) and the animation, physics and audio components, which only keep their state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public Vector3 normalized { get { float m = magnitude; return m > 0 ? this * (1 / m) : this; } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1); } }
    }

    public static class Time
    {
        /// <summary>
        /// A plain field that nothing here advances, unlike Unity, where it is read-only and set
        /// each frame.
        /// </summary>
        public static float deltaTime;
        public static float timeScale = 1f;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Mathf
    {
        public static float Round(float f) { return (float)Math.Round(f); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
    }

    public static class Debug
    {
        public static bool isDebugBuild = true;
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine(message); }
    }

    public enum SystemLanguage { Arabic, Chinese, English, French, Japanese, Unknown }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string version = "1.0.0";
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        // The language of LANG (fr_FR.UTF-8 is French), as a phone's system language.
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = (Environment.GetEnvironmentVariable("LANG") ?? "").ToLowerInvariant();
                string[] codes = { "ar", "zh", "en", "fr", "ja" };
                int i = Array.FindIndex(codes, lang.StartsWith);
                return i < 0 ? SystemLanguage.Unknown : (SystemLanguage)i;
            }
        }

        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
    }

    // Kept in the JSON file at path, which the host names before the scene loads.
    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, object> values = new Dictionary<string, object>();

        public static string path
        {
            get { return file; }
            set
            {
                file = value;
                values = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file)) : new Dictionary<string, object>();
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && (v is long || v is int) ? Convert.ToInt32(v) : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return values.TryGetValue(key, out object v) && (v is double || v is float) ? Convert.ToSingle(v) : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        /// <summary>
        /// Only this call writes the file, unlike Unity, which also saves on quit; with no path set
        /// it does nothing.
        /// </summary>
        public static void Save() { if (file != null) File.WriteAllText(file, JsonConvert.SerializeObject(values)); }
    }

    // Public fields only, enums as numbers; an empty text gives null, a text that is not JSON throws
    // ArgumentException.
    public static class JsonUtility
    {
        class PublicFields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return objectType.GetFields(BindingFlags.Public | BindingFlags.Instance).Cast<MemberInfo>().ToList();
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new PublicFields(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static T FromJson<T>(string json)
        {
            try { return string.IsNullOrEmpty(json) ? default(T) : JsonConvert.DeserializeObject<T>(json, settings); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
        }
        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint) { return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings); }
    }

    public class TextAsset : Object
    {
        public string text;
        public override string ToString() { return text; }
    }

    // Reads Resources/<path>.json beside the program.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            // Any type but TextAsset gives null in this stub, unlike Unity, which loads other
            // asset types too.
            if (typeof(T) != typeof(TextAsset) || !File.Exists(file)) return null;
            return new TextAsset { name = path, text = File.ReadAllText(file) } as T;
        }
    }

    // Remembers the clip that it plays (null: its default clip) and each clip's speed; nothing moves.
    public class Animation : Behaviour
    {
        public string clip;
        public bool isPlaying;
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                // An unknown name gets a new state here, unlike Unity, which gives null.
                if (!states.TryGetValue(name, out AnimationState state)) states[name] = state = new AnimationState();
                return state;
            }
        }
        public bool Play() { return Play(null); }
        /// <summary>
        /// Always returns true, unlike Unity, which returns false for a clip the component lacks.
        /// </summary>
        public bool Play(string animation) { clip = animation; isPlaying = true; return true; }
        public void Stop() { isPlaying = false; }
    }

    public class AnimationState
    {
        public float speed = 1f;
    }

    // Keeps the force that it got.
    public class Rigidbody : Component
    {
        public Vector3 force;
        public void AddForce(Vector3 f) { force = force + f; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public AudioClip clip;
        public bool isPlaying;
        /// <summary>
        /// isPlaying stays true even with no clip, unlike Unity, where it turns false when the clip
        /// ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        /// <summary>
        /// Accepts any name and returns true, unlike Unity, which returns false for a parameter the
        /// mixer does not expose.
        /// </summary>
        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
    }
}
