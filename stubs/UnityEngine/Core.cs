// Stand-in for Unity's Time, Input, Application, Screen, Debug, PlayerPrefs, LayerMask, SortingLayer and Gizmos
// (no engine here). Host-side: Input.SetTouches/SetKeyDown, Application.persistentDataPath's and platform's setters,
// Screen.SetResolution.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Holds the host-driven clock, input, screen, logging and preferences. Engine writes Time's
    /// frame values each step, and the host feeds Input and Screen directly. PlayerPrefs keeps a
    /// dictionary loaded lazily from a tab-separated, Base64-encoded file under persistentDataPath
    /// and written back only by Save.
    /// </summary>
    public static class Time
    {
        internal static float frameDelta;
        internal static bool inFixedStep;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : frameDelta; }
        }

        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float fixedTime { get; internal set; }

        internal static void Reset()
        {
            frameDelta = 0f;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            unscaledDeltaTime = 0f;
            time = 0f;
            unscaledTime = 0f;
            fixedTime = 0f;
        }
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
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        N = 110
    }

    public static class Input
    {
        static Touch[] touches = new Touch[0];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        /// <summary>Host-side: the touches of the coming frame (none: no finger on the screen).</summary>
        public static void SetTouches(params Touch[] value)
        {
            touches = value;
        }

        /// <summary>Host-side: the keys pressed down in the coming frame.</summary>
        public static void SetKeysDown(params KeyCode[] keys)
        {
            keysDown.Clear();
            keysDown.UnionWith(keys);
        }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "planet-defence");

        public static int targetFrameRate = -1;

        /// <summary>The phone the game runs on; Android unless the host says otherwise.</summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;

        public static string persistentDataPath
        {
            get { return dataPath; }
            set
            {
                dataPath = value;
                PlayerPrefs.Reload();
            }
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Built from the machine and user names, so every run under one host account gives the
        /// same value, unlike Unity's identifier taken from the device.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get { return Environment.MachineName + "-" + Environment.UserName; }
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 720;
        public static int height { get; private set; } = 1280;
        public static int sleepTimeout = SleepTimeout.SystemSetting;

        /// <summary>
        /// The fullscreen argument is ignored and only width and height change, whereas Unity also
        /// switches full-screen mode.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
        }
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static readonly Logger unityLogger = new Logger();

        public static void Log(object message)
        {
            if (unityLogger.logEnabled)
            {
                Console.WriteLine(message);
            }
        }

        public static void LogWarning(object message)
        {
            Log("Warning: " + message);
        }

        /// <summary>
        /// Besides printing, adds the message as an Exception to Engine.Errors, which Unity's Debug
        /// does not do.
        /// </summary>
        public static void LogError(object message)
        {
            Engine.Errors.Add(new Exception(message?.ToString()));
            Log("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Engine.Errors.Add(exception);
            Log("Exception: " + exception);
        }
    }

    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    string path = Path.Combine(Application.persistentDataPath, FileName);
                    if (File.Exists(path))
                    {
                        foreach (string line in File.ReadAllLines(path))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0)
                            {
                                values[Decode(line.Substring(0, tab))] = Decode(line.Substring(tab + 1));
                            }
                        }
                    }
                }
                return values;
            }
        }

        static string Decode(string s)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(s));
        }

        static string Encode(string s)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
        }

        internal static void Reload()
        {
            values = null;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            var lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Values)
            {
                lines.Add(Encode(pair.Key) + "\t" + Encode(pair.Value));
            }
            File.WriteAllLines(Path.Combine(Application.persistentDataPath, FileName), lines);
        }
    }

    public struct LayerMask
    {
        /// <summary>The project's layer names (its tag manager settings); the host sets the ones it uses.</summary>
        public static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null };

        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(layerNames, layerName);
        }

        public static int GetMask(params string[] names)
        {
            int mask = 0;
            foreach (string n in names)
            {
                int layer = NameToLayer(n);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }

    public static class SortingLayer
    {
        /// <summary>The project's sorting layers in order; the host sets the ones it uses.</summary>
        public static readonly List<string> layers = new List<string> { "Default" };

        public static int NameToID(string name)
        {
            return layers.IndexOf(name);
        }
    }

    public static class Gizmos
    {
        public static Color color;

        /// <summary>
        /// Empty body: draws nothing, unlike Unity, which draws the wire sphere in the editor's
        /// Scene view.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
