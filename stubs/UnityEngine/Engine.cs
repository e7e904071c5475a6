// Stand-in for the Unity engine (not the engine itself): Time, Random, Debug, PlayerPrefs, Resources and small components.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = PlayerLoop.deltaTime;
    }

    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) => rng = new System.Random(seed);

        // max is excluded.
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message == null ? "Null" : message.ToString());
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    // Kept in memory; Save writes "key<TAB>i|f|s<TAB>value" lines to path.
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();   // int, float or string

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        /// <summary>
        /// This stub has no SetFloat, so a float only comes from Load; Unity's PlayerPrefs also has
        /// SetFloat.
        /// </summary>
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value ?? "";
        public static void DeleteKey(string key) => values.Remove(key);

        public static void Save()
        {
            var keys = new List<string>(values.Keys);
            keys.Sort(StringComparer.Ordinal);
            var sb = new StringBuilder();
            foreach (var key in keys)
            {
                object v = values[key];
                string kind = v is int ? "i" : v is float ? "f" : "s";
                string text = v is int i ? i.ToString(CultureInfo.InvariantCulture)
                    : v is float f ? f.ToString("R", CultureInfo.InvariantCulture)
                    : Escape((string)v);
                sb.Append(Escape(key)).Append('\t').Append(kind).Append('\t').Append(text).Append('\n');
            }
            File.WriteAllText(path, sb.ToString());
        }

        // Clears memory, then reads the file if it exists.
        public static void Load()
        {
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllText(path, Encoding.UTF8).Split('\n'))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[0]);
                switch (parts[1])
                {
                    case "i":
                        if (int.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) values[key] = i;
                        break;
                    case "f":
                        if (float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) values[key] = f;
                        break;
                    case "s":
                        values[key] = Unescape(parts[2]);
                        break;
                }
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");

        static string Unescape(string s)
        {
            if (s.IndexOf('\\') < 0) return s;
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }
    }

    public static class Resources
    {
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();   // one asset object per file

        public static T Load<T>(string path) where T : Object
        {
            if (path == null) return null;
            if (typeof(T) == typeof(GameObject))
                return prefabs.TryGetValue(path, out var prefab) ? (T)(Object)prefab : null;
            bool text = typeof(T) == typeof(TextAsset), sprite = typeof(T) == typeof(Sprite);
            // Only registered GameObjects, TextAsset files and Sprite images load here, and any
            // other type gives null. Unity loads any asset type found in a Resources folder.
            if (!text && !sprite) return null;
            string file = FindFile(path, sprite);
            if (file == null) return null;
            string key = typeof(T).Name + ":" + file;
            if (!loaded.TryGetValue(key, out var asset))
            {
                string name = Path.GetFileName(path);
                asset = text ? new TextAsset { name = name, text = File.ReadAllText(file, Encoding.UTF8) } : (Object)new Sprite { name = name };
                loaded[key] = asset;
            }
            return (T)asset;
        }

        // <root>/<path>.<extension>; images only take .png and .jpg.
        static string FindFile(string path, bool image)
        {
            string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
            string last = Path.GetFileName(path);
            if (last.Length == 0 || !Directory.Exists(dir)) return null;
            var files = Directory.GetFiles(dir);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (var f in files)
            {
                string ext = Path.GetExtension(f).ToLowerInvariant();
                if (Path.GetFileNameWithoutExtension(f) != last || ext.Length == 0 || ext == ".meta") continue;
                if (!image || ext == ".png" || ext == ".jpg") return f;
            }
            return null;
        }

        // Makes the object a prefab asset: it leaves the scene and never gets messages.
        public static void Register(string path, GameObject prefab)
        {
            if (path == null) throw new ArgumentNullException(nameof(path));
            if (prefab is null) throw new ArgumentNullException(nameof(prefab));
            prefabs[path] = prefab;
            if (!prefab.isPrefab) Scene.ChangeHierarchy(prefab, () => prefab.isPrefab = true);
        }

        internal static void Clear()
        {
            prefabs.Clear();
            loaded.Clear();
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object { }

    public class Camera : Behaviour
    {
        // The first Camera on a live object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var go in Scene.objects)
                    if (go.tag == "MainCamera" && go.Live)
                    {
                        // The Camera's own enabled flag is not checked here, whereas Unity's
                        // Camera.main only returns an enabled camera.
                        var cam = go.GetComponent<Camera>();
                        if (cam != null) return cam;
                    }
                return null;
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; set; }

        // No sound and no clip, so it never stops by itself.
        public void Play()
        {
            if (enabled && gameObject.activeInHierarchy) isPlaying = true;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; set; }

        public void Play()
        {
            // Child particle systems are not started here, whereas Unity's Play starts them too by
            // default.
            if (gameObject.activeInHierarchy) isPlaying = true;
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }

    public class TextMesh : Component
    {
        public string text;
    }
}
