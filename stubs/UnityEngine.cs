// Stand-in for the Unity engine: the objects, script life, time, input and trigger contacts that the
// game's scripts and the host call, doing only what the scripts depend on. Engine is the host's
// handle on it: it runs frames, presses keys and moves colliders into and out of triggers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        static bool IsNull(Object o) => o is null || o.destroyed;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject original works: passing a component throws InvalidCastException.
            // Unity instead clones that component's whole object and returns the matching
            // component of the copy.
            var copy = ((GameObject)(Object)original).Clone(null, "(Clone)");
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Activate(copy);
            return (T)(Object)copy;
        }

        /// <summary>
        /// Only GameObjects are accepted, and the object compares equal to null at once. Unity also
        /// destroys components and delays the actual destruction until after the current Update
        /// loop.
        /// </summary>
        public static void Destroy(Object obj) => ((GameObject)obj).Destroy();
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).keep = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        internal bool keep, asset;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.roots.Add(this);
        }

        /// <summary>Live: not destroyed, active, and so are all its parents, in a loaded scene.</summary>
        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent is null ? !asset : transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string value) => tag == value;

        public void SetActive(bool value)
        {
            activeSelf = value;
            // Only Awake is sent. Unity also sends OnEnable and OnDisable to the scripts whenever
            // an object's activation changes.
            Engine.Activate(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            Attach(component);
            Engine.Activate(this);
            return component;
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour) Engine.behaviours.Add(behaviour);
        }

        internal GameObject Clone(Transform parent, string suffix)
        {
            var copy = new GameObject(name + suffix) { tag = tag, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.position = transform.position;
            copy.transform.rotation = transform.rotation;
            copy.transform.localScale = transform.localScale;
            // MemberwiseClone keeps every reference field pointing at the original's objects.
            // Unity's Instantiate remaps references within the cloned hierarchy to the copies.
            foreach (var component in components.Skip(1)) copy.Attach(component.Copy());
            foreach (var child in transform.children) child.gameObject.Clone(copy.transform, "");
            return copy;
        }

        internal void Destroy()
        {
            destroyed = true;
            foreach (var component in components) component.destroyed = true;
            foreach (var child in transform.children) child.gameObject.Destroy();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual Component Copy() => (Component)MemberwiseClone();
        /// <summary>What the host's show command prints: a stand-in component's state, a script's type.</summary>
        public override string ToString() => GetType().Name;
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => parentTransform;
            set
            {
                if (parentTransform is null) Engine.roots.Remove(gameObject); else parentTransform.children.Remove(this);
                // No position is recomputed, since position is a plain field with no
                // parent-relative math. Unity keeps the world position by default and changes the
                // local one.
                parentTransform = value;
                if (value is null) Engine.roots.Add(gameObject); else value.children.Add(this);
            }
        }

        public Transform GetChild(int index) => children[index];
        public void Rotate(float x, float y, float z) => rotation = new Quaternion((rotation.x + x) % 360, (rotation.y + y) % 360, (rotation.z + z) % 360);
        public override string ToString() => $"Transform position {position} rotation {rotation} scale {localScale}";
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        internal override Component Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = false;
            return copy;
        }

        /// <summary>Runs the coroutine at once up to its first yield; the engine resumes it later.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, body = routine });

        /// <summary>Calls the script's message method (Awake, Update, OnTriggerEnter...) if it has one.</summary>
        internal void Send(string message, params object[] args)
        {
            try
            {
                GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log($"{e.InnerException.GetType().Name} in {GetType().Name}.{message}: {e.InnerException.Message}");
            }
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public override string ToString() => isTrigger ? "Collider (trigger)" : "Collider";
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public override string ToString() => $"Rigidbody velocity {velocity}{(isKinematic ? " kinematic" : "")}";
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
    }

    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double wakeAt;
            public Func<bool> until;
            public int frame;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(Collider trigger, Collider other)> contacts = new List<(Collider, Collider)>();
        internal static bool loading;
        internal static double clock, physicsClock;
        internal static int frameCount;

        /// <summary>Calls Awake on each script below go that has just become live.</summary>
        internal static void Activate(GameObject go)
        {
            if (loading || !go.activeInHierarchy) return;
            foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!behaviour.awoken && go.activeInHierarchy)
                {
                    behaviour.awoken = true;
                    behaviour.Send("Awake");
                }
            }
            foreach (var child in go.transform.children.ToArray()) Activate(child.gameObject);
        }

        internal static void Resume(Routine routine)
        {
            try
            {
                if (!routine.body.MoveNext())
                {
                    routines.Remove(routine);
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.Log($"{e.GetType().Name} in a coroutine of {routine.owner.GetType().Name}: {e.Message}");
                routines.Remove(routine);
                return;
            }
            var wait = routine.body.Current;
            routine.wakeAt = wait is WaitForSeconds seconds ? clock + seconds.seconds : 0;
            routine.until = (wait as WaitUntil)?.predicate;
            routine.frame = frameCount;
            if (!routines.Contains(routine)) routines.Add(routine);
        }

        static MonoBehaviour[] Running() => behaviours.Where(b => b.started && b.gameObject.activeInHierarchy).ToArray();

        /// <summary>
        /// One frame of 0.02 s: Start for new scripts, the physics steps that scaled time has reached
        /// (FixedUpdate and OnTriggerStay), Update, coroutines, then a pending scene load.
        /// </summary>
        public static void Frame()
        {
            frameCount++;
            foreach (var behaviour in behaviours.ToArray())
            {
                if (!behaviour.started && behaviour.awoken && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            double step = Time.deltaTime * Time.timeScale;
            clock += step;
            for (physicsClock += step; physicsClock >= Time.fixedDeltaTime - 1e-6; physicsClock -= Time.fixedDeltaTime)
            {
                foreach (var behaviour in Running()) behaviour.Send("FixedUpdate");
                foreach (var (trigger, other) in contacts.ToArray()) Tell(trigger, "OnTriggerStay", other);
            }
            // No LateUpdate pass follows. Unity calls LateUpdate on live scripts after every
            // Update, so a script's LateUpdate never runs here.
            foreach (var behaviour in Running()) behaviour.Send("Update");
            foreach (var routine in routines.ToArray())
            {
                if (!routine.owner.gameObject.activeInHierarchy) routines.Remove(routine);
                else if (routine.frame != frameCount && clock >= routine.wakeAt - 1e-6 && (routine.until == null || routine.until())) Resume(routine);
            }
            Input.down.Clear();
            if (SceneManager.pending >= 0) SceneManager.Load();
        }

        public static void Press(KeyCode key) => Input.down.Add(key);

        public static void Enter(Collider trigger, Collider other)
        {
            contacts.Add((trigger, other));
            Tell(trigger, "OnTriggerEnter", other);
        }

        public static void Exit(Collider trigger, Collider other)
        {
            if (contacts.Remove((trigger, other))) Tell(trigger, "OnTriggerExit", other);
        }

        static void Tell(Collider trigger, string message, Collider other)
        {
            if (!trigger.gameObject.activeInHierarchy || !other.gameObject.activeInHierarchy) return;
            // Only scripts on the trigger's own object receive the message. Unity also sends
            // trigger messages to the other collider's object and to the objects of attached
            // Rigidbodies.
            foreach (var behaviour in trigger.gameObject.components.OfType<MonoBehaviour>().ToArray()) behaviour.Send(message, other);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>The build list, filled by the start: each scene's name and the code that builds it.</summary>
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int active = -1, pending = -1;

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
        /// <summary>
        /// An unknown name gives -1, which Frame treats as no pending load, so nothing happens and
        /// nothing is logged. Unity logs an error that the scene cannot be loaded.
        /// </summary>
        public static void LoadScene(string sceneName) => pending = scenes.FindIndex(s => s.name == sceneName);
        public static Scene GetActiveScene() => new Scene { buildIndex = active, name = active < 0 ? "" : scenes[active].name };

        /// <summary>Replaces every object not kept by DontDestroyOnLoad with the scene's own, then wakes them.</summary>
        internal static void Load()
        {
            active = pending;
            pending = -1;
            // The destroyed objects' scripts get no OnDestroy message. Unity calls OnDestroy on
            // each script unloaded with the old scene.
            foreach (var root in Engine.roots.Where(r => !r.keep).ToArray()) root.Destroy();
            Engine.roots.RemoveAll(r => r.destroyed);
            Engine.behaviours.RemoveAll(b => b.destroyed);
            Engine.contacts.Clear();
            Debug.Log($"Scene {active} {scenes[active].name} loaded");
            Engine.loading = true;
            scenes[active].build();
            Engine.loading = false;
            foreach (var root in Engine.roots.ToArray()) Engine.Activate(root);
        }
    }
}

namespace UnityEngine.Video { }
namespace DG.Tweening { }
