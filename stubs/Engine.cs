// Stand-in for the Unity engine's core (UnityEngine): a plain loop that the host drives, not Unity.
// The host registers scenes with Engine.AddScene, runs frames with Engine.Frame and clears all with
// Engine.Reset; objects, components, lifecycle messages and coroutines behave as the game's scripts
// expect of Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The host side: scenes by build index, one frame in Unity's order, and the messages found by
    /// name through reflection.
    /// </summary>
    public static class Engine
    {
        private static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool building;
        internal static string pendingScene;
        internal static Scene activeScene = new Scene("", -1);

        /// <summary>True once Application.Quit was called; the host's loop ends.</summary>
        public static bool hasQuit { get; internal set; }

        /// <summary>Registers a scene; its build index is the order of registration.</summary>
        public static void AddScene(string name, Action build)
        {
            scenes.Add((name, build));
        }

        /// <summary>One frame of 1/60 s: load, Start, FixedUpdate and physics, Update, coroutines,
        /// LateUpdate, then destruction.</summary>
        public static void Frame()
        {
            if (pendingScene != null)
                LoadPending();
            foreach (var m in Live<MonoBehaviour>())
                if (!m.started && Alive(m)) {
                    m.started = true;
                    Send(m, "Start");
                }
            Broadcast("FixedUpdate");
            Physics.Step();
            Broadcast("Update");
            foreach (var m in Live<MonoBehaviour>())
                if (m.started && Alive(m)) m.Resume();
            Broadcast("LateUpdate");
            foreach (var go in objects.Where(o => o.doomed).ToList())
                Kill(go);
            Input.EndFrame();
            Time.frameCount++;
        }

        /// <summary>Destroys everything, kept objects too, and clears scenes, input and time.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList())
                Kill(go);
            scenes.Clear();
            pendingScene = null;
            activeScene = new Scene("", -1);
            hasQuit = false;
            Input.Clear();
            Time.frameCount = 0;
            QualitySettings.Clear();
            SceneManager.Clear();
            Physics.Clear();
        }

        /// <summary>
        /// Destroys what DontDestroyOnLoad did not keep, builds the scene, wakes its new components in
        /// creation order, then raises activeSceneChanged.
        /// </summary>
        private static void LoadPending()
        {
            string name = pendingScene;
            int index = scenes.FindIndex(s => s.name == name);
            pendingScene = null;
            if (index < 0) {
                Debug.LogError("Scene not in the build: " + name);
                return;
            }
            foreach (var go in objects.ToList())
                if (!go.Root().kept) Kill(go);
            Scene old = activeScene;
            activeScene = new Scene(scenes[index].name, index);
            building = true;
            scenes[index].build();
            building = false;
            foreach (var go in objects.ToList())
                if (go.live) Enable(go, true);
            SceneManager.Changed(old, activeScene);
        }

        /// <summary>The components of that kind on live objects, in creation order.</summary>
        internal static List<T> Live<T>()
        {
            return objects.Where(o => o.live).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        private static bool Alive(MonoBehaviour m)
        {
            return m.awoken && m.enabled && m.gameObject.live;
        }

        private static void Broadcast(string message)
        {
            foreach (var m in Live<MonoBehaviour>())
                if (m.started && Alive(m)) Send(m, message);
        }

        /// <summary>Awake (first time only) and OnEnable for the object's components.</summary>
        internal static void Enable(GameObject go, bool onlyNew)
        {
            foreach (var c in go.components.ToList()) {
                bool isNew = !c.awoken;
                if (go.doomed || (onlyNew && !isNew)) continue;
                c.awoken = true;
                if (!(c is MonoBehaviour m)) continue;
                if (isNew) Send(m, "Awake");
                if (m.enabled && !go.doomed) Send(m, "OnEnable");
            }
        }

        /// <summary>OnDisable for the object's woken components; their coroutines end.</summary>
        internal static void Disable(GameObject go)
        {
            foreach (var m in go.components.OfType<MonoBehaviour>().ToList()) {
                m.routines.Clear();
                if (m.awoken && m.enabled) Send(m, "OnDisable");
            }
        }

        /// <summary>Tells the MonoBehaviours of an object a physics message.</summary>
        internal static void Tell(GameObject go, string message, Collider other)
        {
            foreach (var m in go.components.OfType<MonoBehaviour>().ToList())
                if (m.awoken && !go.doomed) Send(m, message, other);
        }

        private static void Kill(GameObject go)
        {
            if (go.destroyed) return;
            foreach (var child in go.transform.children.ToList())
                Kill(child.gameObject);
            if (go.activeInHierarchy) Disable(go);
            foreach (var m in go.components.OfType<MonoBehaviour>().ToList())
                if (m.awoken) Send(m, "OnDestroy");
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            go.transform.parent?.children.Remove(go.transform);
            objects.Remove(go);
        }

        /// <summary>Calls a message, public or private, the way Unity does; an exception is logged and
        /// the frame goes on.</summary>
        private static void Send(MonoBehaviour target, string message, params object[] args)
        {
            Type type = target.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method)) {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public |
                        BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                messages[(type, message)] = method;
            }
            if (method == null) return;
            try {
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null,
                    method.GetParameters().Length == 0 ? null : args, null);
            }
            catch (Exception e) {
                Debug.LogError(e);
            }
        }
    }

    /// <summary>Base of everything the engine owns; a destroyed object equals null and is false.</summary>
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>The object goes at the end of the frame; it gets no more Start, update or
        /// message.</summary>
        public static void Destroy(Object obj)
        {
            foreach (var o in Owner(obj).Subtree()) o.doomed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Owner(target).Root().kept = true;
        }

        private static GameObject Owner(Object obj)
        {
            return obj as GameObject ?? ((Component)obj).gameObject;
        }

        /// <summary>Copies the object, its components' fields and its children; the copy wakes at
        /// once.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            bool wasBuilding = Engine.building;
            Engine.building = true;
            GameObject copy = Copy(original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.building = wasBuilding;
            if (!wasBuilding && copy.activeInHierarchy)
                foreach (var o in copy.Lit()) Engine.Enable(o, true);
            return copy;
        }

        private static GameObject Copy(GameObject source, Transform parent)
        {
            var go = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer };
            go.transform.position = source.transform.position;
            go.transform.rotation = source.transform.rotation;
            go.transform.localScale = source.transform.localScale;
            go.transform.SetParent(parent);
            foreach (var c in source.components.Where(c => !(c is Transform))) {
                var clone = (Component)Activator.CreateInstance(c.GetType());
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    if (t != typeof(MonoBehaviour))
                        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public |
                                     BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            f.SetValue(clone, f.GetValue(c));
                clone.gameObject = go;
                go.components.Add(clone);
            }
            foreach (var child in source.transform.children)
                Copy(child.gameObject, go.transform);
            go.activeSelf = source.activeSelf;
            return go;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Live<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool doomed;
        internal bool kept;

        public string tag { get; set; } = "Untagged";
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>Active, not given to Destroy and not yet gone: it gets updates and messages.</summary>
        internal bool live { get { return activeInHierarchy && !doomed && !destroyed; } }

        /// <summary>A new object goes into the active scene.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        /// <summary>OnEnable or OnDisable down the hierarchy; deactivation ends coroutines.</summary>
        public void SetActive(bool value)
        {
            bool before = activeInHierarchy;
            activeSelf = value;
            if (Engine.building || before == activeInHierarchy) return;
            foreach (var o in Lit()) {
                if (value) Engine.Enable(o, false);
                else Engine.Disable(o);
            }
        }

        /// <summary>Outside a scene build the component wakes at once on an active object.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (!Engine.building && activeInHierarchy) Engine.Enable(this, true);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T found) return found;
            return default;
        }

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.live);
        }

        internal GameObject Root()
        {
            Transform t = transform;
            while (t.parent is object) t = t.parent;
            return t.gameObject;
        }

        internal IEnumerable<GameObject> Subtree()
        {
            return new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Subtree()));
        }

        /// <summary>This object and the descendants whose own chain up to it is active.</summary>
        internal IEnumerable<GameObject> Lit()
        {
            return new[] { this }.Concat(transform.children.Where(c => c.gameObject.activeSelf)
                .SelectMany(c => c.gameObject.Lit())).ToList();
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        /// <summary>Runs the routine to its first yield at once, then resumes it each frame after
        /// Update.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine };
            routines.Add(c);
            Step(c);
            return c;
        }

        public void StopAllCoroutines()
        {
            routines.Clear();
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        internal void Resume()
        {
            foreach (var c in routines.ToList())
                if (routines.Contains(c) && Time.frameCount > c.frame && Time.time >= c.wake) Step(c);
        }

        private void Step(Coroutine c)
        {
            if (!c.routine.MoveNext()) {
                routines.Remove(c);
                return;
            }
            c.frame = Time.frameCount;
            c.wake = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal int frame;
        internal float wake;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Pose relative to the parent; scale does not pass down.</summary>
    public class Transform : Component
    {
        private Vector3 localPosition;
        private Quaternion localRotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localScale { get; set; } = Vector3.one;
        public Transform parent { get; private set; }
        public int childCount { get { return children.Count; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 position
        {
            get { return parent is null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent is null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent is null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        /// <summary>Keeps the world pose.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = p;
            rotation = r;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void DetachChildren()
        {
            foreach (var child in children.ToList())
                child.SetParent(null);
        }

        /// <summary>Turns about an axis of its own, by an angle in radians.</summary>
        public void RotateAroundLocal(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle * 180f / (float)Math.PI, axis);
        }
    }

    public static class Time
    {
        internal static int frameCount;

        public static float deltaTime { get { return 1f / 60f; } }
        public static float time { get { return frameCount / 60f; } }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}
