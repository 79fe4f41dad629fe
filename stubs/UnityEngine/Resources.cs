// Stand-in for the Unity engine: resources, sound, saved preferences and the device keys.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        // The speaker: the clip played is printed.
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("SE " + clip.name);
        }
    }

    public static class Resources
    {
        // A sprite is found where Resources/<path>.png ships beside the program.
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            // Any type other than Sprite gives null, whereas Unity loads any asset type from
            // Resources.
            if (typeof(T) != typeof(Sprite) || !File.Exists(file)) return null;
            return new Sprite { name = Path.GetFileName(path) } as T;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();
        static string filePath;

        // The stand-in's setting: the key=value file the preferences live in.
        public static string FilePath
        {
            get { return filePath; }
            set
            {
                filePath = value;
                values = new Dictionary<string, string>();
                if (!File.Exists(value)) return;
                foreach (string line in File.ReadAllLines(value))
                {
                    int i = line.IndexOf('=');
                    if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
                }
            }
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value.ToString(); }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetString(string key, string value) { values[key] = value; }

        /// <summary>
        /// Nothing reaches the file unless Save is called with FilePath set; Unity also writes the
        /// preferences when the application quits.
        /// </summary>
        public static void Save()
        {
            if (filePath == null) return;
            List<string> lines = new List<string>();
            foreach (var kv in values) lines.Add(kv.Key + "=" + kv.Value);
            File.WriteAllLines(filePath, lines);
        }
    }

    /// <summary>
    /// Only Escape exists, while Unity's KeyCode names every key.
    /// </summary>
    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        // The device: a key pressed for the next frame.
        public static void PressKey(KeyCode key) { down.Add(key); }
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxisRaw(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }

        // The on-screen stick.
        public static void SetAxis(string name, float value) { axes[name] = value; }
    }
}
