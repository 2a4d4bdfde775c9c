// Stand-in for the Unity engine, not Unity itself: objects, components, scenes and the frame, so that
// the game's scripts run without the engine. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Only a null reference is false here; Unity also treats destroyed objects as false.
        /// </summary>
        public static implicit operator bool(Object o) => o != null;

        public static Object[] FindObjectsOfType(Type type, bool includeInactive = false)
        {
            return GameObject.scene.Where(go => includeInactive || go.activeInHierarchy)
                .SelectMany(go => go.components.Prepend<Object>(go)).Where(type.IsInstanceOfType).ToArray();
        }

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    }

    public class GameObject : Object
    {
        // The objects of the scene that is loaded, in the order they were made.
        internal static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            scene.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        // A RectTransform takes the place of the Transform, as a UI object's transform.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            if (component is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(component);
            return component;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public static GameObject Find(string name) => scene.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    // Positions are world positions; a parent only makes the hierarchy.
    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 eulerAngles;
        public Transform parent;

        public Vector3 forward
        {
            get
            {
                float x = eulerAngles.x * Mathf.Deg2Rad, y = eulerAngles.y * Mathf.Deg2Rad;
                return new Vector3(MathF.Sin(y) * MathF.Cos(x), -MathF.Sin(x), MathF.Cos(y) * MathF.Cos(x));
            }
        }

        public Transform Find(string name) => GameObject.scene.Select(go => go.transform).FirstOrDefault(t => t.parent == this && t.name == name);

        public Transform FindChild(string name) => Find(name);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static int frameCount;

        /// <summary>
        /// Always 0.02 seconds scaled by timeScale; Unity measures the real frame time.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
    }

    public static class Application
    {
        // The scenes by name, as the host builds them.
        public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
        public static string loadedLevelName;
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// The new scene is built at once inside the call; Unity finishes the load only after the
        /// current frame.
        /// </summary>
        public static void LoadLevel(string name)
        {
            GameObject.scene.Clear();
            Physics.touching.Clear();
            loadedLevelName = name;
            levels[name]();
        }

        // One frame of the player loop.
        public static void RunFrame()
        {
            // Awake and OnEnable are never sent here, unlike Unity.
            foreach (MonoBehaviour b in Live().Where(b => !b.started).ToList())
            {
                b.started = true;
                Send(b, "Start");
            }
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once a frame here; Unity may run it zero or several
                // times.
                SendAll("FixedUpdate");
                Physics.Step();
            }
            SendAll("Update");
            foreach (Camera camera in FindObjectsOfType<Camera>().Where(c => c.enabled))
            {
                Camera.current = camera;
                // Sent once per enabled camera whether or not the object is seen; Unity sends it
                // only for cameras that render the object.
                foreach (MonoBehaviour b in Live().Where(b => b.started && b.GetComponent<Renderer>()))
                    Send(b, "OnWillRenderObject");
            }
            Camera.current = null;
            Time.frameCount++;
        }

        internal static T[] FindObjectsOfType<T>() => Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        static IEnumerable<MonoBehaviour> Live()
        {
            return GameObject.scene.ToArray().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.GetComponents<MonoBehaviour>()).Where(b => b.enabled);
        }

        static void SendAll(string message)
        {
            foreach (MonoBehaviour b in Live().Where(b => b.started))
                Send(b, message);
        }

        internal static void Send(Component b, string message, params object[] args)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
