// Stand-in for the Unity engine: only the members that the scripts, Player and the start call.
// No rendering, physics or sound; Engine runs the frames and loads scene 0 as the engine does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening.Core;

namespace UnityEngine {
    public class Object {
        public string name;

        /// <summary>
        /// A live copy in the scene, with copies of the original's components and their field values.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.localPosition = position;
            foreach (var c in original.components)
            {
                var k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                k.started = false;
                copy.components.Add(k);
            }
            return copy;
        }

        // The object goes at the end of the frame; a second call changes nothing.
        public static void Destroy(GameObject obj) { Engine.destroyed.Add(obj); }

        public static T[] FindObjectsOfType<T>()
        {
            return Engine.scene.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().ToArray();
        }

        public static T FindObjectOfType<T>() { return FindObjectsOfType<T>().FirstOrDefault(); }
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.scene.Add(this);
        }

        // The active scene object of that name, or null.
        public static GameObject Find(string name) { return Engine.scene.FirstOrDefault(g => g.activeSelf && g.name == name); }

        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components)
            {
                Engine.Call(c, methodName, value);
            }
        }
    }

    public class Component : Object {
        public GameObject gameObject;
        internal bool started;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component { }
    public class MonoBehaviour : Behaviour { }

    public class Transform : Component {
        public Vector3 localPosition;
    }

    public class Camera : Behaviour {
        public Color backgroundColor;
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().First(c => c.gameObject.tag == "MainCamera"); }
        }
    }

    public class Material : Object {
        public Color color;
    }

    public class CanvasGroup : Behaviour {
        public float alpha = 1;
    }

    public class AudioClip : Object { }
    public class Font : Object { }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        // No sound device here: the clip is named instead.
        public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound: " + clip.name); }
    }

    public class Collision {
        public GameObject gameObject;
    }

    public struct Color {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r; this.g = g; this.b = b; this.a = a;
        }
        public static readonly Color red = new Color(1, 0, 0);
        public static readonly Color yellow = new Color(1, .92f, .016f);
        public static readonly Color green = new Color(0, 1, 0);
        public static readonly Color blue = new Color(0, 0, 1);
        public static readonly Color black = new Color(0, 0, 0);
        public static readonly Color magenta = new Color(1, 0, 1);
        public static readonly Color grey = new Color(.5f, .5f, .5f);
        public override string ToString() { return string.Format("RGBA({0:0.00}, {1:0.00}, {2:0.00}, {3:0.00})", r, g, b, a); }
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z)
        {
            this.x = x; this.y = y; this.z = z;
        }
        public override string ToString() { return string.Format("({0:0.###}, {1:0.###}, {2:0.###})", x, y, z); }
    }

    public struct Quaternion {
        public static readonly Quaternion identity = new Quaternion();
    }

    public static class Mathf {
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static float MoveTowards(float current, float target, float maxDelta)
        {
            return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
        }
    }

    public static class Random {
        static System.Random random = new System.Random();
        // The upper bound is left out, as in the engine's integer Range.
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Debug {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Time {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    /// <summary>
    /// Kept in memory for the life of the process; a key never set reads 0.
    /// </summary>
    public static class PlayerPrefs {
        static Dictionary<string, int> prefs = new Dictionary<string, int>();
        public static int GetInt(string key) { return prefs.TryGetValue(key, out var value) ? value : 0; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public static class Application {
        // No browser here: the address is printed.
        public static void OpenURL(string url) { Console.WriteLine("open " + url); }
    }

    /// <summary>
    /// Forwards to Active, which is a local platform that keeps nothing until a service activates
    /// itself.
    /// </summary>
    public static class Social {
        static SocialPlatforms.ISocialPlatform active;
        public static SocialPlatforms.ISocialPlatform Active
        {
            get { return active ?? (active = new SocialPlatforms.Local()); }
            set { active = value; }
        }
        public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ReportProgress(string id, double progress, Action<bool> callback) { Active.ReportProgress(id, progress, callback); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
    }

    /// <summary>
    /// The engine's player loop and scene loading; not part of the engine's API. The start
    /// registers its scene builders and calls Frame once a frame.
    /// </summary>
    public static class Engine {
        internal static List<GameObject> scene = new List<GameObject>();
        internal static HashSet<GameObject> destroyed = new HashSet<GameObject>();
        internal static int load = -1;
        static Action[] buildList;

        public static void Start(params Action[] scenes)
        {
            buildList = scenes;
            Load(0);
        }

        // An asset outside the scene: it gets no Start or Update, and Instantiate copies it.
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            scene.Remove(prefab);
            return prefab;
        }

        public static void Frame(float step)
        {
            Time.deltaTime = step * Time.timeScale;
            foreach (var c in Live())
            {
                if (!c.started)
                {
                    c.started = true;
                    Call(c, "Start");
                }
            }
            foreach (var c in Live())
            {
                Call(c, "Update");
            }
            TweenManager.Update(Time.deltaTime);
            foreach (var c in Live())
            {
                Call(c, "OnGUI");
            }
            scene.RemoveAll(destroyed.Contains);
            destroyed.Clear();
            if (load >= 0)
            {
                Load(load);
            }
        }

        // Every scene object goes and the scene is built again; statics keep their values.
        static void Load(int index)
        {
            scene.Clear();
            destroyed.Clear();
            load = -1;
            buildList[index]();
        }

        static List<Component> Live()
        {
            return scene.Where(g => g.activeSelf).SelectMany(g => g.components).ToList();
        }

        // Finds the method by name whatever its access; an exception is logged, as the engine does.
        internal static void Call(Component c, string method, params object[] args)
        {
            var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        // Done at the end of the frame; several calls in one frame load once.
        public static void LoadSceneAsync(int sceneBuildIndex) { Engine.load = sceneBuildIndex; }
    }
}

namespace UnityEngine.UI {
    public class Graphic : Behaviour {
        public Color color = new Color(1, 1, 1);
    }
    public class Image : Graphic { }
    public class Text : Graphic {
        public string text = "";
        public Font font;
    }
}

namespace UnityEngine.Analytics {
    public static class Analytics {
        // The last event of each name.
        public static Dictionary<string, IDictionary<string, object>> events = new Dictionary<string, IDictionary<string, object>>();
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            events[customEventName] = eventData;
            Console.WriteLine("analytics: " + customEventName + " " + string.Join(", ", eventData.Select(d => d.Key + " " + d.Value)));
        }
    }
}

namespace UnityEngine.SocialPlatforms {
    public interface ILocalUser {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string id, double progress, Action<bool> callback);
        void ShowLeaderboardUI();
        void ShowAchievementsUI();
    }

    // The platform with no service behind it: it keeps nothing and every answer is false.
    class Local : ISocialPlatform, ILocalUser {
        public ILocalUser localUser { get { return this; } }
        public void Authenticate(Action<bool> callback) { callback(false); }
        public void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
        public void ReportProgress(string id, double progress, Action<bool> callback) { callback(false); }
        public void ShowLeaderboardUI() { }
        public void ShowAchievementsUI() { }
    }
}

namespace UnityStandardAssets.ImageEffects {
    // GameManager and PlatformLogiv import this namespace and use nothing in it.
    class Imported { }
}
