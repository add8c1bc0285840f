// Stand-in for the Unity engine: Time, Input, Screen, Camera, Application, Debug and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        private static double timeValue;
        private static double realtime;
        internal static double fixedTimeValue;
        internal static double levelLoadTime;

        public static float time => (float)timeValue;
        public static float deltaTime => World.InFixedStep ? fixedDeltaTime : World.FrameTime * timeScale;
        public static float unscaledDeltaTime => World.FrameTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup => (float)realtime;
        public static float timeSinceLevelLoad => (float)(timeValue - levelLoadTime);
        public static int frameCount { get; private set; }

        internal static void BeginFrame()
        {
            frameCount++;
            realtime += World.FrameTime;
            timeValue += World.FrameTime * timeScale;
        }

        internal static void Reset()
        {
            timeValue = realtime = fixedTimeValue = levelLoadTime = 0;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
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
        public Vector2 position { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public enum KeyCode
    {
        None = 0,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        private static Touch? touch;
        private static Vector3 mouse;
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; } = true;
        /// <summary>
        /// At most one touch is ever reported, whatever multiTouchEnabled says.
        /// </summary>
        public static Touch[] touches => touch.HasValue ? new[] { touch.Value } : new Touch[0];
        public static int touchCount => touch.HasValue ? 1 : 0;
        public static Vector3 mousePosition => mouse;

        /// <summary>
        /// Only button 0 is seen, and only while the simulated touch is down; Unity reads the real
        /// mouse for every button.
        /// </summary>
        public static bool GetMouseButton(int button) =>
            button == 0 && touch.HasValue && touch.Value.phase != TouchPhase.Ended && touch.Value.phase != TouchPhase.Canceled;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        internal static void Press(Vector2 position)
        {
            var began = !touch.HasValue || touch.Value.phase == TouchPhase.Ended;
            touch = new Touch { position = position, phase = began ? TouchPhase.Began : TouchPhase.Moved };
            mouse = position;
        }

        internal static void Release()
        {
            if (touch.HasValue)
            {
                touch = new Touch { position = touch.Value.position, phase = TouchPhase.Ended };
            }
        }

        internal static void PressKey(KeyCode key) => keysDown.Add(key);

        internal static void EndFrame()
        {
            keysDown.Clear();
            if (touch.HasValue)
            {
                touch = touch.Value.phase == TouchPhase.Ended
                    ? (Touch?)null
                    : new Touch { position = touch.Value.position, phase = TouchPhase.Stationary };
            }
        }

        internal static void Reset()
        {
            touch = null;
            mouse = Vector3.zero;
            keysDown.Clear();
            multiTouchEnabled = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920 unless it is set internally, and it is not read from a
        /// display.
        /// </summary>
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }

    /// <summary>An orthographic camera: maps screen pixels (origin bottom-left) to world units.</summary>
    public class Camera : Behaviour
    {
        [SerializeField] private float m_OrthographicSize = 5f;

        /// <summary>
        /// The first enabled camera is taken, whatever its tag; Unity picks the enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);

        public float orthographicSize
        {
            get => m_OrthographicSize;
            set => m_OrthographicSize = value;
        }

        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>
        /// The camera's rotation is ignored, and the camera is always treated as orthographic,
        /// unlike in Unity.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var camera = transform.position;
            return new Vector3(
                camera.x + (position.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
                camera.y + (position.y / Screen.height - 0.5f) * 2f * orthographicSize,
                camera.z + position.z);
        }
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static string persistentDataPath { get; internal set; }
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>No browser here: logs the URL and records it in Host.OpenedURLs.</summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
            UnityStandIn.Host.OpenedURLs.Add(url);
        }

        public static void Quit() => World.QuitApplication();

        internal static void RaiseLog(string condition, string stackTrace, LogType type) =>
            logMessageReceived?.Invoke(condition, stackTrace, type);
    }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message?.ToString());
        public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString());
        public static void LogError(object message) => Write(LogType.Error, message?.ToString());
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.ToString());

        private static void Write(LogType type, string message)
        {
            Console.WriteLine(type == LogType.Log ? message : $"{type}: {message}");
            // The stack trace passed on is always empty; Unity fills it in.
            Application.RaiseLog(message, string.Empty, type);
        }
    }

    /// <summary>Player preferences kept in a JSON file in persistentDataPath, written on each change.</summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";
        private static Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) => values.ContainsKey(key);

        /// <summary>
        /// A stored string goes through Convert.ToInt32, which throws on text that is not a number;
        /// Unity's GetInt returns the default when the key holds another type.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) ? Convert.ToInt32(v) : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);

        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) ? v.ToString() : defaultValue;

        public static void SetString(string key, string value) => Set(key, value);

        public static void DeleteKey(string key)
        {
            values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        private static void Set(string key, object value)
        {
            values[key] = value;
            Save();
        }

        private static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, FileName), JsonConvert.SerializeObject(values));
        }

        internal static void Load()
        {
            var file = Path.Combine(Application.persistentDataPath, FileName);
            values = File.Exists(file)
                ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file))
                : new Dictionary<string, object>();
        }
    }
}
