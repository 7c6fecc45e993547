// Stand-in for the engine (Unity); this is not the engine. The frame loop that the host drives:
// activation messages, Start/Update/OnGUI, coroutines, and Destroy at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object waitFor;
        internal int frame;
        internal bool done;
        internal bool stopped;
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public static class EngineLoop
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<Coroutine> running = new List<Coroutine>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<Action> later = new List<Action>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static int suspended;

        public static int Frame { get; private set; }

        /// <summary>The objects at the scene root, in order (active or not).</summary>
        public static IReadOnlyList<GameObject> Roots
        {
            get { return roots; }
        }

        /// <summary>
        /// Runs one frame: Start for behaviours not yet started, Update, coroutines, OnGUI, then the
        /// destroys asked for.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            Frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.BeginFrame();
            Action[] actions = later.ToArray();
            later.Clear();
            foreach (Action a in actions)
            {
                Guard(a);
            }
            List<MonoBehaviour> list = LiveBehaviours();
            bool again = true;
            while (again)
            {
                again = false;
                foreach (MonoBehaviour b in list)
                {
                    if (!b.started && b.live)
                    {
                        b.started = true;
                        again = true;
                        Invoke(b, "Start", null);
                    }
                }
                if (again)
                {
                    list = LiveBehaviours();
                }
            }
            // Unlike Unity, this stub never sends FixedUpdate or LateUpdate; each frame runs only
            // Start, Update and OnGUI.
            foreach (MonoBehaviour b in list)
            {
                if (b.started && b.live)
                {
                    Invoke(b, "Update", null);
                }
            }
            foreach (Coroutine c in running.ToArray())
            {
                if (!c.done && !c.stopped && c.frame < Frame && !IsWaiting(c.waitFor))
                {
                    Step(c);
                }
            }
            GUI.LabelsThisFrame.Clear();
            // OnGUI is sent once a frame here, while Unity may call it several times a frame, once
            // per GUI event.
            foreach (MonoBehaviour b in LiveBehaviours())
            {
                if (b.started && b.live)
                {
                    Invoke(b, "OnGUI", null);
                }
            }
            // Destroys wait until after OnGUI here. Unity carries them out after the Update loop
            // and before rendering, so its OnGUI no longer sees them.
            while (pendingDestroy.Count > 0)
            {
                Object[] objs = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in objs)
                {
                    DestroyNow(o);
                }
            }
            Input.EndFrame();
        }

        /// <summary>Clears the scene, coroutines, prefabs, scenes and PlayerPrefs.</summary>
        public static void Reset()
        {
            foreach (GameObject go in AllObjects())
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            roots.Clear();
            running.Clear();
            pendingDestroy.Clear();
            later.Clear();
            suspended = 0;
            Frame = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            Input.ResetAll();
            Resources.prefabs.Clear();
            Application.ResetAll();
            GUI.LabelsThisFrame.Clear();
            PlayerPrefs.ResetAll();
            lock (Debug.Lines)
            {
                Debug.Lines.Clear();
            }
        }

        /// <summary>
        /// Builds objects as the engine loads a scene: their Awake and OnEnable come only once all
        /// of them are made.
        /// </summary>
        public static void Load(Action build)
        {
            suspended++;
            try
            {
                build();
            }
            finally
            {
                suspended--;
            }
            if (suspended == 0)
            {
                foreach (GameObject go in roots.ToArray())
                {
                    Refresh(go);
                }
            }
        }

        // Runs on the next frame, before Start and Update.
        internal static void Later(Action action)
        {
            later.Add(action);
        }

        internal static IEnumerable<GameObject> AllObjects()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject root in roots.ToArray())
            {
                AddTree(root, all);
            }
            return all;
        }

        private static void AddTree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.children)
            {
                AddTree(child.gameObject, all);
            }
        }

        private static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in AllObjects())
            {
                if (!go.activeState)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour b && b.live)
                    {
                        list.Add(b);
                    }
                }
            }
            return list;
        }

        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0)
            {
                list.RemoveAt(i);
            }
        }

        // Sends Awake, OnEnable and OnDisable where the object's or its children's activation
        // changed, and stops the coroutines of objects that became inactive.
        internal static void Refresh(GameObject go)
        {
            if (suspended > 0 || go.destroyed)
            {
                return;
            }
            bool now = go.activeInHierarchy;
            if (go.activeState && !now)
            {
                foreach (Coroutine c in running.ToArray())
                {
                    if (ReferenceEquals(c.owner.gameObject, go))
                    {
                        Stop(c);
                    }
                }
            }
            go.activeState = now;
            foreach (Component c in go.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b is null || b.destroyed || go.activeState != now)
                {
                    continue;
                }
                MonoBehaviour m = b as MonoBehaviour;
                if (now && !(m is null) && !m.awoken)
                {
                    m.awoken = true;
                    Invoke(m, "Awake", null);
                }
                bool want = b.enabled && go.activeState && !b.destroyed;
                if (want != b.live)
                {
                    b.live = want;
                    Invoke(b, want ? "OnEnable" : "OnDisable", null);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        // Calls a message method by name (public or private, in the class or its bases); one
        // parameter gets value. A script's exception is logged and the frame goes on.
        internal static void Invoke(Component target, string name, object value)
        {
            Type type = target.GetType();
            string key = type.FullName + "." + name;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                m = FindMethod(type, name);
                methods[key] = m;
            }
            if (m == null)
            {
                return;
            }
            object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
            try
            {
                // The return value is dropped, so a message method written as an IEnumerator, such
                // as a coroutine Start, never runs its body here. Unity runs such a Start as a
                // coroutine.
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.routine = routine;
            c.owner = owner;
            running.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (ReferenceEquals(c.owner, owner))
                {
                    Stop(c);
                }
            }
        }

        private static void Stop(Coroutine c)
        {
            c.stopped = true;
            RemoveRef(running, c);
        }

        /// <summary>
        /// Only a Coroutine, AsyncOperation or WWW holds a routine back. Any other yielded value
        /// resumes it on the next frame, so unlike Unity no wait for seconds or for the end of the
        /// frame is honored.
        /// </summary>
        private static bool IsWaiting(object waitFor)
        {
            Coroutine c = waitFor as Coroutine;
            if (c != null)
            {
                return !c.done;
            }
            AsyncOperation op = waitFor as AsyncOperation;
            if (op != null)
            {
                return !op.isDone;
            }
            WWW www = waitFor as WWW;
            if (www != null)
            {
                return !www.isDone;
            }
            return false;
        }

        // Runs the coroutine to its next yield; when it ends, those waiting for it go on at once.
        private static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (c.stopped)
            {
                return;
            }
            if (more)
            {
                c.waitFor = c.routine.Current;
                c.frame = Frame;
                return;
            }
            c.done = true;
            RemoveRef(running, c);
            foreach (Coroutine waiter in running.ToArray())
            {
                if (ReferenceEquals(waiter.waitFor, c) && !waiter.stopped && !waiter.done)
                {
                    Step(waiter);
                }
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!(obj is null))
            {
                pendingDestroy.Add(obj);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            // A Transform is not removed on its own: destroying it destroys its whole object,
            // while Unity refuses to destroy a Transform and logs an error.
            if (!(component is null) && !(component is Transform))
            {
                RemoveRef(component.gameObject.components, component);
                Behaviour b = component as Behaviour;
                if (!(b is null) && b.live)
                {
                    b.live = false;
                    Invoke(b, "OnDisable", null);
                }
                MonoBehaviour m = component as MonoBehaviour;
                if (!(m is null))
                {
                    StopCoroutines(m);
                    if (m.awoken)
                    {
                        Invoke(m, "OnDestroy", null);
                    }
                }
                component.destroyed = true;
                return;
            }
            if (!(component is null))
            {
                go = component.gameObject;
            }
            if (go is null)
            {
                obj.destroyed = true;
                return;
            }
            // Leaves the scene first: OnDisable for what was live, then OnDestroy for what woke.
            Transform t = go.transform;
            if (t.parentField is null)
            {
                RemoveRef(roots, go);
            }
            else
            {
                RemoveRef(t.parentField.children, t);
                t.parentField = null;
            }
            go.inScene = false;
            Refresh(go);
            List<GameObject> tree = new List<GameObject>();
            AddTree(go, tree);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour m && m.awoken)
                    {
                        Invoke(m, "OnDestroy", null);
                    }
                }
            }
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                }
            }
        }
    }
}
