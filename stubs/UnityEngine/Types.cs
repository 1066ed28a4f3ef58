// Stand-in for the rest of the Unity engine (UnityEngine): maths, time, input, screen,
// application, saves, JSON, the web request, animation and the plain components the game uses.
// Only the members that the scripts and the host call are here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;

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
        public static Vector3 negativeInfinity { get { return new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity); } }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
        }
    }

    /// <summary>A rotation kept as its Euler angles, each in [0, 360) as Unity reports them.</summary>
    public struct Quaternion
    {
        private Vector3 angles;

        public Vector3 eulerAngles { get { return angles; } }

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { angles = new Vector3(Wrap(x), Wrap(y), Wrap(z)) };
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        /// <summary>Turns each angle the shorter way round, as Unity's blend does for small turns.</summary>
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            return Euler(Turn(a.angles.x, b.angles.x, t), Turn(a.angles.y, b.angles.y, t), Turn(a.angles.z, b.angles.z, t));
        }

        private static float Turn(float from, float to, float t)
        {
            return from + Mathf.Lerp(0, Wrap(to - from + 180f) - 180f, t);
        }

        private static float Wrap(float angle)
        {
            angle %= 360f;
            return angle < 0 ? angle + 360f : angle;
        }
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
        public static Color cyan { get { return new Color(0, 1, 1); } }
        public static Color clear { get { return new Color(0, 0, 0, 0); } }

        public static Color HSVToRGB(float h, float s, float v)
        {
            float sector = (h * 6f) % 6f;
            int i = (int) sector;
            float f = sector - i, p = v * (1 - s), q = v * (1 - s * f), t = v * (1 - s * (1 - f));
            switch (i)
            {
                case 0: return new Color(v, t, p);
                case 1: return new Color(q, v, p);
                case 2: return new Color(p, v, t);
                case 3: return new Color(p, q, v);
                case 4: return new Color(t, p, v);
                default: return new Color(v, p, q);
            }
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t)
        {
            t = Math.Max(0f, Math.Min(1f, t));
            return a + (b - a) * t;
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>Whole numbers from min up to, not including, max.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * (random.Next(0, 16777217) / 16777216f);
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1f;
    }

    public static class Screen
    {
        /// <summary>
        /// Always 1000 in this stub, whereas Unity returns the current screen or window height in
        /// pixels.
        /// </summary>
        public static int height { get { return 1000; } }
    }

    public enum TouchPhase
    {
        Began, Moved, Stationary, Ended, Canceled
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        private static Touch? touch;

        public static Vector3 mousePosition;
        public static int touchCount { get { return touch.HasValue ? 1 : 0; } }
        public static Touch[] touches { get { return touch.HasValue ? new[] { touch.Value } : new Touch[0]; } }

        /// <summary>One finger, as the host reads it; the mouse position follows it.</summary>
        public static void SetTouch(TouchPhase phase, Vector2 position)
        {
            touch = new Touch { phase = phase, position = position };
            mousePosition = position;
        }

        internal static void EndFrame()
        {
            if (!touch.HasValue) return;
            TouchPhase phase = touch.Value.phase;
            if (phase == TouchPhase.Ended) touch = null;
            else SetTouch(TouchPhase.Stationary, touch.Value.position);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// A fixed string in this stub, whereas Unity returns the product name set in the project's
        /// player settings.
        /// </summary>
        public static string productName { get { return "Pharmacy"; } }

        /// <summary>Set by Quit; the host ends the program when it sees it.</summary>
        public static bool quitRequested;

        public static void Quit()
        {
            quitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // Only prints the URL to the console, whereas Unity hands it to the system to open.
            Console.WriteLine("Application.OpenURL " + url);
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    /// <summary>Saves kept in a small file, so they survive a restart.</summary>
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";
        private static Dictionary<string, string> values;

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(path))
                    {
                        foreach (string line in File.ReadAllLines(path).Where(l => l.Contains("\t")))
                        {
                            values[line.Substring(0, line.IndexOf('\t'))] = line.Substring(line.IndexOf('\t') + 1);
                        }
                    }
                }
                return values;
            }
        }

        private static void Set(string key, string value)
        {
            if (value == null) Values.Remove(key);
            else Values[key] = value;
            // The whole file is rewritten on each change, whereas Unity keeps changes in memory
            // until PlayerPrefs.Save is called or the application quits.
            File.WriteAllLines(path, Values.Select(p => p.Key + "\t" + p.Value));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key) { return HasKey(key) ? int.Parse(Values[key], CultureInfo.InvariantCulture) : 0; }
        public static float GetFloat(string key) { return HasKey(key) ? float.Parse(Values[key], CultureInfo.InvariantCulture) : 0f; }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void DeleteKey(string key) { Set(key, null); }

        public static void DeleteAll()
        {
            Values.Clear();
            Set("", null);
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            try
            {
                // Uses Newtonsoft.Json, which also fills properties and matches names without
                // regard to case, unlike Unity's JsonUtility, which fills serializable fields by
                // exact name.
                return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
            }
            catch (Newtonsoft.Json.JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
        }
    }

    /// <summary>A real HTTP GET, finished in its constructor; http_proxy is honoured.</summary>
    public sealed class WWW : IDisposable
    {
        public string text { get; private set; }
        public string error { get; private set; }

        public WWW(string url)
        {
            try
            {
                // The request runs to completion, blocking for up to 10 seconds, before the
                // constructor returns, whereas Unity's WWW starts the download and fills text
                // later, once isDone turns true.
                HttpWebRequest request = (HttpWebRequest) WebRequest.Create(url);
                string proxy = Environment.GetEnvironmentVariable("http_proxy");
                request.Proxy = string.IsNullOrEmpty(proxy) ? null : new WebProxy(proxy);
                request.Timeout = 10000;
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    text = reader.ReadToEnd();
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s);
        }

        public void Dispose()
        {
        }
    }

    public struct NetworkPlayer
    {
        public string ipAddress;
    }

    public static class Network
    {
        public static NetworkPlayer player
        {
            get
            {
                IPAddress address = Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
                return new NetworkPlayer { ipAddress = (address ?? IPAddress.Loopback).ToString() };
            }
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The OS version string takes the place of the model here, whereas Unity reports the
        /// device's model name.
        /// </summary>
        public static string deviceModel { get { return Environment.OSVersion.ToString(); } }
        /// <summary>
        /// The machine name here, whereas Unity returns an identifier derived from the hardware.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }

    public sealed class Sprite : Object
    {
    }

    public class Material : Object
    {
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string property, Color color)
        {
            colors[property] = color;
        }

        public Color GetColor(string property)
        {
            Color color;
            colors.TryGetValue(property, out color);
            return color;
        }

        internal override Object Clone()
        {
            Material copy = (Material) base.Clone();
            copy.colors = new Dictionary<string, Color>(colors);
            return copy;
        }
    }

    public class MeshRenderer : Component
    {
        public Material material;

        /// <summary>
        /// Returns the same object as material, whereas in Unity reading material makes a copy for
        /// that renderer, so the two then differ.
        /// </summary>
        public Material sharedMaterial { get { return material; } }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class RectTransform : Component
    {
        public Vector2 anchorMin, anchorMax, pivot;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); }
        }
    }

    /// <summary>
    /// Records triggers and bools; an animation event registered for a trigger calls the object's
    /// method of that name once the clip has played.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly List<Tuple<string, float, string>> events = new List<Tuple<string, float, string>>();
        private List<KeyValuePair<float, string>> pending = new List<KeyValuePair<float, string>>();
        public List<string> triggers = new List<string>();
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void AddEvent(string trigger, float seconds, string method)
        {
            events.Add(Tuple.Create(trigger, seconds, method));
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            foreach (Tuple<string, float, string> clip in events.Where(e => e.Item1 == name))
            {
                pending.Add(new KeyValuePair<float, string>(Time.time + clip.Item2, clip.Item3));
            }
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        internal void Step()
        {
            foreach (KeyValuePair<float, string> due in pending.Where(p => p.Key <= Time.time).ToList())
            {
                pending.Remove(due);
                foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>().ToList()) script.SendMessage(due.Value);
            }
        }

        internal override void Copied(Func<object, object> remap)
        {
            pending = new List<KeyValuePair<float, string>>();
            triggers = new List<string>();
            bools = new Dictionary<string, bool>();
        }
    }
}
