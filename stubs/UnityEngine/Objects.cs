// Stand-in for the Unity engine, not the engine: objects, components, prefabs and the frame loop,
// written from what the game's scripts call so that they run in one process.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// As in the engine, a destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from)
                    CopyFields(from, pair.Value, map);
            GameObject.Awaken(copy);
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Awake has already run with the copy at the prefab's own position before these lines;
            // Unity places the copy first, so Awake sees the given position and rotation.
            GameObject copy = Instantiate(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.activeSelf = original.activeSelf;
            copy.transform.SetParent(parent);
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in original.transform)
                CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>
        /// Copies public fields of value, string and object types, as the engine copies serialized
        /// fields; a reference into the original's own tree points at its copy in the clone.
        /// </summary>
        static void CopyFields(Component from, Object to, Dictionary<Object, Object> map)
        {
            // Only public fields of value, string and Object type are copied here; Unity also
            // copies private SerializeField fields and serializable arrays, lists and classes,
            // which keep their constructor values in this copy.
            foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                object value = f.GetValue(from);
                if (value is Object o)
                    f.SetValue(to, map.TryGetValue(o, out Object mapped) ? mapped : o);
                else if (f.FieldType.IsValueType || f.FieldType == typeof(string))
                    f.SetValue(to, value);
            }
        }

        public static void Destroy(Object obj)
        {
            Engine.pendingDestroy.Add(obj);
        }

        /// <summary>
        /// No OnDestroy message is sent here, unlike Unity, which sends it to destroyed behaviours
        /// that had been active.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform)
                    DestroyImmediate(child.gameObject);
                go.transform.SetParent(null);
                GameObject.all.Remove(go);
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            else if (obj is Component c)
                c.gameObject.components.Remove(c);
            obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            // The whole root of a child's tree is kept here; Unity applies DontDestroyOnLoad only
            // to root objects and warns when given a child.
            go.transform.Root.gameObject.keptOnLoad = true;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            // Components on inactive objects are found here too, unlike Unity, which leaves them
            // out; asking for GameObject matches nothing, since only components are searched.
            return GameObject.all.Where(go => go.IsLive).SelectMany(go => go.components).Where(type.IsInstanceOfType).ToArray();
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool keptOnLoad;

        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            all.Add(this);
        }

        /// <summary>
        /// An asset held outside the scene, as a prefab: its components get no Awake, Start or
        /// Update and no Find sees it; Instantiate makes a live copy. Children parented to it are
        /// part of the asset.
        /// </summary>
        public static GameObject CreatePrefab(string name)
        {
            return new GameObject(name) { isAsset = true };
        }

        internal bool IsLive => !destroyed && !transform.Root.gameObject.isAsset;

        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only Awake can follow here; Unity also sends OnEnable or OnDisable to the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            Awaken(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(required.type) == null)
                    AddComponent(required.type);
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Awaken(this);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            return GetComponent(typeof(T)) as T;
        }

        internal Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        /// <summary>
        /// An unknown tag gives an empty array here; Unity throws for a tag not defined in its tag
        /// manager.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return all.Where(go => go.IsLive && go.activeInHierarchy && go.tag == tag).ToArray();
        }

        /// <summary>
        /// Awake for every behaviour of the tree that is live, active and not yet awake.
        /// </summary>
        internal static void Awaken(GameObject go)
        {
            if (!go.IsLive || !go.activeInHierarchy)
                return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.awoken && !go.destroyed)
                {
                    b.awoken = true;
                    Engine.Call(b, "Awake");
                }
            }
            foreach (Transform child in go.transform)
                Awaken(child.gameObject);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            coroutine.Step();
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            Engine.coroutines.RemoveAll(c => c.owner == this);
        }
    }

    public sealed class Transform : Component, IEnumerable
    {
        /// <summary>
        /// Each transform keeps its own position, so moving a parent does not move its children
        /// here, while in Unity position is in world space and follows the parent.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        internal Transform Root => parentTransform == null ? this : parentTransform.Root;

        public void SetParent(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;

        internal void Step()
        {
            Engine.coroutines.Remove(this);
            if (!routine.MoveNext())
                return;
            // Anything yielded but a WaitForSeconds waits one frame here; Unity also waits for a
            // yielded Coroutine to finish.
            resumeAt = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
            Engine.coroutines.Add(this);
        }
    }

    /// <summary>
    /// The stand-in's own entry points for whoever plays the engine: one frame at a time, and a
    /// fresh start.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>
        /// One frame lasting the given seconds: Start before a behaviour's first Update, Update of
        /// active behaviours, coroutines due resumed, then Destroy and a scene load carried out.
        /// </summary>
        public static void Frame(float seconds)
        {
            // No FixedUpdate, LateUpdate or OnEnable is called by this loop, unlike Unity's.
            Time.deltaTime = seconds;
            Time.time += seconds;
            List<Coroutine> due = coroutines.ToList();
            List<MonoBehaviour> behaviours = GameObject.all.Where(go => go.IsLive && go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.started && Running(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours)
                if (Running(b))
                    Call(b, "Update");
            foreach (Coroutine c in due)
            {
                if (!coroutines.Contains(c))
                    continue;
                if (!Running(c.owner))
                    coroutines.Remove(c);
                else if (Time.time >= c.resumeAt)
                    c.Step();
            }
            foreach (Object obj in pendingDestroy.ToList())
                Object.DestroyImmediate(obj);
            pendingDestroy.Clear();
            SceneManagement.SceneManager.FinishLoad();
            Input.keysDown.Clear();
        }

        /// <summary>
        /// Back to a new process: no objects, time zero, no input, no saved preferences, no network.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.all.ToList())
                Object.DestroyImmediate(go);
            pendingDestroy.Clear();
            coroutines.Clear();
            Time.time = Time.deltaTime = 0f;
            Input.keysDown.Clear();
            Input.mousePosition = Vector3.zero;
            Input.touchCount = 0;
            PlayerPrefs.values.Clear();
            SceneManagement.SceneManager.loading = null;
            Networking.NetworkServer.active = Networking.NetworkClient.active = false;
        }

        static bool Running(MonoBehaviour b)
        {
            return b != null && b.gameObject.activeInHierarchy;
        }

        internal static void Call(MonoBehaviour b, string method)
        {
            for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }
    }
}
