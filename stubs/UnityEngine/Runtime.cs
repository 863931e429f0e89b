// Stand-in for Unity's runtime services: Time, Input, Application, Screen, Debug, Resources and
// SceneManager. Frames are simulated (0.02 s each); input comes from the host.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static int frameCount;
        public static float deltaTime { get { return Engine.FrameTime * timeScale; } }
    }

    public enum KeyCode { None, Space, Return, Escape, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static bool clicked, mouseDown;
        public static Vector3 mousePosition;

        /// <summary>A key pressed by the host is down for one frame and up the next.</summary>
        internal static void NextFrame()
        {
            up.Clear();
            up.UnionWith(down);
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
            mouseDown = clicked;
            clicked = false;
        }

        internal static void Reset() { pressed.Clear(); down.Clear(); up.Clear(); axes.Clear(); clicked = mouseDown = false; }

        /// <summary>
        /// True only in the frame the key is down, the same set GetKeyDown reads, while Unity's
        /// GetKey stays true for as long as the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }
        /// <summary>
        /// Only button 0 can report a press here, while Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
    }

    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate = -1;
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "examplestudio", "stunt");

        /// <summary>No browser here: the address is logged.</summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        /// <summary>No renderer: writes a blank PNG of the screen size under persistentDataPath.</summary>
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.Combine(persistentDataPath, filename);
            Directory.CreateDirectory(persistentDataPath);
            File.WriteAllBytes(path, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
            Debug.Log("Screenshot " + path);
        }

        public static int loadedLevel { get { return SceneManagement.SceneManager.GetActiveScene().buildIndex; } }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
        public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
        public static void Break() { Console.WriteLine("Debug.Break: the editor would pause here"); }
    }

    public static class Resources
    {
        /// <summary>The prefab that the host registered under the path, or null.</summary>
        public static Object Load(string path) { return Engine.Prefab(path); }
        public static Object Load(string path, Type type)
        {
            GameObject p = Engine.Prefab(path);
            return p == null || type.IsInstanceOfType(p) ? p : p.GetComponent(type);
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

    public static class SceneManager
    {
        /// <summary>The load happens at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Engine.pendingLoad = sceneName; }
        public static void LoadScene(int sceneBuildIndex) { Engine.pendingLoad = sceneBuildIndex; }
        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene, buildIndex = Engine.sceneNames.IndexOf(Engine.activeScene) }; }
        /// <summary>
        /// The index is ignored and the active scene returned, unlike Unity, which returns the
        /// loaded scene at that index.
        /// </summary>
        public static Scene GetSceneAt(int index) { return GetActiveScene(); }
    }
}
