// Stand-in for UnityEngine's static services and plain assets: Time, Debug (standard output),
// Input (a device stand-in fed by the start's tap and key commands), Screen, Application,
// PlayerPrefs (kept in a file under persistentDataPath), Resources, Graphics, and the blank asset
// types Sprite, AudioClip, Material, Texture and RenderTexture.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static float frameDelta;
        internal static bool inFixed;
        public static int frameCount { get; private set; }
        public static float time { get; private set; }
        public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Reset()
        {
            frameCount = 0; time = 0; frameDelta = 0; inFixed = false;
            timeScale = 1f; fixedDeltaTime = 0.02f;
        }
        internal static void BeginFrame()
        {
            frameCount++;
            frameDelta = Engine.FrameTime * timeScale;
            time += frameDelta;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("ERROR: " + message);
        /// <summary>
        /// Draws nothing, unlike Unity, which draws the ray in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public enum KeyCode { None = 0, Space = 32 }

    public static class Input
    {
        internal static List<Touch> touchList = new List<Touch>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Touch[] touches => touchList.ToArray();
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        internal static void Reset() => EndFrame();
        internal static void EndFrame()
        {
            touchList.Clear();
            keysDown.Clear();
        }
    }

    public static class Screen
    {
        static readonly Resolution native = new Resolution { width = 1080, height = 1920 };
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static Resolution currentResolution => native;
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            // Takes effect at once; Unity applies a resolution change only when the current frame
            // ends.
            Screen.width = width;
            Screen.height = height;
        }
        internal static void Reset()
        {
            width = native.width;
            height = native.height;
        }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static string persistentDataPath { get; internal set; } = "";
        /// <summary>
        /// Only logs the request; Unity writes the screenshot to a PNG file.
        /// </summary>
        public static void CaptureScreenshot(string filename) => Debug.Log("Screenshot requested: " + filename);
    }

    /// <summary>Saved values, one a line in persistentDataPath/playerprefs.txt as "i key value" or "s key value".</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        static bool dirty;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        internal static void Load()
        {
            values = new Dictionary<string, object>();
            dirty = false;
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] p = line.Split(new[] { ' ' }, 3);
                if (p.Length < 3) continue;
                if (p[0] == "i" && int.TryParse(p[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) values[p[1]] = i;
                else if (p[0] == "s") values[p[1]] = p[2];
            }
        }
        internal static void Flush()
        {
            if (!dirty) return;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, values.Select(kv => (kv.Value is int ? "i " : "s ") + kv.Key + " " + kv.Value));
            dirty = false;
        }
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetInt(string key, int value) { values[key] = value; dirty = true; }
        public static void SetString(string key, string value) { values[key] = value; dirty = true; }
    }

    public static class Resources
    {
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            List<Object> found = new List<Object>();
            // Only the game objects and components the engine tracks are found; Unity's version
            // also returns loaded assets such as sprites and materials.
            foreach (GameObject g in Engine.objects) if (!g.destroyed && type.IsInstanceOfType(g)) found.Add(g);
            foreach (Component c in Engine.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
            return (Object[])result;
        }
    }

    public static class Graphics
    {
        /// <summary>
        /// Copies nothing; Unity renders source into dest through the material.
        /// </summary>
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
    }

    /// <summary>A blank picture: one world unit square, with a name for the screen's text.</summary>
    public class Sprite : Object
    {
        public Sprite() { }
        public Sprite(string name) { this.name = name; }
    }
    public class AudioClip : Object { }
    public class Material : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class RenderTexture : Texture { }
}
