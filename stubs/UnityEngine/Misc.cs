// Stand-in for the rest of the Unity engine that the scripts use: Application, Debug, PlayerPrefs
// (kept in a file under persistentDataPath), Screen, the inspector attributes, physics components
// (no simulation), meshes, materials, sprites, renderers, audio and layer names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "game-data");

        /// <summary>Settable here, so that the example and tests choose where progress is kept.</summary>
        public static string persistentDataPath
        {
            get => dataPath;
            set
            {
                dataPath = value;
                Directory.CreateDirectory(value);
                PlayerPrefs.Unload();
            }
        }

        public static string bundleIdentifier = "com.example.game";

        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Debug
    {
        /// <summary>
        /// This is always true here. In Unity it is true only in the Editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild => true;
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogErrorFormat(string format, params object[] args) => Console.WriteLine("Error: " + string.Format(format, args));
        public static void DrawRay(Vector3 start, Vector3 direction) { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, int> Values => values ??= File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        internal static void Unload() => values = null;

        public static void SetInt(string key, int value) => Values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll() => Values.Clear();
        /// <summary>
        /// Only Save writes the file. Unity also writes PlayerPrefs to disk when the application
        /// quits, which Engine.Quit does not do.
        /// </summary>
        public static void Save() => File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] : "";
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public readonly string menuItem;
        public ContextMenu(string itemName) => menuItem = itemName;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Component { }

    public class WheelCollider : Collider { }

    public class Collision
    {
        readonly Collider collider;
        public Collision(Collider collider) => this.collider = collider;
        public GameObject gameObject => collider.gameObject;
    }

    public class Mesh : Object { }
    public class Material : Object { }
    public class Sprite : Object { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        /// <summary>
        /// This gives the shared material itself. Unity's getter makes and returns a copy used by
        /// this renderer alone.
        /// </summary>
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public class AudioSource : Behaviour
    {
        public void Play() { }
    }
}
