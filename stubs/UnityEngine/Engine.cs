// Stands in for the Unity engine (see README.md): the frame loop, scene loading, input, time,
// resources and the small static helpers that the game's scripts call. It is not Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the frames as Unity's player does. The start program registers a builder for each scene
    /// by name and says which keys are held.
    /// </summary>
    public static class Engine
    {
        public const float deltaTime = 0.02f;
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static List<GameObject> objects = new List<GameObject>();
        internal static string sceneName, nextScene;
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        internal static int frameCount;
        internal static float time => frameCount * deltaTime;

        /// <summary>Runs frames with the keys held; they count as pressed on the first one.</summary>
        public static void Run(IEnumerable<KeyCode> keys, int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                held = new HashSet<KeyCode>(keys);
                pressed = i == 0 ? held : new HashSet<KeyCode>();
                Frame();
            }
        }

        static void Frame()
        {
            if (nextScene != null)
            {
                objects.ToList().ForEach(Object.Destroy);
                sceneName = nextScene;
                nextScene = null;
                scenes[sceneName]();
            }
            frameCount++;
            foreach (MonoBehaviour script in Scripts().Where(s => !s.awoken))
            {
                script.awoken = true;
                Send(script, "Awake");
            }
            foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            Scripts().ForEach(s => Send(s, "FixedUpdate"));
            List<Collider2D> boxes = Active().SelectMany(g => g.components.OfType<Collider2D>()).ToList();
            Active().SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList().ForEach(body => body.Move(boxes));
            boxes.Where(box => box.isTrigger).ToList().ForEach(box => box.Trigger(boxes));
            Scripts().ForEach(s => Send(s, "Update"));
            Scripts().ForEach(s => s.RunCoroutines());
            Active().SelectMany(g => g.components).ToList().ForEach(c => c.Tick());
        }

        static List<GameObject> Active() => objects.Where(g => g.activeInHierarchy).ToList();

        static List<MonoBehaviour> Scripts() => Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        // Only scripts on active objects get messages; an exception is printed and the frame goes on.
        internal static void Send(MonoBehaviour script, string message, params object[] args)
        {
            MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || script.destroyed || !script.gameObject.activeInHierarchy)
                return;
            try
            {
                method.Invoke(script, args.Length == 0 ? null : args);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
        }
    }

    public enum KeyCode { Backspace, Return, UpArrow, DownArrow, RightArrow, LeftArrow, F, K }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => Engine.pressed.Contains(key);
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Random
    {
        // Fixed seed, so every run repeats.
        static System.Random generator = new System.Random(1);

        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    public struct LayerMask
    {
        // Unity's built-in layers, then the game's "Platform" as the first user layer.
        static string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Platform" };

        public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);
    }

    /// <summary>
    /// Reads the blank placeholder art in the Resources folder that ships with the game: each
    /// path names a PNG. A GameObject loaded from a sprite shows it and animates through the
    /// numbered sprites beside it, as the game's animation prefabs do.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            if (!File.Exists(file))
                return null;
            Sprite sprite = new Sprite { name = Path.GetFileName(path) };
            if (typeof(T) != typeof(GameObject))
                return sprite as T;
            GameObject prefab = new GameObject(sprite.name, false);
            prefab.AddComponent<SpriteRenderer>().sprite = sprite;
            Animator animator = prefab.AddComponent<Animator>();
            string stem = sprite.name.Substring(0, sprite.name.LastIndexOf('_') + 1);
            for (int i = 0; File.Exists(Path.Combine(Path.GetDirectoryName(file), stem + i + ".png")); i++)
                animator.sprites.Add(new Sprite { name = stem + i });
            return prefab as T;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // Takes effect at the next frame, as in Unity.
        public static void LoadScene(string sceneName) => Engine.nextScene = sceneName;

        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
    }
}
