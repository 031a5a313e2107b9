// Stand-in for the game engine's plain types and services (maths, time, input, screen, log,
// application, camera, audio, immediate-mode GUI, VR): the members the game's scripts use. There
// is no window, renderer or sound device: the camera, GUI and audio keep their values only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
        public static Color black { get { return new Color(0, 0, 0); } }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    public struct Rect
    {
        /// <summary>
        /// The arguments are dropped in this stub; Unity's Rect keeps its position and size.
        /// </summary>
        public Rect(float x, float y, float width, float height)
        {
        }
    }

    public static class Mathf
    {
        public static int Min(int a, int b) { return Math.Min(a, b); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static int Max(int a, int b) { return Math.Max(a, b); }
        public static float Max(float a, float b) { return Math.Max(a, b); }
        public static int Clamp(int v, int min, int max) { return Math.Min(Math.Max(v, min), max); }
        public static float Clamp(float v, float min, float max) { return Math.Min(Math.Max(v, min), max); }
        public static float Abs(float v) { return Math.Abs(v); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        /// <summary>
        /// Makes the draws repeatable (the tests seed it).
        /// </summary>
        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }

        /// <summary>
        /// NextDouble never gives 1 here, while Unity's value can be 1 as well as 0.
        /// </summary>
        public static float value { get { return (float)random.NextDouble(); } }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do
                {
                    v = new Vector3(value * 2 - 1, value * 2 - 1, value * 2 - 1);
                }
                while (v.x * v.x + v.y * v.y + v.z * v.z > 1);
                return v;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// This is the frame clock here and stands still within a frame; Unity reads its value from
        /// the real clock each time.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeScale = 1f;

        internal static void Advance(float seconds)
        {
            deltaTime = seconds * timeScale;
            time += deltaTime;
            unscaledTime += seconds;
        }
    }

    public struct Resolution
    {
        public int width, height;

        public override string ToString()
        {
            return width + " x " + height;
        }
    }

    public static class Screen
    {
        public static int width = 1024;
        public static int height = 768;
        public static bool fullScreen = true;

        public static Resolution[] resolutions
        {
            get
            {
                // This stub gives a fixed list; Unity lists the display's own modes.
                return new[] { new Resolution { width = 800, height = 600 }, new Resolution { width = 1024, height = 768 }, new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } };
            }
        }

        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
            fullScreen = full;
            Debug.Log("Screen " + w + " x " + h + (full ? " full screen" : " windowed"));
        }
    }

    public enum KeyCode
    {
        None, A, B, E, G, H, I, J, K, M, O, P, Q, T, U, X, Y,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Period, Comma, RightShift, LeftAlt
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>();

        internal static void Press(KeyCode[] keys)
        {
            held.UnionWith(keys);
        }

        internal static void EndFrame()
        {
            held.Clear();
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            // This reads the same set as GetKey, and that set is cleared each frame; Unity's
            // GetKeyDown is true only in the frame a key goes down, and GetKey in each frame it is
            // held.
            return held.Contains(key);
        }
    }

    public static class Debug
    {
        /// <summary>
        /// False: the start is a released build. Only a test sets it.
        /// </summary>
        public static bool isDebugBuild { get; set; }

        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public enum RuntimePlatform
    {
        Android
    }

    public static class Application
    {
        /// <summary>
        /// This stub always gives Android; Unity reports the platform the game runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string loadedLevelName { get; internal set; }
        public static int targetFrameRate;

        /// <summary>
        /// The folder of PERSISTENT_DATA_PATH, else one under the user's local data.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "persistent");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// The level is loaded at the end of the frame.
        /// </summary>
        public static void LoadLevel(string name)
        {
            Engine.RequestLevel(name);
        }

        public static void OpenURL(string url)
        {
            // This stub only prints the link; Unity opens it.
            Console.WriteLine("OpenURL " + url);
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 384;
        public int cullingMask = -1;
        public Color backgroundColor;
        public RenderTexture targetTexture;

        public static Camera[] allCameras
        {
            get { return Engine.SceneObjects().Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).Where(c => c != null && c.enabled).ToArray(); }
        }

        /// <summary>
        /// An orthographic camera: the screen's height spans twice orthographicSize.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / Screen.height;
            return transform.position + new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);
        }
    }

    public static class LayerMask
    {
        // The project's layers: the engine's own, then the quest's in the first user layer.
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Fuck" };

        public static int NameToLayer(string name)
        {
            return Array.IndexOf(layers, name);
        }
    }

    public static class GUIUtility
    {
        /// <summary>
        /// This does nothing here; Unity scales the GUI matrix around the pivot.
        /// </summary>
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
        {
        }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect area) { }
        public static void EndArea() { }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static void BeginVertical() { }
        public static void EndVertical() { }
        public static void FlexibleSpace() { }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;
        public int timeSamples;
        /// <summary>
        /// This stub plays nothing and timeSamples never moves; Unity starts the clip.
        /// </summary>
        public void Play()
        {
        }

        public void Stop()
        {
            timeSamples = 0;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    /// <summary>
    /// A trigger box around its object's position (the stand-in's one shape), of the size given.
    /// </summary>
    public class Collider : Component
    {
        public Vector3 size = Vector3.one;
    }

    public class RenderTexture : Object
    {
    }

    public static class Cursor
    {
        public static bool visible = true;
    }
}

namespace UnityEngine.VR
{
    public static class VRSettings
    {
        public static bool enabled;
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// The engine's uGUI namespace; the scripts import it and use none of it.
    /// </summary>
    internal static class Namespace
    {
    }
}
