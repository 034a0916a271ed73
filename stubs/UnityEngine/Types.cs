// Stand-in for the Unity engine (the host program, not rebuilt here): values, assets, logging and
// the declarations UniRx's Unity parts name. Resources are read from the Resources/ folder beside
// the program: a TextAsset is <path>.<any extension>, a prefab is <path>.prefab naming one
// component type per line (an empty file is a blank placeholder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Always true in this stub; Unity gives false in a player built without the development
        /// option.
        /// </summary>
        public static bool isDebugBuild => true;
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Mathf
    {
        public static float Min(float a, float b) => Math.Min(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Clamp01(float v) => Math.Clamp(v, 0f, 1f);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// The upper end is never returned here, since NextDouble stays below 1, while Unity's
        /// float Range can return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Application
    {
        static string path;
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static string persistentDataPath
        {
            get => path ?? (path = Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "persistent")).FullName);
            // Unity's persistentDataPath has no setter; this one lets a caller point it at another
            // folder.
            set => path = value;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        internal static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>
        /// Only GameObject and TextAsset load here: any other T reads the file as a TextAsset,
        /// which the cast turns into null, where Unity would load that asset type.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!loaded.TryGetValue(typeof(T).Name + path, out var asset))
                loaded[typeof(T).Name + path] = asset = LoadFile(Folder, path, typeof(T));
            return asset as T;
        }

        internal static Object LoadFile(string folder, string path, Type type)
        {
            var dir = Path.Combine(folder, Path.GetDirectoryName(path));
            var name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            var files = Directory.GetFiles(dir, name + ".*").Where(f => Path.GetFileNameWithoutExtension(f) == name);
            if (type == typeof(GameObject))
            {
                var prefab = files.FirstOrDefault(f => f.EndsWith(".prefab"));
                if (prefab == null) return null;
                var go = new GameObject(name, true, true);
                foreach (var line in File.ReadAllLines(prefab).Select(l => l.Trim()).Where(l => l.Length > 0))
                    go.AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(line)).First(t => t != null));
                return go;
            }
            var text = files.FirstOrDefault(f => !f.EndsWith(".prefab"));
            return text == null ? null : new TextAsset(File.ReadAllText(text)) { name = name };
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Engine.Components(true).OfType<T>().ToArray();
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    // An asset bundle is a folder of assets named as in Resources.
    public class AssetBundle : Object
    {
        string folder;
        public static AssetBundle LoadFromFile(string path) => Directory.Exists(path) ? new AssetBundle { folder = path, name = Path.GetFileName(path) } : null;
        public bool Contains(string name) => LoadAsset<GameObject>(name) != null || LoadAsset<TextAsset>(name) != null;
        public T LoadAsset<T>(string name) where T : Object => Resources.LoadFile(folder, name, typeof(T) == typeof(GameObject) ? typeof(GameObject) : typeof(TextAsset)) as T;
    }

    public class AudioClip : Object { }
    public class AnimationCurve { }
    public class Camera : Behaviour { }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Does nothing in this stub; Unity's sets the named trigger parameter on the animator.
        /// </summary>
        public void SetTrigger(string name) { }
    }

    public struct AnimatorStateInfo { }
    public class Collision { }
    public class Collision2D { }
    public class Collider : Component { }
    public class Collider2D : Behaviour { }
    public class Joint2D : Behaviour { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
        /// <summary>
        /// An exact comparison here; Unity's == treats vectors within a small distance of each
        /// other as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && v == this;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Vector4 { public float x, y, z, w; }
    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity => new Quaternion { w = 1 };
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Bounds { public Vector3 center, extents; }
    public class WWW : YieldInstruction { }
    public class AsyncOperation : YieldInstruction { }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color clear => new Color(0, 0, 0, 0);
        public static Color white => new Color(1, 1, 1, 1);
    }

    public struct Color32 { public byte r, g, b, a; }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
    public abstract class PropertyAttribute : Attribute { }
}
