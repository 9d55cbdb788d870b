// Stand-in for the Unity engine, written for this project from the scripts' calls; not Unity's code.
// This file: the objects, the frame loop, coroutines, time, input, settings and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Host-facing: the loop that Unity runs. The host gives the scene builders in build order,
    /// loads one and steps the frames.
    /// </summary>
    public static class Engine
    {
        public static Action[] scenes;
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static int pending = -1;
        static int frame;
        static float fixedTime;

        class Routine
        {
            public IEnumerator body;
            public int frame;
            public float until;
        }

        public static void Load(int index)
        {
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
            pending = -1;
            SceneManagement.SceneManager.current = index;
            scenes[index]();
        }

        /// <summary>
        /// Runs one frame of the given length; returns true when a new scene was loaded at its end.
        /// </summary>
        public static bool Step(float seconds)
        {
            frame++;
            Time.unscaledTime += seconds;
            Time.time += seconds * Time.timeScale;
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    // Only Start, FixedUpdate, Update and OnDisable are ever sent; unlike Unity,
                    // no Awake or OnEnable ever runs.
                    Call(b, "Start");
                }
            }
            for (fixedTime += seconds * Time.timeScale; fixedTime >= 0.02f; fixedTime -= 0.02f)
            {
                Send("FixedUpdate");
            }
            Send("Update");
            foreach (Routine r in routines.ToArray())
            {
                if (r.frame < frame && Time.unscaledTime >= r.until)
                {
                    Resume(r);
                }
            }
            Input.EndFrame();
            if (pending < 0)
            {
                return false;
            }
            Load(pending);
            return true;
        }

        /// <summary>
        /// Calls a message method on every started, active and enabled behaviour, in creation order.
        /// </summary>
        public static void Send(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && b.isActiveAndEnabled)
                {
                    Call(b, message);
                }
            }
        }

        internal static void Call(MonoBehaviour b, string message)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                method = messages[key] = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            }
            try
            {
                method?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(b.GetType().Name + "." + message + ": " + e.InnerException);
            }
        }

        internal static void StartCoroutine(IEnumerator body)
        {
            // Routines are not tied to their behaviour here, so deactivating its object does not
            // stop them, unlike Unity.
            Routine r = new Routine { body = body };
            routines.Add(r);
            Resume(r);
        }

        static void Resume(Routine r)
        {
            if (!r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.frame = frame;
            // Only WaitForSecondsRealtime waits by time. Any other yielded value resumes on the
            // next frame, whereas Unity waits scaled time for WaitForSeconds and runs a yielded
            // IEnumerator to its end first.
            r.until = r.body.Current is WaitForSecondsRealtime wait ? Time.unscaledTime + wait.seconds : 0;
        }
    }

    public class Object
    {
        public string name;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    public class GameObject : Object
    {
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            List<MonoBehaviour> running = Engine.behaviours.FindAll(b => b.isActiveAndEnabled);
            activeSelf = value;
            foreach (MonoBehaviour b in running)
            {
                if (!b.isActiveAndEnabled)
                {
                    Engine.Call(b, "OnDisable");
                }
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.behaviours.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    /// <summary>
    /// Positions are world values; the parent serves activation.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;

        public Quaternion localRotation
        {
            get => rotation;
            set => rotation = value;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(routine);
        }
    }

    public class WaitForSecondsRealtime
    {
        public readonly float seconds;

        public WaitForSecondsRealtime(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode
    {
        Backspace = 8, Tab = 9, Alpha0 = 48, Alpha1, Alpha2, Alpha3,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    /// <summary>
    /// The host sets the state between frames (the setters are host-facing); a key or button that
    /// went down is down for that one frame only.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool held, pressed;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// Only button 0 is tracked; every other button reads false, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && pressed;
        public static bool GetMouseButton(int button) => button == 0 && held;

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        public static void SetMouseButton(bool down)
        {
            pressed = down && !held;
            held = down;
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            pressed = false;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed size, whereas Unity reports the real window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Application
    {
        /// <summary>
        /// Only stored. Frames run only when the host steps them, whereas Unity paces frames by
        /// this value.
        /// </summary>
        public static int targetFrameRate { get; set; }
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Host-facing: the build index of the scene loaded last.</summary>
        public static int current { get; internal set; }

        /// <summary>The scene is swapped at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pending = sceneBuildIndex;
        }
    }
}
