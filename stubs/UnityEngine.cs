// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI). Unity is a host that can't run here,
// so this plain stand-in holds only the members that the scripts, the start in example/ and the tests call.
// It draws, animates and plays nothing; Engine at the bottom does the engine's own part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events { }
namespace UnityEngine.EventSystems { }

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Text : Component { }
}

namespace UnityEngine
{
    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero = new Vector2(0, 0);
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color white = new Color(1, 1, 1, 1);
    }

    // Placeholder art and sound: a name only.
    public class Sprite { public string name; }
    public class AudioClip { public string name; }

    public enum KeyCode { Escape }

    public class GameObject
    {
        public string name;
        public bool activeSelf = true;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<RectTransform>();
            Engine.objects.Add(this);
        }

        public static GameObject Find(string name)
        {
            // Matches the exact name and only the object's own activeSelf, unlike Unity, which
            // also skips objects under an inactive parent and reads a name containing '/' as a
            // path.
            return Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Engine.Call(component, "Awake");
            return component;
        }

        public void SetActive(bool value)
        {
            // Only sets the flag: unlike Unity, no OnEnable or OnDisable is called.
            activeSelf = value;
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string name { get { return gameObject.name; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Transform parent;
        List<Transform> children = new List<Transform>();

        public void SetParent(Transform newParent)
        {
            parent = newParent;
            // Unlike Unity, the transform stays in its old parent's children, and a null parent
            // throws.
            newParent.children.Add(this);
        }

        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
                found = found?.children.FirstOrDefault(c => c.name == part);
            return found;
        }
    }

    // All objects here are UI: every transform is a RectTransform, placed without scaling.
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;

        public Vector2 position
        {
            get
            {
                Vector2 origin = parent == null ? Vector2.zero : ((RectTransform)parent).position;
                return new Vector2(origin.x + anchoredPosition.x, origin.y + anchoredPosition.y);
            }
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool bStarted;

        /// <summary>
        /// Runs the routine to its first yield at once, as Unity does. A routine started in Start
        /// or Update that yields null is resumed later in that same frame, while Unity waits for
        /// the next frame.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(routine);
        }
    }

    public class Animator : Component
    {
        /// <summary>
        /// Empty, so the value is dropped; Unity stores it as the Animator's parameter.
        /// </summary>
        public void SetBool(string name, bool value) { }
    }

    public class AudioSource : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Debug.Log("Music plays");
        }

        public void Stop()
        {
            isPlaying = false;
            Debug.Log("Music stops");
        }

        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("Sound: " + clip.name);
        }
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keyDown == key;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
        /// <summary>
        /// With no values this throws, unlike Unity, which gives 0.
        /// </summary>
        public static float Min(params float[] values) { return values.Min(); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Application
    {
        public static string loadedLevelName = "";
        public static string dataPath = AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);

        /// <summary>
        /// Only records the name: unlike Unity, no scene is loaded and the current objects stay.
        /// </summary>
        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
            Debug.Log("Load level: " + name);
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Open URL: " + url);
        }

        // Stands for the renderer: writes a blank 1x1 placeholder PNG.
        public static void CaptureScreenshot(string path)
        {
            File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGNgAAAAAgABSK+kcQAAAABJRU5ErkJggg=="));
        }
    }

    // Kept in one text file in dataPath, a "key<TAB>value" line each: read at first use, written by Save.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;

        static string prefsFile { get { return Path.Combine(Application.dataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Prefs()
        {
            if (prefs == null)
                prefs = File.Exists(prefsFile) ? File.ReadAllLines(prefsFile).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
            return prefs;
        }

        public static bool HasKey(string key) { return Prefs().ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? int.Parse(prefs[key]) : defaultValue; }
        public static void SetInt(string key, int value) { Prefs()[key] = value.ToString(); }
        public static string GetString(string key) { return HasKey(key) ? prefs[key] : ""; }
        public static void SetString(string key, string value) { Prefs()[key] = value; }
        public static void DeleteAll() { Prefs().Clear(); }
        public static void Save() { File.WriteAllLines(prefsFile, Prefs().Select(p => p.Key + "\t" + p.Value)); }
    }

    // The engine's own part, which no script calls: the loaded scene's objects, frames, keys and coroutines.
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static KeyCode? keyDown;
        static List<(double time, IEnumerator routine)> waiting = new List<(double, IEnumerator)>();
        static double now;

        public static IEnumerable<MonoBehaviour> Scripts()
        {
            return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        // Destroys the loaded scene's objects (OnDestroy for each script) and drops its coroutines before another level is built.
        public static void NewScene()
        {
            foreach (MonoBehaviour script in Scripts())
                Call(script, "OnDestroy");
            objects.Clear();
            waiting.Clear();
        }

        public static void PressKey(KeyCode key)
        {
            keyDown = key;
        }

        // One frame: Start for each script not yet started, Update for each, then the coroutines that are due.
        public static void RunFrame(float seconds)
        {
            Time.deltaTime = seconds;
            now += seconds;
            IEnumerable<MonoBehaviour> scripts = Scripts();
            foreach (MonoBehaviour script in scripts.Where(s => !s.bStarted))
            {
                script.bStarted = true;
                Call(script, "Start");
            }
            foreach (MonoBehaviour script in scripts)
                Call(script, "Update");
            foreach (var due in waiting.Where(w => w.time <= now).ToList())
            {
                waiting.Remove(due);
                Resume(due.routine);
            }
            keyDown = null;
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
                waiting.Add((now + ((routine.Current as WaitForSeconds)?.seconds ?? 0), routine));
        }

        internal static void Call(object script, string method)
        {
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
        }
    }
}
