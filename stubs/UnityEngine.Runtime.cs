// Stand-in for Unity's runtime services (time, input, screen, application, PlayerPrefs, Resources, maths, physics, audio, textures, Social, the Android bridge): written for this game, not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        N
    }

    public enum ForceMode
    {
        Acceleration,
        Impulse
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        IPhonePlayer,
        LinuxPlayer
    }

    public enum TextureFormat
    {
        RGB24
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Input
    {
        public static bool touching;
        public static Vector3 mousePosition;
        public static Vector3 acceleration;
        static HashSet<string> pressed = new HashSet<string>();

        /// <summary>
        /// Only button 0 ever reads as held, and only while the touching flag is set; Unity also
        /// reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && touching;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return pressed.Contains(key.ToString());
        }

        public static void Press(string name)
        {
            pressed.Add(name);
        }

        internal static bool IsButtonDown(string name)
        {
            return pressed.Contains(name);
        }

        internal static void EndFrame()
        {
            pressed.Clear();
        }

        internal static void Release()
        {
            touching = false;
            pressed.Clear();
            acceleration = Vector3.zero;
        }
    }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            // Always LinuxPlayer, whatever the host, where Unity reports the platform actually
            // running.
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static int loadedLevel
        {
            get { return Engine.loadedLevel; }
        }

        public static void LoadLevel(int index)
        {
            Engine.RequestLoad(index);
        }

        public static void LoadLevel(string name)
        {
            Engine.RequestLoad(name);
        }

        public static void OpenURL(string url)
        {
            // Only logs the URL; Unity opens it.
            Debug.Log("Application.OpenURL " + url);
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
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    string path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
                    if (!string.IsNullOrEmpty(path) && File.Exists(path))
                    {
                        foreach (string[] line in File.ReadAllLines(path).Select(l => l.Split(' ', 3)).Where(l => l.Length == 3))
                        {
                            values[line[1]] = line[0] == "int" ? int.Parse(line[2]) : line[2];
                        }
                    }
                }
                return values;
            }
        }

        internal static void Reset()
        {
            values = null;
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            string path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
            if (!string.IsNullOrEmpty(path))
            {
                // The whole store is rewritten to the file on every set, while Unity writes prefs
                // to disk on Save or on quit.
                File.WriteAllLines(path, values.Select(p => (p.Value is int ? "int " : "string ") + p.Key + " " + p.Value));
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object value) && value is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset)
        {
            asset.name = asset.name ?? path;
            assets[path] = asset;
            if (asset is GameObject g)
            {
                Engine.MarkAsset(g);
            }
        }

        public static Object Load(string path)
        {
            return assets.TryGetValue(path, out Object asset) ? asset : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }

        internal float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (a - b).magnitude;
        }

        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            float ma = a.magnitude;
            float mb = b.magnitude;
            if (ma < 1e-5f || mb < 1e-5f)
            {
                return a + (b - a) * t;
            }
            Vector3 na = a * (1 / ma);
            Vector3 nb = b * (1 / mb);
            // Unlike Unity's Slerp, t is not clamped to 0..1 here, so values outside that range
            // extrapolate.
            float dot = Math.Clamp(na.x * nb.x + na.y * nb.y + na.z * nb.z, -1, 1);
            Vector3 across = nb - na * dot;
            float angle = (float)Math.Acos(dot) * t;
            Vector3 direction = across.magnitude < 1e-5f ? na : na * (float)Math.Cos(angle) + across * ((float)Math.Sin(angle) / across.magnitude);
            return direction * (ma + (mb - ma) * t);
        }

        public override string ToString()
        {
            return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red
        {
            get { return new Color(1, 0, 0, 1); }
        }
    }

    public struct Rect
    {
        /// <summary>
        /// The arguments are discarded; Unity's Rect keeps them.
        /// </summary>
        public Rect(float x, float y, float width, float height)
        {
        }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            // Mass is ignored: an impulse adds the force straight to velocity, which matches Unity
            // only for a mass of 1.
            velocity = velocity + (mode == ForceMode.Impulse ? force : force * Time.deltaTime);
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode)
        {
            Vector3 forward = transform.forward;
            Vector3 right = new Vector3(forward.z, 0, -forward.x);
            AddForce(right * force.x + new Vector3(0, force.y, 0) + forward * force.z, mode);
        }
    }

    public class Collider : Component
    {
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class AudioSource : Component
    {
        public void Stop()
        {
            Debug.Log("AudioSource.Stop");
        }

        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("AudioSource.PlayOneShot " + clip.name + (AudioListener.pause ? " (listener paused)" : ""));
        }
    }

    public class Texture2D : Object
    {
        int width;
        int height;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Copies no pixels, so EncodeToPNG yields an image of the right size whose content was
        /// never read from the screen.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            return BigGustave.PngBuilder.Create(width, height, false).Save();
        }
    }

    public static class Social
    {
        public static void ShowLeaderboardUI()
        {
            Debug.Log("Social.ShowLeaderboardUI");
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        string description;

        public AndroidJavaObject(string className, params object[] args)
        {
            description = "new " + className + "(" + string.Join(", ", args) + ")";
        }

        internal AndroidJavaObject(string description)
        {
            this.description = description;
        }

        public T GetStatic<T>(string fieldName)
        {
            string field = description + "." + fieldName;
            return (T)(typeof(T) == typeof(string) ? field : (object)new AndroidJavaObject(field));
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("Android: " + description + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            // Nothing reaches Java; the call is only logged and the default of T comes back.
            return default(T);
        }

        public override string ToString()
        {
            return description;
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
