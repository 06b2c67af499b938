// Stand-in for Unity (not the engine): the player loop, scene loading and the host's input calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Runs the scenes of the build list a frame at a time for a host.</summary>
    public static class Player
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<Object> destroying = new List<Object>();
        internal static int nextScene = -1;
        internal static AsyncOperation loading;
        static Action[] scenes;
        static bool building;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Opens the PlayerPrefs file (none keeps them in memory) and loads scene 0.</summary>
        public static void Boot(Action[] buildList, string prefsFile)
        {
            scenes = buildList;
            PlayerPrefs.Open(prefsFile);
            Time.time = 0;
            Input.touch = null;
            loading = null;
            Load(0);
        }

        public static IEnumerable<GameObject> active => objects.Where(o => o.activeInHierarchy).ToList();

        /// <summary>Runs one frame: pending Starts, then every Update, then destroys and scene loads.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (Component c in components.ToArray())
                if (Live(c) && !c.started)
                {
                    c.started = true;
                    Send(c, "Start");
                }
            foreach (Component c in components.ToArray())
                if (Live(c) && c.started)
                    Send(c, "Update");
            Input.touch = null;
            // Only GameObjects queued here are torn down. Any other Object queued for destruction
            // is dropped by the Clear below and stays live, unlike Unity, where destroying a
            // component removes it from its object.
            foreach (Object o in destroying.ToArray())
                if (o is GameObject g)
                    Kill(g);
            destroying.Clear();
            if (loading != null && loading.allowSceneActivation)
            {
                nextScene = loading.index;
                loading = null;
            }
            if (nextScene >= 0)
                Load(nextScene);
        }

        /// <summary>Holds one touch for the next frame.</summary>
        public static void Touch(TouchPhase phase, Vector2 position) => Input.touch = new Touch { phase = phase, position = position };

        /// <summary>Clicks the named button if it is active in the hierarchy and interactable.</summary>
        public static bool Press(string name)
        {
            var button = active.Select(o => o.GetComponent<UI.Button>()).FirstOrDefault(b => b != null && b.name == name && b.interactable);
            if (button == null)
                return false;
            Catch(button.onClick.Invoke);
            return true;
        }

        public static IEnumerable<string> pressable => active.Select(o => o.GetComponent<UI.Button>()).Where(b => b != null && b.interactable).Select(b => b.name);

        internal static void Print(string line) => Console.WriteLine(line);

        static bool Live(Component c) => c.awoken && !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

        /// <summary>Awake for every component of an active object that has not had it yet.</summary>
        internal static void Wake()
        {
            if (building)
                return;
            foreach (Component c in components.ToArray())
                if (!c.awoken && !c.destroyed && c.gameObject.activeInHierarchy)
                {
                    c.awoken = true;
                    Send(c, "Awake");
                }
        }

        /// <summary>Calls a message method by name, private ones too; an exception is printed as one line.</summary>
        internal static void Send(Component c, string message)
        {
            var key = (c.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo m))
                messages[key] = m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m != null)
                Catch(() => m.Invoke(c, null));
        }

        static void Catch(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                    e = e.InnerException;
                Print(e.GetType().Name + ": " + e.Message + " at " + e.StackTrace?.Split('\n')[0].Trim());
            }
        }

        static void Kill(GameObject g)
        {
            foreach (Transform child in g.transform.children.ToArray())
                Kill(child.gameObject);
            g.transform.SetParent(null);
            g.destroyed = true;
            objects.Remove(g);
            foreach (Component c in g.components)
            {
                if (c.awoken)
                    Send(c, "OnDestroy");
                c.destroyed = true;
                components.Remove(c);
            }
        }

        static void Load(int index)
        {
            foreach (GameObject g in objects.ToArray())
                if (g.transform.parent == null)
                    Kill(g);
            destroying.Clear();
            nextScene = -1;
            Print("scene: " + index);
            building = true;
            scenes[index]();
            building = false;
            Wake();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        internal static Touch? touch;
        public static int touchCount => touch.HasValue ? 1 : 0;
        /// <summary>
        /// The index is ignored, and the single held touch is returned for any index asked.
        /// </summary>
        public static Touch GetTouch(int index) => touch.Value;
        /// <summary>
        /// The mouse is never reported: its position is fixed at zero and every button query is
        /// false, unlike Unity, which reads the real pointer.
        /// </summary>
        public static Vector3 mousePosition => Vector3.zero;
        public static bool GetMouseButtonDown(int button) => false;
        public static bool GetMouseButton(int button) => false;
        public static bool GetMouseButtonUp(int button) => false;
    }

    public enum RuntimePlatform { WindowsEditor, IPhonePlayer, Android }

    public static class Application
    {
        /// <summary>
        /// Fixed at Android, unlike Unity, which reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// Prints the address instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Player.Print("url: " + url);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280, unlike Unity, where these read the current screen size.
        /// </summary>
        public const int width = 720, height = 1280;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1, SystemSetting = -2;
    }

    public static class Debug
    {
        public static void Log(object message) => Player.Print("log: " + message);
    }

    public class AsyncOperation
    {
        internal int index;
        public bool allowSceneActivation = true;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Loads by build index at the end of the frame.</summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Player.nextScene = sceneBuildIndex;

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Player.loading = new AsyncOperation { index = sceneBuildIndex };
    }
}
