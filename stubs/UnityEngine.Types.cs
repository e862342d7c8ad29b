// Stand-in for the rest of the UnityEngine members that the game's scripts call (values, settings,
// input, plain components) and for UnityEngine.UI, EventSystems and SceneManagement. Plain: nothing is
// drawn, played or simulated; each member keeps the state that the scripts and the host read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3();
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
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

        public static Color white => new Color(1f, 1f, 1f);
    }

    public static class ColorUtility
    {
        public static string ToHtmlStringRGB(Color color)
        {
            return Hex(color.r) + Hex(color.g) + Hex(color.b);
        }

        static string Hex(float channel)
        {
            return ((int)Math.Round(Math.Clamp(channel, 0f, 1f) * 255f)).ToString("X2");
        }
    }

    public static class Random
    {
        // A fixed seed, so that a session plays the same way each time
        static readonly System.Random generator = new System.Random(7);

        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // The host registers what the project's Resources folder would hold
        public static void Register(string path, Object asset)
        {
            assets[path] = asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return assets.TryGetValue(path, out Object asset) ? asset as T : null;
        }
    }

    // Kept for the life of the process
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static void SetInt(string key, int value) => values[key] = value;
        public static int GetInt(string key) => values.GetValueOrDefault(key);
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; }
        public static string productName => "Colour Shooter";
        public static event Action quitting;

        /// <summary>
        /// Unity ends the player after raising quitting, but this stub only prints the line and
        /// raises quitting, and the process keeps running.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("[app] quit");
            quitting?.Invoke();
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("[url] " + url);
        }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        // The keys the host holds down for this frame
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
    }

    public class Material : Object
    {
        public Color color;

        public Material()
        {
        }

        /// <summary>
        /// Copies only the name and colour, whereas Unity's copy constructor copies every property
        /// of the source material.
        /// </summary>
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }

    public class Renderer : Component
    {
        public Material material;

        internal override Component Clone()
        {
            Renderer clone = (Renderer)base.Clone();
            clone.material = new Material(material);
            return clone;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force)
        {
            // Adds the force straight to velocity and ignores mass and time step. Unity's default
            // force mode changes velocity by force times the physics step divided by mass: a force
            // of 10 on a 1 kg body at a 0.02 s step adds 0.2 in Unity but 10 here.
            velocity += force;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Once set, isPlaying stays true, whereas Unity clears it when a non-looping system
        /// finishes.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Sprite : Object
    {
    }

    public class SerializeField : Attribute
    {
    }

    public class Header : Attribute
    {
        public Header(string header)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        float fill = 1f;
        public Sprite sprite;

        public float fillAmount
        {
            get => fill;
            set => fill = value < 0f ? 0f : value > 1f ? 1f : value;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host that loads scenes
        public static Action<string> loader;

        public static void LoadScene(string sceneName) => loader(sceneName);
    }
}
