// Stand-in for the Unity player loop: the script lifecycle found by name through reflection,
// coroutines, trigger overlaps, destroys, scene loading, and the small Host API through which the
// example and the tests play the host's part (register scenes, run frames, press keys, click).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static int nextId, suspended;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static List<Action> later = new List<Action>();
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pendingScene;
        internal static bool drawing;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static Component Attach(GameObject go, Type type)
        {
            // Instances are created through their constructors here, unlike Unity, where scripts
            // are attached with AddComponent and should not be constructed with new.
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            return c;
        }

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToArray())
                foreach (GameObject go in Tree(child.gameObject)) yield return go;
        }

        internal static IEnumerable<Component> ActiveComponents()
        {
            return objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components);
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return methods[(type, name, parameters)] = found;
        }

        internal static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo method = FindMethod(mb.GetType(), name, args.Length);
            if (method == null) return null;
            try { return method.Invoke(mb, args); }
            catch (TargetInvocationException e)
            {
                Host.Exceptions.Add(e.InnerException);
                Debug.Report(e.InnerException.ToString(), e.InnerException.StackTrace, LogType.Exception);
                return null;
            }
        }

        /// <summary>Sends Awake, OnEnable and OnDisable to the tree under root as its activity changed.</summary>
        internal static void Refresh(GameObject root)
        {
            if (suspended > 0) return;
            foreach (GameObject go in Tree(root).OrderBy(g => g.id).ToArray())
            {
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (mb.destroyed) continue;
                    if (go.activeInHierarchy && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
                    bool run = go.activeInHierarchy && mb.enabled;
                    if (run && !mb.onEnableCalled) { mb.onEnableCalled = true; Call(mb, "OnEnable"); }
                    else if (!run && mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
                }
                foreach (AudioSource source in go.components.OfType<AudioSource>())
                {
                    if (go.activeInHierarchy && !source.active && source.playOnAwake) source.Play();
                    source.active = go.activeInHierarchy;
                }
            }
        }

        internal static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component clone = Attach(copy, c.GetType());
                if (c is Behaviour b) ((Behaviour)clone).enabled = b.enabled;
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>
        /// Every instance field declared below Component is copied, private and non-serialized ones
        /// included, unlike Unity's Instantiate, which copies only serialized fields.
        /// </summary>
        internal static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(source);
                    if (value != null && map.TryGetValue(value, out object mapped)) value = mapped;
                    else if (value is Events.UnityEvent) value = new Events.UnityEvent();
                    else if (value is Object[] array)
                    {
                        var copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++) if (copy[i] != null && map.TryGetValue(copy[i], out object m)) copy[i] = (Object)m;
                        value = copy;
                    }
                    f.SetValue(target, value);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (GameObject g in Tree(go).Reverse().ToArray())
                {
                    foreach (Component c in g.components.ToArray()) DestroyNow(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                return;
            }
            var component = (Component)obj;
            if (component is MonoBehaviour mb)
            {
                if (mb.onEnableCalled) Call(mb, "OnDisable");
                if (mb.awoken) Call(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            component.destroyed = true;
            component.gameObject.components.Remove(component);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        static void Run(Action<MonoBehaviour> action, Func<MonoBehaviour, bool> which)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy && which(mb)) action(mb);
        }

        /// <summary>
        /// Only OnTriggerEnter is sent, once per pair when the overlap starts, and no Rigidbody is
        /// needed, unlike Unity, which also sends OnTriggerStay and OnTriggerExit and needs a
        /// Rigidbody on one side.
        /// </summary>
        static void Physics()
        {
            Collider[] colliders = ActiveComponents().OfType<Collider>().Where(c => c.enabled).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)) || !(a.isTrigger || b.isTrigger)) continue;
                    foreach (MonoBehaviour mb in a.GetComponents<MonoBehaviour>()) Call(mb, "OnTriggerEnter", b);
                    foreach (MonoBehaviour mb in b.GetComponents<MonoBehaviour>()) Call(mb, "OnTriggerEnter", a);
                }
            touching = now;
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.done = true;
                else if (co.Ready(endOfFrame)) co.Step();
                if (co.done) coroutines.Remove(co);
            }
        }

        internal static void Frame()
        {
            Time.deltaTime = Time.nextDeltaTime;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            Action[] queued = later.ToArray();
            later.Clear();
            // Physics runs once per rendered frame, and neither FixedUpdate nor LateUpdate is ever
            // sent, unlike Unity's player loop.
            Physics();
            Run(mb => { mb.started = true; if (Call(mb, "Start") is IEnumerator e) mb.StartCoroutine(e); }, mb => !mb.started);
            foreach (Action action in queued) action();
            Run(mb => Call(mb, "Update"), mb => mb.started);
            StepCoroutines(false);
            GUI.controls.Clear();
            // OnGUI is called once per frame, unlike Unity, which calls it at least for layout and
            // repaint and again for each input event.
            Run(mb => Call(mb, "OnGUI"), mb => mb.started);
            GUI.clicked = null;
            drawing = true;
            StepCoroutines(true);
            drawing = false;
            foreach (Object obj in pendingDestroy.ToArray()) DestroyNow(obj);
            pendingDestroy.Clear();
            if (pendingScene != null) Load();
            Input.EndFrame();
        }

        internal static void Load()
        {
            string scene = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keep).ToArray()) DestroyNow(go);
            suspended++;
            try { scenes[scene](); }
            finally { suspended--; }
            foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToArray()) Refresh(go);
        }
    }

    /// <summary>What the host does with the engine: scenes, frames, input and a look at the screen.</summary>
    public static class Host
    {
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static readonly List<string> OpenedUrls = new List<string>();

        public static void Register(string scene, Action builder) { Engine.scenes[scene] = builder; }

        public static void LoadFirst(string scene) { Engine.pendingScene = scene; Engine.Load(); }

        public static void Frames(int count) { for (int i = 0; i < count; i++) Engine.Frame(); }

        public static void Press(KeyCode key) { Input.Press(key); }

        public static void Release(KeyCode key) { Input.Release(key); }

        /// <summary>Clicks the UI Button on the active GameObject of that name; false when there is none.</summary>
        public static bool Click(string name)
        {
            UI.Button button = Engine.ActiveComponents().OfType<UI.Button>().FirstOrDefault(b => b.name == name && b.enabled);
            if (button == null || !button.IsInteractable()) return false;
            button.onClick.Invoke();
            return true;
        }

        /// <summary>The Nth OnGUI button with that caption answers true in the next frame.</summary>
        public static void ClickGUI(string caption, int nth = 1) { GUI.clicked = (caption, nth); }

        public static IReadOnlyList<GUI.Control> Controls { get { return GUI.controls; } }

        public static IEnumerable<GameObject> Objects { get { return Engine.objects.Where(g => g.activeInHierarchy); } }

        /// <summary>Destroys everything and starts the engine and the stand-ins afresh (tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in Engine.objects.Where(g => g.transform.parent == null).ToArray()) Engine.DestroyNow(go);
            Engine.objects.Clear();
            Engine.behaviours.Clear();
            Engine.coroutines.Clear();
            Engine.pendingDestroy.Clear();
            Engine.later.Clear();
            Engine.touching.Clear();
            Engine.pendingScene = null;
            Time.time = 0;
            Time.frameCount = 0;
            Time.nextDeltaTime = 1f / 60f;
            Input.EndFrame();
            Input.held.Clear();
            GUI.clicked = null;
            Application.logCallback = null;
            AudioListener.volume = 1;
            Exceptions.Clear();
            OpenedUrls.Clear();
            PlayerPrefs.Reload();
            foreach (Action reset in Resets) reset();
        }

        /// <summary>The plugin stand-ins register here how to forget their state.</summary>
        internal static readonly List<Action> Resets = new List<Action>();

        internal static void Later(Action action) { Engine.later.Add(action); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;

        internal bool Ready(bool endOfFrame)
        {
            if (wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || frame == Time.frameCount) return false;
            if (wait is WaitForSeconds) return Time.time >= until;
            // The request is waited on by blocking the frame for up to 15 seconds, and the
            // coroutine then resumes even if it has not finished, unlike Unity, which polls across
            // frames without blocking.
            if (wait is WWW www) { www.Wait(); return true; }
            if (wait is AsyncOperation op) return op.isDone;
            if (wait is Coroutine co) return co.done;
            return true;
        }

        internal void Step()
        {
            frame = Time.frameCount;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Host.Exceptions.Add(e);
                    Debug.Report(e.ToString(), e.StackTrace, LogType.Exception);
                    done = true;
                    return;
                }
                if (!more) { stack.Pop(); continue; }
                wait = top.Current;
                if (wait is IEnumerator nested) { stack.Push(nested); continue; }
                if (wait is WaitForSeconds w) until = Time.time + w.seconds;
                return;
            }
            done = true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
