// Stand-in for the Unity engine's object model, frame loop, time and input (UnityEngine). It draws
// nothing: a host program builds the scene in code, sets the input and calls Engine.Run, which
// sends the scripts their messages in the engine's order.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { DontSave = 52 }

    public class Object
    {
        public string name;
        public HideFlags hideFlags;
        internal bool destroyed;

        // A destroyed object counts as missing, as in the engine.
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => Engine.pendingDestroy.Add(obj);

        /// <summary>
        /// Copies only this object's own components, field by field, and no child objects, unlike
        /// Unity, which clones the whole hierarchy; the clone is also always active here, while
        /// Unity's keeps the original's active state.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            clone.components.Clear();
            foreach (Component c in original.components)
            {
                var copy = (Component)c.MemberwiseClone();
                copy.gameObject = clone;
                clone.components.Add(copy);
                if (copy is MonoBehaviour b) b.started = false;
            }
            clone.transform.SetParent(null);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (var b in clone.components.OfType<MonoBehaviour>()) Engine.Call(b, "Awake");
            return clone;
        }

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public Transform transform => (Transform)components[0];
        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only sets the flag: no OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Inactive children are searched too, unlike Unity, which skips them by default.
        /// </summary>
        public T GetComponentInChildren<T>() =>
            Engine.scene.Where(g => g.transform.IsChildOf(transform)).OrderBy(g => g != this).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            // Awake runs even on an inactive object, whereas Unity holds it back until the object
            // is activated.
            if (component is MonoBehaviour b) Engine.Call(b, "Awake");
            return component;
        }

        // Calls the method of that name, private ones too, on each script of the object.
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no script has is skipped silently, whereas Unity by default logs an
            // error when a message finds no receiver.
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, methodName, value);
        }

        /// <summary>
        /// A tag that is not defined just finds nothing here, while Unity throws for it.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value); }

        // Keeps the world position and rotation.
        public void SetParent(Transform newParent)
        {
            // localScale is left as it was, so the world scale can change on reparenting, unlike
            // Unity, which also adjusts the scale to keep it.
            Vector3 p = position;
            Quaternion r = rotation;
            parentTransform = newParent;
            position = p;
            rotation = r;
        }

        internal Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
            set
            {
                if (parent == null) { localPosition = value; return; }
                Vector3 local = Quaternion.Inverse(parent.rotation) * (value - parent.position), s = parent.lossyScale;
                localPosition = new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);

        internal bool IsChildOf(Transform ancestor)
        {
            for (Transform t = this; t != null; t = t.parent)
                if (t == ancestor) return true;
            return false;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Runs the routine up to its first yield now, and on from there as frames run.
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class HideInInspector : System.Attribute { }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
        // The engine draws these in the editor only.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public enum KeyCode { E, P, Space, LeftShift, LeftControl, Home, UpArrow, DownArrow, Mouse0 }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);
        /// <summary>
        /// An axis never set reads 0 here, while Unity throws for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        // Host side: a key or mouse button (Mouse0 and on) goes down or up for the next frame and
        // stays held until released; an axis keeps its value until set again.
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed ? held.Add(key) : held.Remove(key)) (pressed ? down : up).Add(key);
        }

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void EndFrame(bool all)
        {
            down.Clear();
            up.Clear();
            if (all) { held.Clear(); axes.Clear(); }
        }
    }

    // Host side: the engine's frame loop.
    public static class Engine
    {
        internal const float fixedDeltaTime = 0.02f;
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static List<(MonoBehaviour owner, IEnumerator routine, float resumeAt)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();
        static float fixedTimeLeft;

        // Each frame: Start for scripts that have not started, FixedUpdate and a physics step for
        // each fixed step due, Update, coroutines, then destroys and a scene load.
        public static void Run(int frames, float frameLength = 0.02f)
        {
            for (int i = 0; i < frames; i++)
            {
                Time.time += frameLength;
                foreach (MonoBehaviour b in Scripts())
                    if (!b.started) { b.started = true; Call(b, "Start"); }
                for (fixedTimeLeft += frameLength; fixedTimeLeft > fixedDeltaTime - 1e-5f; fixedTimeLeft -= fixedDeltaTime)
                {
                    Time.deltaTime = fixedDeltaTime;
                    foreach (MonoBehaviour b in Scripts()) if (Runs(b)) Call(b, "FixedUpdate");
                    Physics.Step(fixedDeltaTime);
                }
                Time.deltaTime = frameLength;
                // No LateUpdate follows, unlike Unity, which calls it on each script after Update.
                foreach (MonoBehaviour b in Scripts()) if (Runs(b)) Call(b, "Update");
                var due = coroutines;
                coroutines = new List<(MonoBehaviour, IEnumerator, float)>();
                foreach (var c in due)
                    if (c.owner.destroyed) continue;
                    else if (Time.time >= c.resumeAt - 1e-4f) Resume(c.owner, c.routine);
                    else coroutines.Add(c);
                foreach (Object o in pendingDestroy.ToList()) Remove(o);
                pendingDestroy.Clear();
                SceneManagement.SceneManager.EndFrame();
                Input.EndFrame(false);
            }
        }

        // Host side: empties the scene and sets time, input, gravity and the sound log back.
        public static void Reset()
        {
            Clear();
            Time.time = fixedTimeLeft = 0;
            Input.EndFrame(true);
            Physics.gravity = new Vector3(0, -9.81f, 0);
            AkSoundEngine.posted.Clear();
            AkSoundEngine.rtpcValues.Clear();
        }

        internal static void Clear()
        {
            foreach (GameObject g in scene.ToList()) Remove(g);
            pendingDestroy.Clear();
            coroutines.Clear();
        }

        static List<MonoBehaviour> Scripts() =>
            scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();

        static bool Runs(MonoBehaviour b) => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy && b.started;

        internal static void Call(MonoBehaviour b, string methodName, object value = null)
        {
            MethodInfo m = b.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
        }

        static void Remove(Object o)
        {
            // No OnDisable or OnDestroy is sent to the removed scripts, unlike Unity.
            o.destroyed = true;
            if (o is GameObject g)
            {
                scene.Remove(g);
                foreach (Component c in g.components) c.destroyed = true;
                foreach (GameObject child in scene.Where(x => x.transform.parent == g.transform).ToList()) Remove(child);
            }
            else if (o is Component c) c.gameObject.components.Remove(c);
        }
    }
}
