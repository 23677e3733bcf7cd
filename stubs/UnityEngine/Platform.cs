// Stand-in for the Unity engine's platform side: log, screen, touches, saved settings, resources,
// audio and the browser. Written from the game's calls; the host program sets the screen and touches.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>There is no browser: the address is logged.</summary>
        public static void OpenURL(string url)
        {
            Debug.Log("open URL: " + url);
        }
    }

    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        /// <summary>The fingers on the screen this frame, as the host sets them.</summary>
        public static readonly List<Touch> touches = new List<Touch>();

        public static int touchCount => touches.Count;

        public static Touch GetTouch(int index) => touches[index];
    }

    /// <summary>
    /// Saved settings, kept in a small file beside the program so that they outlast it.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly string path = Path.Combine(System.AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values() => values ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(kv => kv[0], kv => int.Parse(kv[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => Values().TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            File.WriteAllLines(path, values.Select(kv => kv.Key + "=" + kv.Value));
        }

        public static void DeleteAll()
        {
            values = null;
            File.Delete(path);
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Loads files from the Resources folder copied beside the program, by path without extension; an
    /// asset is named after its path.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path, System.Type type)
        {
            string folder = Path.Combine(System.AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            if (!Directory.Exists(folder) || !Directory.EnumerateFiles(folder, Path.GetFileName(path) + ".*").Any())
            {
                return null;
            }
            var asset = (Object)System.Activator.CreateInstance(type);
            asset.name = path;
            return asset;
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
    }

    /// <summary>There is no sound device: a source only keeps whether it plays, and logs what it starts.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            Debug.Log("play sound: " + (clip ? clip.name : "none"));
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
