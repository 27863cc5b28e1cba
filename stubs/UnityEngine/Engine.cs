// Stand-in for the rest of the Unity engine that the scripts use: Time, Input, PlayerPrefs, Application, Debug,
// the inspector attributes, SceneManager and PlayerLoop, the frame that a host drives.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => 1f / 60;
        public static float unscaledDeltaTime => 1f / 60;
        public static float unscaledTime { get; internal set; }
    }

    public static class Input
    {
        private static int pressed = -1;

        public static bool GetMouseButtonDown(int button) => pressed == button;

        // For the host: the button goes down for the next frame.
        public static void PressMouseButton(int button) => pressed = button;

        internal static void Release() => pressed = -1;
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Application
    {
        public static int targetFrameRate;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public static class PlayerLoop
    {
        // One frame: a pending scene load, Start, Update, physics and triggers; then time advances.
        public static void Frame()
        {
            SceneManager.LoadPending();
            foreach (MonoBehaviour script in GameObject.Live<MonoBehaviour>())
            {
                if (!script.started && Runs(script))
                {
                    script.started = true;
                    script.Call("Start");
                }
            }
            foreach (MonoBehaviour script in GameObject.Live<MonoBehaviour>())
            {
                if (script.started && Runs(script))
                {
                    script.Call("Update");
                }
            }
            Physics.Step();
            Time.unscaledTime += Time.unscaledDeltaTime;
            Input.Release();
        }

        private static bool Runs(MonoBehaviour script) => script.enabled && script.gameObject.activeInHierarchy;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        private static int activeBuildIndex = -1;
        private static int? pendingBuildIndex;

        // For the host: builds the objects of the scene with the given build index.
        public static Action<int> sceneBuilder;

        public static Scene GetActiveScene() => new Scene { buildIndex = activeBuildIndex };

        // Takes effect at the start of the next frame.
        public static void LoadScene(int sceneBuildIndex) => pendingBuildIndex = sceneBuildIndex;

        internal static void LoadPending()
        {
            if (pendingBuildIndex == null)
            {
                return;
            }
            foreach (GameObject old in GameObject.all)
            {
                old.destroyed = true;
                old.components.ForEach(component => component.destroyed = true);
            }
            GameObject.all.Clear();
            activeBuildIndex = pendingBuildIndex.Value;
            pendingBuildIndex = null;
            sceneBuilder(activeBuildIndex);
            GameObject.Live<MonoBehaviour>().ForEach(script => script.Call("Awake"));
        }
    }
}
