// Stand-in for the Unity engine: time, screen, application, input, resources, assets, audio,
// colliders, scenes, and the host surface through which a test or the start example plays the
// engine's part (stepping frames, registering prefabs, holding keys, choosing the save folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    public static class Application
    {
        public static string persistentDataPath = Path.GetTempPath();
        public static bool quitRequested { get; internal set; }

        /// <summary>Sends OnApplicationQuit to every behaviour, as Unity does on quitting.</summary>
        public static void Quit()
        {
            quitRequested = true;
            foreach (MonoBehaviour mb in Scene.AllObjects().OfType<MonoBehaviour>().ToList()) mb.Call("OnApplicationQuit");
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        /// <summary>The keys the host holds down.</summary>
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldLastFrame.Contains(key);
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Sprite : Object
    {
        public Rect rect { get; } = new Rect(0, 0, 100, 100);
    }

    public class Font : Object { }

    public static class Resources
    {
        /// <summary>Folder of the shipped text assets; by default "Resources" beside the program.</summary>
        public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

        /// <summary>Makes the object a prefab asset at that path: it leaves the scene, as an asset is not in one.</summary>
        public static void Register(string path, Object prefab)
        {
            prefabs[path] = prefab;
            GameObject go = prefab as GameObject ?? (prefab as Component)?.gameObject;
            if (go != null) Scene.roots.Remove(go.transform.root);
        }
        public static void ClearRegistered() { prefabs.Clear(); }

        public static Object Load(string path) => Load<Object>(path);

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(Sprite)) return new Sprite { name = path.Split('/').Last() } as T;
            if (typeof(T) == typeof(Font)) return new Font { name = path.Split('/').Last() } as T;
            if (typeof(T) == typeof(TextAsset))
            {
                string file = Path.Combine(folder, path + ".txt");
                return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = path.Split('/').Last() } as T : null;
            }
            if (!prefabs.TryGetValue(path, out Object prefab)) return null;
            if (prefab is T t) return t;
            GameObject go = prefab as GameObject ?? (prefab as Component)?.gameObject;
            return go?.GetComponent<T>();
        }

        /// <summary>Objects of the scene, inactive ones too.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Scene.AllObjects().OfType<T>().ToArray();
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    /// <summary>The host's part: steps frames of the game and starts scenes afresh.</summary>
    public static class Host
    {
        /// <summary>One frame: Start where due, Update, the coroutines, then the end-of-frame destroys.</summary>
        public static void Frame(float seconds = 0.02f)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour mb in Running())
            {
                if (!mb.started)
                {
                    mb.started = true;
                    mb.Call("Start");
                }
            }
            foreach (MonoBehaviour mb in Running()) mb.Call("Update");
            foreach (MonoBehaviour mb in Running())
                foreach (Coroutine c in mb.coroutines.ToList()) c.Tick(Time.deltaTime);
            Scene.FlushDestroyed();
            Input.heldLastFrame.Clear();
            Input.heldLastFrame.UnionWith(Input.held);
        }

        /// <summary>Frames of the given length until the game time has run on that many seconds.</summary>
        public static void Run(float seconds, float frame = 0.02f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += frame) Frame(frame);
        }

        static List<MonoBehaviour> Running() =>
            Scene.AllObjects().OfType<MonoBehaviour>().Where(mb => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy).ToList();

        /// <summary>Destroys every object, kept ones too, and resets time, keys and prefabs: a fresh start.</summary>
        public static void Reset()
        {
            foreach (Transform root in Scene.roots.ToList()) Scene.DestroyTree(root.gameObject);
            Scene.pendingDestroy.Clear();
            Resources.ClearRegistered();
            Input.held.Clear();
            Input.heldLastFrame.Clear();
            Time.timeScale = 1;
            Time.time = 0;
            Application.quitRequested = false;
            SceneManagement.SceneManager.loaded.Clear();
        }
    }
}

namespace UnityEngine.U2D
{
    /// <summary>Gives a blank placeholder sprite of the name asked for.</summary>
    public class SpriteAtlas : Object
    {
        public Sprite GetSprite(string spriteName) => new Sprite { name = spriteName };
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scenes asked for, in order; no scene file exists.</summary>
        public static readonly List<string> loaded = new List<string>();

        /// <summary>Records the name; the current scene's objects but the DontDestroyOnLoad ones go at the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            foreach (Transform root in Scene.roots)
                if (!root.gameObject.keep) Scene.pendingDestroy.Add(root.gameObject);
            loaded.Add(sceneName);
        }
    }
}
