// Stand-in for the Unity player loop. Engine holds the one static world: the scene's objects,
// lifecycle messages, frames, Invoke, coroutines, scene loads and prefabs. Its public members are
// the calls that only the host and the tests make.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Action> nextFrame = new List<Action>();
        internal static readonly List<string> sceneNames = new List<string>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly List<Contact> contacts = new List<Contact>();
        static List<Component> deferred;
        static bool prefabMode;
        internal static object pendingLoad;
        internal static string activeScene = "";
        internal static double time;

        // ---- calls for the host and the tests ----

        /// <summary>Registers a scene builder; build index = registration order.</summary>
        public static void RegisterScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name)) sceneNames.Add(name);
            scenes[name] = build;
        }

        /// <summary>Registers a prefab for Resources.Load; it is built outside the scene when first loaded.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; }

        /// <summary>Loads a scene at once (the game's own loads wait for the end of the frame).</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered"); return; }
            foreach (GameObject g in objects.Where(g => !g.transform.root.gameObject.keep).ToList()) DestroyNow(g);
            activeScene = name;
            deferred = new List<Component>();
            try { scenes[name](); }
            finally { WakeDeferred(); }
        }

        /// <summary>Runs frames for the given seconds of unscaled frame time (0.02 s a frame).</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void PressKey(KeyCode key) { Input.pressed.Add(key); }
        public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }

        /// <summary>Left mouse button at a screen point: the button is down next frame, and a UI
        /// element under the point that handles clicks gets OnPointerClick.</summary>
        public static void Click(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.clicked = true;
            foreach (var h in Find(typeof(EventSystems.IPointerClickHandler)).Cast<Component>().ToList())
            {
                // Every click handler whose rect holds the point gets the click. The rect is taken
                // as centred on the transform's world position, with no pivot or overlap taken
                // into account. Unity's event system raycasts instead and sends the click only to
                // the topmost hit.
                if (h.transform is RectTransform rt && new Rect(rt.position.x - rt.sizeDelta.x / 2, rt.position.y - rt.sizeDelta.y / 2, rt.sizeDelta.x, rt.sizeDelta.y).Contains(new Vector2(x, y)))
                    ((EventSystems.IPointerClickHandler)h).OnPointerClick(new EventSystems.PointerEventData { position = new Vector2(x, y) });
            }
        }

        /// <summary>Starts a contact between two objects: a trigger (OnTriggerEnter, Stay each
        /// frame) or a collision (OnCollisionEnter, Stay).</summary>
        public static void BeginContact(GameObject a, GameObject b, bool trigger)
        {
            var c = new Contact { a = a, b = b, trigger = trigger };
            contacts.Add(c);
            SendContact(c, "Enter");
        }

        public static void EndContact(GameObject a, GameObject b)
        {
            foreach (Contact c in contacts.Where(c => c.a == a && c.b == b || c.a == b && c.b == a).ToList())
            {
                contacts.Remove(c);
                SendContact(c, "Exit");
            }
        }

        /// <summary>Calls OnDrawGizmos on every active behaviour, as the editor does.</summary>
        public static void DrawGizmos()
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                Gizmos.matrix = Matrix4x4.identity;
                Gizmos.color = Color.white;
                Call(b, "OnDrawGizmos");
            }
        }

        /// <summary>Empties the world: every object, timer, tween, contact and input, and time.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) DestroyNow(g);
            destroyQueue.Clear(); coroutines.Clear(); invokes.Clear(); nextFrame.Clear(); contacts.Clear();
            prefabs.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            Input.Reset();
            pendingLoad = null; activeScene = ""; time = 0;
            Time.frameCount = 0; Time.timeScale = 1;
            Physics.gravity = new Vector3(0, -9.81f, 0);
            Random.rng = new System.Random(1);
            Advertisements.Advertisement.initialized = false;
        }

        // ---- the frame ----

        public static void Frame()
        {
            Time.frameCount++;
            time += Time.deltaTime;
            Input.NextFrame();
            foreach (Action a in nextFrame.ToList()) { nextFrame.Remove(a); a(); }
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started).ToList())
            {
                if (b.started || !Live(b)) continue;
                b.started = true;
                if (Call(b, "Start") is IEnumerator e) StartCoroutine(b, e, "Start");
            }
            // FixedUpdate runs exactly once each frame here, while Unity may run it zero or
            // several times in a frame, depending on how long the frame is.
            Message("FixedUpdate");
            foreach (Contact c in contacts.ToList()) SendContact(c, "Stay");
            Message("Update");
            foreach (Invocation i in invokes.ToList())
            {
                if (!invokes.Contains(i) || time < i.due - 1e-6) continue;
                if (!i.owner) { invokes.Remove(i); continue; }
                if (i.rate < 0) invokes.Remove(i); else i.due += i.rate;
                Call(i.owner, i.method);
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!coroutines.Contains(c) || c.frame == Time.frameCount) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
                if (c.Ready()) Advance(c);
            }
            DG.Tweening.DOTween.Update(Time.deltaTime);
            Message("LateUpdate");
            foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            if (pendingLoad != null)
            {
                object load = pendingLoad;
                pendingLoad = null;
                LoadScene(load as string ?? sceneNames[(int)load]);
            }
        }

        static void Message(string name)
        {
            foreach (MonoBehaviour b in Behaviours().ToList())
                if (b.started && Live(b)) Call(b, name);
        }

        static bool Live(Behaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents()).OfType<MonoBehaviour>().Where(b => b.enabled && b.awoken);
        }

        internal static IEnumerable<Object> Find(Type type)
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents().Where(type.IsInstanceOfType));
        }

        // ---- objects ----

        internal static void Created(GameObject g) { if (!prefabMode) objects.Add(g); }

        internal static void Added(Component c)
        {
            if (prefabMode) return;
            if (deferred != null) deferred.Add(c);
            else if (c.gameObject.activeInHierarchy) Wake(c);
        }

        internal static void Activated(GameObject g)
        {
            // Only components that were never woken get Awake and OnEnable. So reactivating an
            // object sends no OnEnable here, while Unity calls OnEnable every time the object is
            // activated.
            foreach (Component c in g.GetComponents().ToList()) if (!c.awoken) Wake(c);
            foreach (Transform t in g.transform) if (t.gameObject.activeSelf) Activated(t.gameObject);
        }

        static void Wake(Component c)
        {
            c.awoken = true;
            if (!(c is MonoBehaviour b)) return;
            Call(b, "Awake");
            if (b.enabled) Call(b, "OnEnable");
        }

        static void WakeDeferred()
        {
            List<Component> list = deferred;
            deferred = null;
            foreach (Component c in list) if (!c.awoken && c && c.gameObject.activeInHierarchy) Wake(c);
        }

        static void DestroyNow(Object o)
        {
            // Destroyed behaviours get no OnDisable or OnDestroy here; Unity calls both before it
            // removes the object.
            if (o is GameObject g)
            {
                foreach (Transform t in g.transform) DestroyNow(t.gameObject);
                g.transform.Detach();
                objects.Remove(g);
                foreach (Component c in g.components) c.destroyed = true;
            }
            else if (o is Component c) c.gameObject.components.Remove(c);
            o.destroyed = true;
        }

        internal static GameObject Prefab(string path)
        {
            if (!prefabs.TryGetValue(path, out GameObject p) && prefabBuilders.ContainsKey(path))
            {
                prefabMode = true;
                try { prefabs[path] = p = prefabBuilders[path](); }
                finally { prefabMode = false; }
            }
            return p;
        }

        /// <summary>A copy of the object, its children and components, with references inside the copy
        /// pointing at the copy; Awake runs after the fields are copied.</summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            List<Component> outer = deferred;
            deferred = new List<Component>();
            GameObject copy = CloneTree(original, null, map, pairs);
            copy.name = original.name + "(Clone)";
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            if (outer != null) { outer.AddRange(deferred); deferred = outer; }
            else WakeDeferred();
            return copy;
        }

        static GameObject CloneTree(GameObject o, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject g = o.transform is RectTransform ? new GameObject(o.name, typeof(RectTransform)) : new GameObject(o.name);
            g.tag = o.tag;
            g.activeSelf = o.activeSelf;
            map[o] = g;
            map[o.transform] = g.transform;
            g.transform.localPosition = o.transform.localPosition;
            g.transform.localRotation = o.transform.localRotation;
            g.transform.localScale = o.transform.localScale;
            if (o.transform is RectTransform r) ((RectTransform)g.transform).sizeDelta = r.sizeDelta;
            g.transform.SetParent(parent, false);
            foreach (Component c in o.GetComponents().Where(c => !(c is Transform)).ToList())
            {
                Component n = g.AddComponent(c.GetType());
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform t in o.transform) CloneTree(t.gameObject, g.transform, map, pairs);
            return g;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
            // Every declared instance field is copied, private and unserialized ones included, and
            // arrays and generic lists are rebuilt. Unity's Instantiate copies only serialized
            // fields and leaves the others at their initial values.
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) copy.Add(Remap(e, map));
                return copy;
            }
            return v;
        }

        // ---- messages ----

        internal static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name, args)] = m;
        }

        /// <summary>Calls a message if the behaviour has it; an exception is logged, as Unity does.</summary>
        internal static object Call(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = Method(b.GetType(), name, args.Length);
            if (m == null) return null;
            try { return m.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace); return null; }
        }

        internal static bool Send(MonoBehaviour b, string name, object arg)
        {
            if (Method(b.GetType(), name, 1) == null) return false;
            Call(b, name, arg);
            return true;
        }

        class Contact { public GameObject a, b; public bool trigger; }

        static void SendContact(Contact c, string phase)
        {
            string name = (c.trigger ? "OnTrigger" : "OnCollision") + phase;
            foreach (var (self, other) in new[] { (c.a, c.b), (c.b, c.a) })
            {
                if (!self || !self.activeInHierarchy) continue;
                object arg = c.trigger ? (object)other.GetComponent<Collider>() : new Collision(other);
                // Disabled behaviours get no contact message here, and neither side needs a
                // Rigidbody. Unity also sends trigger and collision events to disabled behaviours,
                // and it needs a Rigidbody on one side.
                foreach (MonoBehaviour b in self.GetComponents().OfType<MonoBehaviour>().ToList())
                    if (b.enabled && b.awoken) Send(b, name, arg);
            }
        }

        // ---- Invoke and coroutines ----

        internal class Invocation
        {
            public MonoBehaviour owner; public string method; public double due; public float rate;
            public Invocation(MonoBehaviour owner, string method, float delay, float rate)
            {
                this.owner = owner; this.method = method; due = time + delay; this.rate = rate;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var c = new Coroutine { owner = owner, name = name };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            c.frame = Time.frameCount;
            try
            {
                while (true)
                {
                    IEnumerator top = c.stack.Peek();
                    if (!top.MoveNext())
                    {
                        c.stack.Pop();
                        if (c.stack.Count > 0) continue;
                        coroutines.Remove(c);
                        return;
                    }
                    if (top.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
                    c.wait = top.Current;
                    if (c.wait is WaitForSeconds w) c.resumeAt = time + w.seconds;
                    if (c.wait is WWW www) www.Wait();
                    return;
                }
            }
            catch (Exception e)
            {
                coroutines.Remove(c);
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }
    }

    public class YieldInstruction { }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double resumeAt;
        internal int frame;

        internal bool Ready()
        {
            switch (wait)
            {
                case WaitForSeconds _: return Engine.time >= resumeAt - 1e-6;
                case WaitUntil u: return u.predicate();
                case WWW w: return w.isDone;
                // Anything else resumes in the next frame's coroutine pass, including a yielded
                // Coroutine or WaitForEndOfFrame. Unity waits for a yielded coroutine to finish,
                // and it resumes WaitForEndOfFrame at the end of the same frame.
                default: return true;
            }
        }
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class WaitUntil : YieldInstruction
    {
        internal Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }
}
