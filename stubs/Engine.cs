// Stand-in for the Unity engine's object model (Object, GameObject, Component, MonoBehaviour,
// Transform) and for its player loop, which example/ drives through Engine: scenes in build
// order, a frame step, a message to every object and a fresh app start.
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
        public string name;
        internal bool destroyed;

        static bool Alive(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj)
        {
            // Only a GameObject is queued for destruction. Destroying a component does nothing in
            // this stub, while Unity removes that component.
            if (obj is GameObject go) Engine.doomed.Add(go);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = target is Component c ? c.transform : ((GameObject)target).transform;
            while (!(t.parentTransform is null)) t = t.parentTransform;
            t.gameObject.persistent = true;
        }

        public static T FindObjectOfType<T>() where T : Object => Engine.Objects().SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        public static GameObject Instantiate(GameObject original)
        {
            GameObject clone = Copy(original, null, original.name + "(Clone)");
            clone.transform.localPosition = original.transform.position;
            if (clone.activeSelf) Engine.Walk(clone, true);
            return clone;
        }

        static GameObject Copy(GameObject from, Transform parent, string name)
        {
            GameObject go = new GameObject(name) { tag = from.tag, activeSelf = from.activeSelf };
            if (!(parent is null)) go.transform.SetParent(parent);
            go.transform.localPosition = from.transform.localPosition;
            go.transform.localScale = from.transform.localScale;
            foreach (Component c in from.components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies fields as they are, so a clone's field pointing into the
                // original hierarchy still points there. Unity's Instantiate redirects such
                // references to the matching clones.
                Component copy = (Component)c.MemberwiseClone();
                copy.awake = copy.started = false;
                copy.gameObject = go;
                go.components.Add(copy);
            }
            foreach (Transform child in from.transform) Copy(child.gameObject, go.transform, child.gameObject.name);
            return go;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool persistent;
        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when a tag is not defined in
        /// the project.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;
        internal bool Active => activeSelf && (transform.parentTransform is null || transform.parentTransform.gameObject.Active);

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.roots.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            bool was = Active;
            activeSelf = value;
            if (!Engine.loading && was != Active) Engine.Walk(this, value);
        }

        public static GameObject Find(string name) => Engine.Objects().FirstOrDefault(g => g.name == name);

        public void SendMessage(string methodName, object value)
        {
            // A message that no component handles is silently dropped here, whereas Unity's
            // SendMessage logs an error by default when there is no receiver.
            foreach (Component c in components.ToList()) Engine.Send(c, methodName, value);
        }
    }

    public class Component : Object
    {
        internal bool awake, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>()
        {
            if (!gameObject.Active) return default;
            T found = GetComponent<T>();
            foreach (Transform child in transform)
                if (found == null) found = child.GetComponentInChildren<T>();
            return found;
        }
    }

    public class MonoBehaviour : Component
    {
        public static void print(object message) => Debug.Log(message);

        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, body = routine });

        public void InvokeRepeating(string methodName, float time, float repeatRate) => StartCoroutine(Repeat(methodName, time, repeatRate));

        IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Engine.Send(this, methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition, eulerAngles, localScale = new Vector3(1, 1, 1);

        Vector3 Scale => parentTransform is null ? localScale : Multiply(parentTransform.Scale, localScale);
        static Vector3 Multiply(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        public Vector3 position
        {
            get
            {
                if (parentTransform is null) return localPosition;
                // Rotation is ignored: the offset is only scaled by the parent, whereas Unity also
                // rotates it by the parent's rotation.
                Vector3 p = parentTransform.position, s = Multiply(parentTransform.Scale, localPosition);
                return new Vector3(p.x + s.x, p.y + s.y, p.z + s.z);
            }
            set
            {
                if (parentTransform is null) { localPosition = value; return; }
                Vector3 p = parentTransform.position, s = parentTransform.Scale;
                localPosition = new Vector3((value.x - p.x) / s.x, (value.y - p.y) / s.y, (value.z - p.z) / s.z);
            }
        }

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (parentTransform is null) Engine.roots.Remove(gameObject); else parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent is null) Engine.roots.Add(gameObject); else newParent.children.Add(this);
            position = world;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public int GetSiblingIndex() => parentTransform is null ? Engine.roots.IndexOf(gameObject) : parentTransform.children.IndexOf(this);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    /// <summary>
    /// The player loop. A frame is 1/60 s of scaled time: Start for new components, bodies move,
    /// Update, coroutines, then the destroys and the scene load asked for during the frame.
    /// </summary>
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float until;
            public int frame;
        }

        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<GameObject> doomed = new List<GameObject>();
        static List<Routine> routines = new List<Routine>();
        internal static List<(string name, Action build)> scenes;
        internal static int active, frameCount;
        internal static int? pending;
        internal static bool loading;

        /// <summary>
        /// A fresh app start: everything is destroyed, the services start anew, the persistent
        /// objects are built, then the first scene loads and its first frame runs.
        /// </summary>
        public static void Start(List<(string name, Action build)> buildScenes, Action buildPersistent, int seed)
        {
            roots.ToList().ForEach(Kill);
            doomed.Clear();
            routines.Clear();
            pending = null;
            Time.timeScale = 1;
            Time.time = frameCount = 0;
            Random.generator = new System.Random(seed);
            Microphone.Reset();
            AdsPlugin.Instance = new AdsPlugin();
            Facebook.Unity.FB.IsInitialized = false;
            AndroidPermissionsManager.granted.Clear();
            scenes = buildScenes;
            Build(buildPersistent);
            Load(0);
            Frame();
        }

        public static void Frame()
        {
            frameCount++;
            Time.time += Time.timeScale / 60f;
            foreach (Component c in Components().Where(c => !c.started))
            {
                c.started = true;
                Send(c, "Start");
            }
            float step = Time.timeScale / 60f;
            foreach (Rigidbody2D body in Components().OfType<Rigidbody2D>())
            {
                Vector3 p = body.transform.position;
                body.transform.position = new Vector3(p.x + body.velocity.x * step, p.y + body.velocity.y * step, p.z);
            }
            // Only Start and Update are sent each frame. Unity also sends FixedUpdate, LateUpdate
            // and physics contact messages, which this loop never sends.
            foreach (Component c in Components().Where(c => c.started)) Send(c, "Update");
            foreach (Routine r in routines.ToList())
            {
                if (!r.owner) routines.Remove(r);
                else if (r.owner.gameObject.Active && frameCount > r.frame && Time.time >= r.until) Step(r);
            }
            doomed.ToList().ForEach(Kill);
            doomed.Clear();
            if (pending.HasValue) Load(pending.Value);
        }

        public static void Broadcast(string methodName, object value)
        {
            foreach (Component c in Components()) Send(c, methodName, value);
        }

        /// <summary>Every live object that is active in the hierarchy, parents first.</summary>
        public static IEnumerable<GameObject> Objects() => roots.ToList().SelectMany(Tree).Where(g => g.Active);

        static IEnumerable<GameObject> Tree(GameObject go) => new[] { go }.Concat(go.transform.children.ToList().SelectMany(t => Tree(t.gameObject)));

        static List<Component> Components() => Objects().SelectMany(g => g.components).ToList();

        internal static void Step(Routine r)
        {
            routines.Remove(r);
            if (!r.body.MoveNext()) return;
            r.frame = frameCount;
            // Anything yielded other than WaitForSeconds, including a nested IEnumerator, waits
            // one frame here. Unity runs a yielded IEnumerator to its end before resuming.
            r.until = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            routines.Add(r);
        }

        internal static void Send(Component c, string methodName, params object[] args)
        {
            MethodInfo method = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try
            {
                method.Invoke(c, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        internal static void Walk(GameObject go, bool enable)
        {
            foreach (Component c in go.components.ToList())
            {
                if (enable && !c.awake)
                {
                    c.awake = true;
                    Send(c, "Awake");
                }
                Send(c, enable ? "OnEnable" : "OnDisable");
            }
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) Walk(child.gameObject, enable);
        }

        static void Kill(GameObject go)
        {
            if (go.destroyed) return;
            // Only OnDisable is sent here; Unity also calls OnDestroy on the components of a
            // destroyed object.
            if (go.Active) Walk(go, false);
            foreach (GameObject dead in Tree(go))
            {
                dead.destroyed = true;
                dead.components.ForEach(c => c.destroyed = true);
            }
            if (go.transform.parentTransform is null) roots.Remove(go); else go.transform.parentTransform.children.Remove(go.transform);
        }

        static void Build(Action build)
        {
            int first = roots.Count;
            loading = true;
            build();
            loading = false;
            foreach (GameObject go in roots.Skip(first).ToList())
                if (go.activeSelf) Walk(go, true);
        }

        static void Load(int index)
        {
            pending = null;
            roots.Where(g => !g.persistent).ToList().ForEach(Kill);
            active = index;
            Build(scenes[index].build);
            SceneManager.Loaded();
        }
    }
}
