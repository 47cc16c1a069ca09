// Stand-in for the engine's static services (Time, Random, Debug, Application, PlayerPrefs,
// Resources, RenderSettings, Input, RemoteSettings), coroutines and the inspector attributes.
// Not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// A plain field starting at one sixtieth of a second, unlike Unity's read-only value
        /// measured each frame.
        /// </summary>
        public static float deltaTime = 1f / 60f;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float time;
    }

    public static class Random
    {
        private static readonly System.Random rng = new System.Random();

        /// <summary>The top value is excluded.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : rng.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            // NextDouble stays below 1, so this never returns max, unlike Unity's float Range,
            // which can return either end.
            return min + (float)rng.NextDouble() * (max - min);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
            EngineHost.Errors.Add(Convert.ToString(message));
        }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        /// <summary>
        /// Defaults to the working folder, unlike Unity, which gives a per-application folder on
        /// each platform.
        /// </summary>
        public static string persistentDataPath { get; internal set; } = ".";

        /// <summary>Nothing opens here: the address is printed.</summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
        }
    }

    /// <summary>Kept in the file PlayerPrefs.txt in persistentDataPath, one key=value a line.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> _values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        private static Dictionary<string, int> Values
        {
            get
            {
                if (_values != null) return _values;
                _values = new Dictionary<string, int>();
                if (File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] parts = line.Split('=');
                        if (parts.Length == 2) _values[parts[0]] = int.Parse(parts[1]);
                    }
                }
                return _values;
            }
        }

        internal static void Forget()
        {
            _values = null;
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in Values) lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class Resources
    {
        /// <summary>Nothing is loaded from disk here, so there is nothing to unload.</summary>
        public static void UnloadUnusedAssets()
        {
        }
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    /// <summary>The pointer (button 0), set by the host through EngineHost.Pointer.</summary>
    public static class Input
    {
        internal static bool held, down, up;

        public static bool GetMouseButtonDown(int button)
        {
            // Buttons other than 0 always read false here, while Unity also reports the right and
            // middle buttons.
            return button == 0 && down;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && up;
        }
    }

    /// <summary>Updated is raised once after the first frame; no remote value is set here.</summary>
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;

        internal static void RaiseUpdated()
        {
            if (Updated != null) Updated();
        }

        internal static void Clear()
        {
            Updated = null;
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            return defaultValue;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly int startFrame = Scene.frameCount;
        private readonly IEnumerator _routine;
        private float _resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            _routine = routine;
        }

        internal bool Done { get; private set; }

        /// <summary>Runs to the next yield once its wait is over; yield null waits one frame.</summary>
        internal void Step()
        {
            if (Done || Time.time < _resumeAt) return;
            try
            {
                Done = !_routine.MoveNext();
            }
            catch (Exception e)
            {
                Done = true;
                Messages.Report(e);
            }
            if (!Done && _routine.Current is WaitForSeconds wait)
                _resumeAt = Time.time + wait.seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute()
        {
        }

        public SpaceAttribute(float height)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }
}

namespace UnityEngine.SceneManagement
{
    // Imported by src/ but nothing of it is called: this keeps the namespace.
    internal static class Namespace
    {
    }
}

namespace UnityEngine.Serialization
{
    // Imported by src/ but nothing of it is called: this keeps the namespace.
    internal static class Namespace
    {
    }
}

namespace UnityEngine.Assertions
{
    // Imported by src/ but nothing of it is called: this keeps the namespace.
    internal static class Namespace
    {
    }
}
