// Stand-in for the Unity engine (not Unity's code): math values, time, input, the camera, 2D
// colliders, audio and renderers (they print or keep what they are given), Resources, PlayerPrefs
// and Application, with the members that the game calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public override string ToString() { return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
    }

    public struct Quaternion
    {
        /// <summary>
        /// Unity's identity is the rotation (0, 0, 0, 1); this stub's Quaternion holds no values,
        /// so identity is an empty value.
        /// </summary>
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public override string ToString() { return string.Format("RGBA({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a); }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) { t = Math.Clamp(t, 0f, 1f); return t >= 1f ? b : a + (b - a) * t; }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        /// <summary>The maximum is excluded.</summary>
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Time
    {
        public static float deltaTime, unscaledDeltaTime, time;
        public static float timeScale = 1f;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public enum KeyCode { None, Escape }

    public struct Touch { public int fingerId; }

    /// <summary>Set by the host: the pointer, the left button and held keys. Down and Up last one frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        static bool held, down, up;
        static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int i) { throw new ArgumentOutOfRangeException(nameof(i), "no touches on a desktop"); }
        /// <summary>
        /// Unity also reports the other mouse buttons; here only button 0 can ever read as pressed.
        /// </summary>
        public static bool GetMouseButtonDown(int b) { return b == 0 && down; }
        public static bool GetMouseButtonUp(int b) { return b == 0 && up; }
        public static bool GetKey(KeyCode k) { return keys.Contains(k); }

        public static void SetMouseButton(bool pressed)
        {
            if (pressed && !held) down = true;
            if (!pressed && held) up = true;
            held = pressed;
        }

        public static void SetKey(KeyCode k, bool pressed) { if (pressed) keys.Add(k); else keys.Remove(k); }
        internal static void EndFrame() { down = up = false; }
    }

    /// <summary>An orthographic camera on a 1280 x 720 screen.</summary>
    public class Camera : Behaviour
    {
        public const float pixelWidth = 1280, pixelHeight = 720;
        public float orthographicSize = 5f;

        public static Camera main
        {
            get { return PlayerLoop.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 p = transform.position;
            float w = orthographicSize * pixelWidth / pixelHeight;
            return new Vector3(p.x + (s.x / pixelWidth - 0.5f) * 2 * w, p.y + (s.y / pixelHeight - 0.5f) * 2 * orthographicSize, p.z + s.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 v)
        {
            Vector3 p = transform.position;
            float w = orthographicSize * pixelWidth / pixelHeight;
            return new Vector3(((v.x - p.x) / (2 * w) + 0.5f) * pixelWidth, ((v.y - p.y) / (2 * orthographicSize) + 0.5f) * pixelHeight, v.z - p.z);
        }
    }

    public class Collider2D : Behaviour
    {
        /// <summary>
        /// Unity answers OverlapPoint for every 2D collider shape; in this stub only BoxCollider2D
        /// can report a hit.
        /// </summary>
        internal virtual bool OverlapPoint(Vector2 p) { return false; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        internal override bool OverlapPoint(Vector2 p)
        {
            Vector3 c = transform.position;
            // Unity's box follows the object's rotation and scale; this test uses the position
            // only, with size taken as it stands.
            return Math.Abs(p.x - c.x - offset.x) <= size.x / 2 && Math.Abs(p.y - c.y - offset.y) <= size.y / 2;
        }
    }

    public struct RaycastHit2D { public Collider2D collider; }

    public static class Physics2D
    {
        /// <summary>With a zero direction: the collider at the point, the nearest to the camera first.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return new RaycastHit2D
            {
                collider = PlayerLoop.objects.Where(g => g.activeInHierarchy && !g.destroyed)
                    .Select(g => g.GetComponent<Collider2D>()).Where(c => c != null && c.enabled && c.OverlapPoint(origin))
                    .OrderBy(c => c.transform.position.z).FirstOrDefault()
            };
        }
    }

    /// <summary>Art that is not in the repository: a blank placeholder named by its path.</summary>
    public class AudioClip : Object { }
    public class Texture2D : Object { }
    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>Prints what it plays.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public void Play() { Debug.Log("[audio " + name + "] plays " + clip + " at volume " + volume); }
        public void PlayOneShot(AudioClip c) { Debug.Log("[audio " + name + "] plays " + c); }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
        public Color startColor = new Color(1, 1, 1);
        /// <summary>Simulated seconds since the last restart.</summary>
        public float time;
        public void Simulate(float t, bool withChildren, bool restart) { time = restart ? t : time + t; }
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1);
    }

    public class LineRenderer : Component
    {
        public int sortingOrder, numPositions;
        public Vector3[] positions = new Vector3[0];
        public void SetPositions(Vector3[] p) { positions = p.Take(numPositions).ToArray(); }
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static Texture2D current;
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) { current = texture; }
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class SystemInfo
    {
        /// <summary>
        /// Unity reports the device the game runs on; this always says Desktop.
        /// </summary>
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
    }

    public enum TouchScreenKeyboardType { Default }

    /// <summary>There is no on-screen keyboard on a desktop: it opens done, with no text.</summary>
    public class TouchScreenKeyboard
    {
        public bool done = true;
        public string text = "";
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type) { return new TouchScreenKeyboard(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { English, Korean }

    public static class Application
    {
        static string path = Path.GetFullPath("PersistentData");
        /// <summary>Set by a test to stand for a network that is up or down; null reads the machine's own state.</summary>
        public static NetworkReachability? reachabilityOverride;

        public static string persistentDataPath
        {
            // Unity's persistentDataPath is a fixed, read-only per-application folder. Here it
            // defaults to a PersistentData folder under the current directory, can be set by the
            // host, and is created on each read.
            get { Directory.CreateDirectory(path); return path; }
            set { path = Path.GetFullPath(value); }
        }

        public static NetworkReachability internetReachability
        {
            get { return reachabilityOverride ?? (NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable); }
        }

        /// <summary>From the environment's LANG: Korean for ko, English otherwise.</summary>
        public static SystemLanguage systemLanguage
        {
            get { return (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ko") ? SystemLanguage.Korean : SystemLanguage.English; }
        }
    }

    /// <summary>Key = value lines in PlayerPrefs.txt under persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> Read()
        {
            string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
            // Unity keeps PlayerPrefs in memory and writes them out on Save or quit; this stub
            // rereads the file on every get.
            return File.Exists(file) ? File.ReadAllLines(file).Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1)) : new Dictionary<string, string>();
        }

        public static string GetString(string key, string defaultValue = "") { return Read().TryGetValue(key, out string v) ? v : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return int.TryParse(GetString(key), out int v) ? v : defaultValue; }

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> all = Read();
            all[key] = value;
            File.WriteAllLines(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"), all.Select(p => p.Key + "=" + p.Value));
        }
    }

    /// <summary>Prefabs registered by the host, text from the files in Resources/ beside the program, and blank art.</summary>
    public static class Resources
    {
        static Dictionary<string, Func<GameObject>> builders = new Dictionary<string, Func<GameObject>>();
        static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static void RegisterPrefab(string path, Func<GameObject> build) { builders[path] = build; loaded.Remove(path); }

        public static Object Load(string path) { return Load<Object>(path); }

        public static T Load<T>(string path) where T : Object
        {
            string key = builders.ContainsKey(path) ? path : path + typeof(T);
            if (loaded.TryGetValue(key, out Object o)) return (T)o;
            if (builders.TryGetValue(path, out Func<GameObject> build)) o = PlayerLoop.BuildPrefab(build);
            else if (typeof(T) == typeof(TextAsset) || typeof(T) == typeof(Object))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
                if (!File.Exists(file)) return null;
                o = new TextAsset { text = File.ReadAllText(file) };
            }
            else o = (T)Activator.CreateInstance(typeof(T));
            o.name = path.Substring(path.LastIndexOf('/') + 1);
            loaded[key] = o;
            return (T)o;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    /// <summary>Scenes are built by code that the host registers, in its build order. A load takes effect at the next frame.</summary>
    public static class SceneManager
    {
        static List<(string name, Action build)> scenes = new List<(string, Action)>();
        /// <summary>
        /// Unity starts with the first scene of the build loaded; here no scene is active
        /// (buildIndex -1) until the host loads one.
        /// </summary>
        static Scene active = new Scene { buildIndex = -1 };
        static int pending = -1;

        public static void AddScene(string name, Action build) { scenes.Add((name, build)); }
        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(string name) { LoadScene(scenes.FindIndex(s => s.name == name)); }

        public static void LoadScene(int buildIndex)
        {
            // Unity logs an error, rather than throwing, for a scene that is not in the build
            // settings; this stub throws ArgumentException.
            if (buildIndex < 0 || buildIndex >= scenes.Count) throw new ArgumentException("Scene is not in the build: " + buildIndex);
            pending = buildIndex;
        }

        internal static void ApplyPending()
        {
            if (pending < 0) return;
            int index = pending;
            pending = -1;
            PlayerLoop.destroyQueue.Clear();
            foreach (GameObject g in PlayerLoop.objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) PlayerLoop.Remove(g);
            active = new Scene { name = scenes[index].name, buildIndex = index };
            PlayerLoop.loading = true;
            try { scenes[index].build(); }
            finally { PlayerLoop.loading = false; }
            foreach (GameObject g in PlayerLoop.objects.Where(g => g.transform.parent == null).ToList()) PlayerLoop.Refresh(g);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        /// <summary>True when the pointer is over an object of the UI layer (5) that has a collider.</summary>
        public bool IsPointerOverGameObject(int pointerId = -1)
        {
            Camera cam = Camera.main;
            Collider2D hit = cam == null ? null : Physics2D.Raycast(cam.ScreenToWorldPoint(Input.mousePosition), Vector2.zero).collider;
            return hit != null && hit.gameObject.layer == 5;
        }
    }
}
