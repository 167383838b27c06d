// Stand-in for the Unity engine's services and plain components (UnityEngine.Application, PlayerPrefs,
// JsonUtility, Debug, Random, QualitySettings, Input, Camera, LineRenderer, AudioSource, Animator,
// ParticleSystem, CanvasGroup, LayerMask). There is no screen or speaker: components hold their state
// for the host to show. JsonUtility hands on to Newtonsoft.Json.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>The host may set it; PlayerPrefs and the game's save file live here.</summary>
        public static string persistentDataPath { get; set; } = Path.GetTempPath();
        public static int targetFrameRate { get; set; }

        /// <summary>No browser here: the address is logged.</summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        /// <summary>Ends the host's loop.</summary>
        public static void Quit()
        {
            Engine.hasQuit = true;
        }
    }

    /// <summary>Kept in one file in persistentDataPath, so the values last across runs; read once per
    /// folder and held in memory.</summary>
    public static class PlayerPrefs
    {
        private static string loadedPath;
        private static Dictionary<string, string> prefs;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        public static int GetInt(string key, int defaultValue = 0)
        {
            // A value stored by SetString that parses as a number is read back here, where Unity
            // keeps ints and strings apart and GetInt gives the default for a string key.
            return Load().TryGetValue(key, out string value) && int.TryParse(value, out int i) ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Load().TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Load()[key] = value;
            // Each set rewrites the whole file at once, where Unity holds changes in memory until
            // PlayerPrefs.Save or quit.
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(prefs));
        }

        private static Dictionary<string, string> Load()
        {
            if (loadedPath != FilePath) {
                loadedPath = FilePath;
                prefs = File.Exists(FilePath)
                    ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
                    : new Dictionary<string, string>();
            }
            return prefs;
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            // Newtonsoft.Json also writes public properties and leaves out private fields marked
            // SerializeField, where Unity's JsonUtility takes only serializable fields that are
            // public or so marked.
            return JsonConvert.SerializeObject(obj);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonConvert.PopulateObject(json, objectToOverwrite);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            System.Console.WriteLine("Error: " + message);
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>max is excluded.</summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class QualitySettings
    {
        private const int projectLevel = 2;
        private static int level = projectLevel;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            level = index;
        }

        public static int GetQualityLevel()
        {
            return level;
        }

        /// <summary>A new run starts at the project's level.</summary>
        internal static void Clear()
        {
            level = projectLevel;
        }
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    /// <summary>The host sets keys and buttons down for one frame, buttons held and axis values.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly HashSet<string> buttonsDown = new HashSet<string>();
        private static readonly HashSet<string> buttonsHeld = new HashSet<string>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// An axis the host never set reads 0 here, where Unity throws for an axis not set up in
        /// its input settings; GetAxisRaw gives this same value, unlike Unity's raw, unsmoothed
        /// axis.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
        public static bool GetButton(string buttonName) { return buttonsHeld.Contains(buttonName) || buttonsDown.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }

        public static void SetKeyDown(KeyCode key) { keysDown.Add(key); }
        public static void SetButtonDown(string buttonName) { buttonsDown.Add(buttonName); }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        public static void SetButton(string buttonName, bool held)
        {
            if (held) buttonsHeld.Add(buttonName);
            else buttonsHeld.Remove(buttonName);
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            buttonsDown.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            buttonsHeld.Clear();
            axes.Clear();
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>The camera on the active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                // Only the tag and the active flag are checked, not whether the Camera is enabled,
                // where Unity takes the first enabled camera tagged MainCamera.
                return Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
                    .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
            }
        }
    }

    public class LineRenderer : Component
    {
        private Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get { return positions.Length; }
            set { System.Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    /// <summary>Plays while enabled once Play was called; volume stays within 0 and 1.</summary>
    public class AudioSource : Behaviour
    {
        private float level = 1f;
        private bool played;

        public float volume
        {
            get { return level; }
            set { level = System.Math.Clamp(value, 0f, 1f); }
        }

        public bool isPlaying { get { return enabled && played; } }

        public void Play() { played = true; }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
    }

    public class ParticleSystem : Component
    {
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    /// <summary>One bit a layer.</summary>
    public struct LayerMask
    {
        private int mask;

        public static implicit operator int(LayerMask layerMask) { return layerMask.mask; }
        public static implicit operator LayerMask(int mask) { return new LayerMask { mask = mask }; }
    }
}
