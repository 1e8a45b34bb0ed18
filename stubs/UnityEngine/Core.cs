// Stand-in for the Unity engine: time, input, maths, logging, the application and the attributes.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Members here number from zero in order, whereas Unity's KeyCode gives each key its own
        /// fixed value, such as the character code for letters.
        /// </summary>
        None, Escape, Return, Space, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    /// <summary>The keys pressed this frame, as EngineLoop.Frame was given them.</summary>
    public static class Input
    {
        internal static KeyCode[] keysDown = new KeyCode[0];

        public static bool anyKeyDown => keysDown.Length > 0;

        public static bool GetKeyDown(KeyCode key) => Array.IndexOf(keysDown, key) >= 0;
    }

    public static class Mathf
    {
        public static float Max(float a, float b) => Math.Max(a, b);

        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);

        public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>From min to max, max excluded.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("[Log] " + message);

        public static void LogError(object message) => Console.WriteLine("[Error] " + message);
    }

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

        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public enum SystemLanguage
    {
        Arabic, Chinese, Czech, Danish, Dutch, English, Finnish, French, German, Greek, Hungarian, Italian,
        Japanese, Korean, Norwegian, Polish, Portuguese, Russian, Spanish, Swedish, Turkish, Ukrainian, Unknown
    }

    public enum NetworkReachability
    {
        NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>Raised by Quit; the host ends then.</summary>
        public static event Action quitting;

        /// <summary>The folder named by PERSISTENT_DATA_PATH, else one under the user's data; it always exists.</summary>
        public static string persistentDataPath
        {
            get
            {
                // Unity builds this path from the company and product names and reads no
                // environment variable.
                var path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");

                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BitGame");

                return Directory.CreateDirectory(path).FullName;
            }
        }

        /// <summary>The language of the current UI culture.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var culture = CultureInfo.CurrentUICulture;

                return Enum.TryParse((culture.IsNeutralCulture ? culture : culture.Parent).EnglishName, out SystemLanguage language) ? language : SystemLanguage.Unknown;
            }
        }

        /// <summary>The score server is on this machine, so the network is always reached.</summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>
        /// Unity hands the URL to the system to open; here it is only printed.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("[Application] Open URL " + url);

        public static void Quit()
        {
            Console.WriteLine("[Application] Quit");
            quitting?.Invoke();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// Min and max are dropped, whereas Unity's RangeAttribute keeps them for the inspector
        /// slider.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }

        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    public class Sprite : Object
    {
    }

    /// <summary>Keeps the state it was last told to play.</summary>
    public class Animator : Behaviour
    {
        public string state { get; private set; }

        public void Play(string stateName) => state = stateName;

        /// <summary>
        /// Layer and normalized time are ignored; only the state name is kept.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
    }
}
