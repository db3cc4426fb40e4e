// Stand-in for Unity's runtime services: Time, Input (a device stand-in the host sets), Debug,
// Application, Screen, Cursor, QualitySettings, RenderSettings and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, time;
        public static float timeScale = 1f, fixedDeltaTime = 0.02f;
        internal static void Reset()
        {
            deltaTime = time = 0f;
            timeScale = 1f;
        }
    }

    public enum KeyCode { None, N, R }

    /// <summary>The device stand-in: the host holds axis values and presses buttons or keys for one frame.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> pressed = new HashSet<string>();

        public static void SetAxis(string axis, float value) { axes[axis] = Mathf.Clamp(value, -1f, 1f); }
        public static void Press(string buttonOrKey) { pressed.Add(buttonOrKey); }
        internal static void EndFrame() { pressed.Clear(); }
        internal static void Reset() { axes.Clear(); pressed.Clear(); }

        /// <summary>
        /// An axis never set reads 0 here, while Unity throws for a name not defined in its input
        /// settings.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static float GetAxisRaw(string axisName) { float v = GetAxis(axisName); return v > 0f ? 1f : v < 0f ? -1f : 0f; }
        public static bool GetButtonDown(string buttonName) { return pressed.Contains(buttonName); }
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key.ToString()); }
        public static bool anyKeyDown { get { return pressed.Count > 0; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        static readonly HashSet<string> reported = new HashSet<string>();
        /// <summary>Prints an exception once per place it comes from, as the console's collapse does.</summary>
        public static void LogException(Exception e)
        {
            string where = e.StackTrace?.Split('\n')[0].Trim();
            if (reported.Add(e.GetType() + where)) Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + " " + where);
        }
        /// <summary>
        /// Empty here, while Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public static class Application
    {
        /// <summary>The save folder: UNITY_PERSISTENT_DATA_PATH when set, else a folder in the user's local data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FlightGame");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static bool isQuitting;
        /// <summary>
        /// Quit only raises isQuitting here, while Unity's ends the player.
        /// </summary>
        public static void Quit() { isQuitting = true; }
        public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed list of three modes here, while Unity reports those the display supports.
        /// </summary>
        public static Resolution[] resolutions =
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };
        public static Resolution currentResolution = resolutions[2];
        public static bool fullScreen = true;
        public static int width { get { return currentResolution.width; } }
        public static int height { get { return currentResolution.height; } }
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            currentResolution = new Resolution { width = width, height = height, refreshRate = currentResolution.refreshRate };
            fullScreen = fullscreen;
        }
    }

    public enum CursorLockMode { None, Locked }
    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public enum ShadowResolution { Low, Medium, High, VeryHigh }
    public static class QualitySettings
    {
        public static int antiAliasing;
        public static float shadowDistance = 150f;
        public static ShadowResolution shadowResolution = ShadowResolution.High;
    }

    public static class RenderSettings
    {
        public static Color ambientSkyColor, fogColor;
        /// <summary>The flat ambient colour: the same value as the sky ambient colour.</summary>
        public static Color ambientLight { get { return ambientSkyColor; } set { ambientSkyColor = value; } }
        public static Material skybox;
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    /// <summary>
    /// The constructor arguments are dropped here, while Unity's attributes keep them in public
    /// fields.
    /// </summary>
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class SelectionBaseAttribute : Attribute { }
    public class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public Type m_Type1; public RequireComponent(Type type) { m_Type1 = type; } }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; public int buildIndex; }
    public static class SceneManager
    {
        /// <summary>Set by the host: how it loads a scene again.</summary>
        public static Action<int> sceneLoader;
        /// <summary>
        /// Always the same scene here, while Unity returns the loaded one; LoadScene only calls the
        /// host's sceneLoader and does nothing while that is unset.
        /// </summary>
        public static Scene GetActiveScene() { return new Scene { name = "Flight", buildIndex = 0 }; }
        public static void LoadScene(int sceneBuildIndex) { sceneLoader?.Invoke(sceneBuildIndex); }
    }
}
