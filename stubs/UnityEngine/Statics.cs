// Stand-in for the Unity engine (not Unity's code): clock, input, saved settings, random numbers,
// assets, log, application, scenes and the small types the game's scripts name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)Engine.Now;
        public static float deltaTime => Engine.FrameTime;
    }

    public enum KeyCode
    {
        A, D, S, X, Z, LeftArrow, RightArrow
    }

    // Read by the scripts; the host sets what the next frame sees (keys and buttons for that
    // frame only, the pointer and the axes until changed).
    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<int> buttonsDown = new HashSet<int>(), buttonsUp = new HashSet<int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);
        public static bool GetMouseButtonUp(int button) => buttonsUp.Contains(button);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

        public static void PressKey(KeyCode key) => keysDown.Add(key);
        public static void PressMouseButton(int button) => buttonsDown.Add(button);
        public static void ReleaseMouseButton(int button) => buttonsUp.Add(button);
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void EndFrame()
        {
            keysDown.Clear();
            buttonsDown.Clear();
            buttonsUp.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            axes.Clear();
            mousePosition = Vector3.zero;
        }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) => values[key] = value;
        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static void SetString(string key, string value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void DeleteAll() => values.Clear();
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        // The maximum is excluded for integers and included for floats.
        public static int Range(int min, int max) => min < max ? generator.Next(min, max) : min;
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }

    // The art is not in the repository: each path gives a blank placeholder named after it.
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object, new()
        {
            string key = typeof(T).Name + ":" + path;
            if (!assets.TryGetValue(key, out Object asset)) assets[key] = asset = new T { name = path };
            return (T)asset;
        }

        internal static void Reset() => assets.Clear();
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            string line = message == null ? "Null" : message.ToString();
            Engine.Log.Add(line);
            Console.WriteLine(line);
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer, Android, IPhonePlayer
    }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public class HideInInspector : Attribute
    {
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Coroutine : YieldInstruction
    {
        internal bool done;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }
        public int buildIndex { get; }
    }

    public enum LoadSceneMode
    {
        Single
    }

    // A load takes effect at the end of the frame: the old scene's objects go, except those kept
    // by DontDestroyOnLoad, and the sceneLoaded listeners (the host) create the new scene's.
    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(Engine.BuildScenes[sceneBuildIndex]);
        public static Scene GetActiveScene() => Engine.activeScene;

        internal static void Loaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        internal static void Reset() => sceneLoaded = null;
    }
}

namespace UnityEngine.EventSystems
{
    // Named by the scripts' using directives; the host calls their pointer handlers itself.
    public interface IEventSystemHandler
    {
    }
}
