// Stand-in for Unity (not the engine): PlayerPrefs written through to a file, and Resources read
// from the Resources folder beside the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        /// <summary>Lines of key, i or f, and value, split by tabs.</summary>
        internal static void Open(string path)
        {
            file = path;
            values.Clear();
            if (path != null && File.Exists(path))
                foreach (string[] p in File.ReadAllLines(path).Select(l => l.Split('\t')))
                    values[p[0]] = p[1] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)int.Parse(p[2]);
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);

        static void Set(string key, object value)
        {
            values[key] = value;
            if (file != null)
                File.WriteAllLines(file, values.Select(kv => kv.Key + (kv.Value is float f ? "\tf\t" + f.ToString("R", CultureInfo.InvariantCulture) : "\ti\t" + kv.Value)));
        }
    }

    public static class Resources
    {
        /// <summary>The file whose path under Resources/, without extension, is the one asked for:
        /// text becomes a TextAsset, a .png a Sprite, a .wav an AudioClip; null where there is none.</summary>
        public static Object Load(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            string file = Directory.EnumerateFiles(dir, "*", SearchOption.AllDirectories)
                .FirstOrDefault(f => Path.ChangeExtension(Path.GetRelativePath(dir, f), null).Replace('\\', '/') == path);
            if (file == null)
                return null;
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file))
            {
                case ".png": return new Sprite { name = name };
                case ".wav": return new AudioClip { name = name };
                default: return new TextAsset { name = name, text = File.ReadAllText(file) };
            }
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o = Load(path);
            return systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object
    {
        internal Sprite() { }
    }

    public class AudioClip : Object
    {
        internal AudioClip() { }
    }
}
