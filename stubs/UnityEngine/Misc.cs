// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, Debug, Input, Screen, Application,
// audio, camera, Animator and the renderer components the game's scripts touch. Part of the
// stand-in engine, not Unity's own code; nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Typed key-value store; the host loads and saves it to a file, as Unity keeps it between launches.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>The file Save writes to; null keeps the values in memory only.</summary>
        public static string FilePath;

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();

        /// <summary>Every key with its value, for the host's listing.</summary>
        public static IEnumerable<KeyValuePair<string, object>> All() => values.OrderBy(p => p.Key, StringComparer.Ordinal).ToList();

        public static void Save()
        {
            if (FilePath == null) return;
            File.WriteAllLines(FilePath, values.Select(p => (p.Value is int ? "i" : "s") + "\t" + Escape(p.Key) + "\t"
                + Escape(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }

        /// <summary>Replaces the values with those saved in path, if the file exists.</summary>
        public static void Load(string path)
        {
            FilePath = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] p = line.Split('\t');
                if (p.Length != 3) continue;
                string key = Unescape(p[1]), v = Unescape(p[2]);
                values[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : (object)v;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        static string Unescape(string s) => s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
    }

    public enum KeyCode { L }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>The host's key press: GetKeyDown answers true for it during the next frame.</summary>
        public static void PressKey(KeyCode key) => down.Add(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        internal static void EndFrame() => down.Clear();
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen { public static int sleepTimeout = SleepTimeout.SystemSetting; }

    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static void OpenURL(string url) => Console.WriteLine("[open url] " + url);
    }

    public static class AudioListener { public static float volume = 1; }

    public class AudioClip : Object { }

    /// <summary>Keeps what it would play; no sound is made.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void PlayOneShot(AudioClip oneShot) { }
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public struct AnimatorStateInfo
    {
        readonly string tag;
        internal AnimatorStateInfo(string tag) { this.tag = tag; }
        public bool IsTag(string t) => tag == t;
    }

    /// <summary>Parameters only: the host plays the states, sets the current state's tag and sends the animation events.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>Tag of the current state on layer 0, set by the host.</summary>
        public string stateTag = "";

        /// <summary>Triggers set and not yet taken by the host, oldest first.</summary>
        public readonly List<string> triggers = new List<string>();

        public void SetInteger(string name, int value) => ints[name] = value;
        public int GetInteger(string name) => ints.TryGetValue(name, out int v) ? v : 0;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetTrigger(string name) => triggers.Add(name);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(stateTag);

        public override string ToString()
            => string.Join(" ", ints.Select(p => p.Key + "=" + p.Value).Concat(bools.Where(p => p.Value).Select(p => p.Key)));
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class Texture : Object { }
    public class Sprite : Object { }
    public class Material : Object { public Texture mainTexture; }
    public class Font : Object { public Material material = new Material(); }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial = new Material();
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { public float time = 5; }

    public enum TextAnchor { MiddleCenter }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text = "";
        public Font font;
        public TextAnchor anchor;
        public int fontSize;
        public Color color = Color.white;
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = Vector2.one;
        public Bounds bounds => new Bounds(transform.position, size);
    }

    public class CanvasGroup : Behaviour { public float alpha = 1; }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}
