// Stand-in for the Unity engine: the player loop. It makes the life-cycle calls as Unity does (Awake
// and OnEnable when a component comes alive in an active object, Start before its first Update,
// Update, LateUpdate, FixedUpdate, OnGUI, OnDisable, OnDestroy), runs coroutines and Invoke, and
// destroys objects at the end of the frame. Time is simulated: the host and the tests drive frames
// of a given length with Step, Run or RunUntil, so runs are fast and repeatable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// A yield instruction that waits while keepWaiting is true; it is run like a nested coroutine.
    /// </summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool mDone;

        public bool isDone
        {
            get { return mDone; }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal string MethodName;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Wait;
        internal float ResumeTime;
        internal int YieldFrame;
        internal bool EndOfFrame;
        internal bool Done;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static int frameCount { get; internal set; }
    }

    public static class Engine
    {
        /// <summary>Length of a frame when the caller gives none: 30 frames a second.</summary>
        public const float DefaultFrame = 1f / 30f;

        static readonly List<GameObject> sObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> sInvokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> sDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();
        static int sSuspended;
        internal static bool BuildingAsset;
        internal static Action BeforeFrame;
        /// <summary>Runs after Update each frame: the tween libraries advance here.</summary>
        internal static event Action AfterUpdate;

        class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Name;
            public float Time;
            public float Rate;
        }

        sealed class Scope : IDisposable
        {
            readonly Action mEnd;

            public Scope(Action end)
            {
                mEnd = end;
            }

            public void Dispose()
            {
                mEnd();
            }
        }

        /// <summary>While the scope lasts, added components get no life-cycle calls.</summary>
        internal static IDisposable Suspend()
        {
            sSuspended++;
            return new Scope(() => sSuspended--);
        }

        /// <summary>While the scope lasts, new objects are assets (prefabs) outside the scene.</summary>
        internal static IDisposable BuildAsset()
        {
            bool before = BuildingAsset;
            BuildingAsset = true;
            return new Scope(() => BuildingAsset = before);
        }

        internal static void Register(GameObject go)
        {
            if (!go.mIsAsset) sObjects.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in sObjects.ToArray())
            {
                if (!go.mDestroyed && !go.mIsAsset) yield return go;
            }
        }

        internal static IEnumerable<GameObject> RootObjects()
        {
            foreach (GameObject go in SceneObjects())
            {
                if (go.transform.parent == null) yield return go;
            }
        }

        static bool Live(GameObject go)
        {
            return sSuspended == 0 && !go.mIsAsset && go.activeInHierarchy;
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && !c.gameObject.mIsAsset) sBehaviours.Add(mb);
            if (Live(c.gameObject)) Wake(c);
        }

        static void Wake(Component c)
        {
            if (c.mDestroyed) return;
            if (!c.mAwoken)
            {
                c.mAwoken = true;
                Send(c, "Awake");
            }
            if (c is Behaviour b && b.mEnabled && !c.mEnableCalled && !c.mDestroyed && c.gameObject.activeInHierarchy)
            {
                c.mEnableCalled = true;
                Send(c, "OnEnable");
            }
        }

        static void Sleep(Component c)
        {
            if (c.mEnableCalled)
            {
                c.mEnableCalled = false;
                Send(c, "OnDisable");
            }
        }

        /// <summary>Wakes every active object of a hierarchy built while life-cycle calls were held.</summary>
        internal static void Activate(GameObject root)
        {
            if (sSuspended > 0 || root.mIsAsset) return;
            var all = new List<GameObject>();
            Walk(root.transform, all, true);
            foreach (GameObject go in all)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.mComponents.ToArray()) Wake(c);
            }
        }

        static void Walk(Transform t, List<GameObject> list, bool all)
        {
            list.Add(t.gameObject);
            foreach (Transform c in t.mChildren.ToArray())
            {
                if (all || c.gameObject.mActiveSelf) Walk(c, list, all);
            }
        }

        internal static void ActiveChanged(GameObject go, bool before)
        {
            if (sSuspended > 0 || go.mIsAsset) return;
            bool after = go.activeInHierarchy;
            if (before == after) return;
            var list = new List<GameObject>();
            Walk(go.transform, list, false);
            foreach (GameObject g in list)
            {
                foreach (Component c in g.mComponents.ToArray())
                {
                    if (after) Wake(c);
                    else Sleep(c);
                }
                if (!after) StopCoroutinesOf(g);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!Live(b.gameObject)) return;
            if (b.mEnabled) Wake(b);
            else Sleep(b);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (sMethods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethod)
                    {
                        m = mi;
                        if (mi.GetParameters().Length == 0) break;
                    }
                }
                if (m != null) break;
            }
            sMethods[key] = m;
            return m;
        }

        /// <summary>Calls a method as the engine does: an exception is logged and the game goes on.</summary>
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static void Send(Component c, string message)
        {
            if (!(c is MonoBehaviour)) return;
            MethodInfo m = FindMethod(c.GetType(), message);
            if (m == null || m.GetParameters().Length != 0) return;
            object result = Call(c, m, null);
            if (result is IEnumerator routine && c.gameObject.activeInHierarchy)
            {
                StartCoroutine((MonoBehaviour)c, routine, null);
            }
        }

        // ---- coroutines -------------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { Owner = owner, Routine = routine, MethodName = methodName };
            c.Stack.Push(routine);
            sCoroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in sCoroutines.ToArray())
            {
                if (c.Owner == (object)owner && match(c)) Finish(c);
            }
        }

        static void StopCoroutinesOf(GameObject go)
        {
            foreach (Coroutine c in sCoroutines.ToArray())
            {
                if (c.Owner.gameObject == (object)go) Finish(c);
            }
        }

        static void Finish(Coroutine c)
        {
            c.Done = true;
            sCoroutines.Remove(c);
        }

        static void Advance(Coroutine c)
        {
            c.Wait = null;
            c.EndOfFrame = false;
            c.ResumeTime = 0f;
            while (!c.Done)
            {
                IEnumerator top = c.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (!moved)
                {
                    c.Stack.Pop();
                    if (c.Stack.Count == 0) Finish(c);
                    continue;
                }
                object current = top.Current;
                c.YieldFrame = Time.frameCount;
                if (current is IEnumerator nested)
                {
                    c.Stack.Push(nested);
                    continue;
                }
                if (current is WaitForSeconds w) c.ResumeTime = Time.time + w.mSeconds;
                else if (current is WaitForEndOfFrame) c.EndOfFrame = true;
                else if (current is Coroutine || current is AsyncOperation) c.Wait = current;
                return;
            }
        }

        static bool Ready(Coroutine c)
        {
            if (c.Done || c.EndOfFrame || c.YieldFrame >= Time.frameCount) return false;
            if (c.Wait is Coroutine other) return other.Done;
            if (c.Wait is AsyncOperation op) return op.isDone;
            return Time.time >= c.ResumeTime;
        }

        // ---- Invoke -----------------------------------------------------------------------------

        internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float rate)
        {
            sInvokes.Add(new InvokeEntry { Owner = owner, Name = name, Time = Time.time + delay, Rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            sInvokes.RemoveAll(i => i.Owner == (object)owner && (name == null || i.Name == name));
        }

        // ---- destruction ------------------------------------------------------------------------

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            sDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.mDestroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.mChildren.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.mComponents.ToArray()) DestroyComponent(c);
                go.mDestroyed = true;
                go.transform.mDestroyed = true;
                Transform p = go.transform.parent;
                if (p != null) p.mChildren.Remove(go.transform);
                sObjects.Remove(go);
                return;
            }
            if (obj is Transform t)
            {
                // Destroying a Transform here destroys its whole object. Unity refuses, logging an
                // error, and leaves the object in place.
                DestroyNow(t.gameObject);
                return;
            }
            if (obj is Component comp)
            {
                DestroyComponent(comp);
                comp.gameObject.mComponents.Remove(comp);
                return;
            }
            obj.mDestroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is Transform) return;
            Sleep(c);
            if (c.mAwoken) Send(c, "OnDestroy");
            c.mDestroyed = true;
            if (c is MonoBehaviour mb)
            {
                sBehaviours.Remove(mb);
                StopCoroutines(mb, x => true);
                CancelInvoke(mb, null);
            }
        }

        // ---- frames -----------------------------------------------------------------------------

        /// <summary>Runs one frame of the given length in seconds.</summary>
        public static void Step(float seconds = DefaultFrame)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.unscaledTime += seconds;
            // Here realtimeSinceStartup advances by the simulated frame length. In Unity it
            // follows the wall clock, however long the frame really took.
            Time.realtimeSinceStartup += seconds;
            Time.time += Time.deltaTime;

            BeforeFrame?.Invoke();

            foreach (MonoBehaviour b in sBehaviours.ToArray())
            {
                if (!b.mStarted && b.mAwoken && !b.mDestroyed && b.isActiveAndEnabled)
                {
                    b.mStarted = true;
                    Send(b, "Start");
                }
            }
            // FixedUpdate is sent exactly once per frame here, whatever fixedDeltaTime and
            // timeScale are. Unity sends it zero or more times per frame to keep a fixed rate of
            // game time, and none while timeScale is 0.
            Broadcast("FixedUpdate");
            Broadcast("Update");
            AfterUpdate?.Invoke();
            foreach (Coroutine c in sCoroutines.ToArray())
            {
                if (Ready(c)) Advance(c);
            }
            foreach (InvokeEntry i in sInvokes.ToArray())
            {
                if (i.Time > Time.time || !sInvokes.Contains(i)) continue;
                if (i.Owner.mDestroyed)
                {
                    sInvokes.Remove(i);
                    continue;
                }
                if (i.Rate > 0f) i.Time += i.Rate;
                else sInvokes.Remove(i);
                MethodInfo m = FindMethod(i.Owner.GetType(), i.Name);
                if (m != null && i.Owner.gameObject.activeInHierarchy) Call(i.Owner, m, null);
            }
            Broadcast("LateUpdate");
            // OnGUI is sent once per frame in this stub. Unity sends it at least twice per frame,
            // once for layout and once for repaint, and again for each input event.
            Broadcast("OnGUI");
            GUI.EndFrame();
            Input.EndFrame();
            foreach (Coroutine c in sCoroutines.ToArray())
            {
                if (c.EndOfFrame && !c.Done) Advance(c);
            }
            foreach (KeyValuePair<Object, float> d in sDestroys.ToArray())
            {
                if (d.Value > Time.time) continue;
                sDestroys.Remove(d);
                DestroyNow(d.Key);
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in sBehaviours.ToArray())
            {
                if (b.mStarted && !b.mDestroyed && b.isActiveAndEnabled) Send(b, message);
            }
        }

        /// <summary>Runs frames until the given simulated time has passed.</summary>
        public static void Run(float seconds, float frame = DefaultFrame)
        {
            float end = Time.unscaledTime + seconds - frame * 0.5f;
            while (Time.unscaledTime < end) Step(frame);
        }

        /// <summary>
        /// Runs frames until the condition holds or the simulated time runs out; returns whether it
        /// holds. While a download runs, each frame lasts its length in real time too, so time-outs
        /// measure real waiting; otherwise a frame lets a millisecond pass for work on other threads.
        /// </summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 60f, float frame = DefaultFrame)
        {
            float end = Time.unscaledTime + maxSeconds;
            while (!condition())
            {
                if (Time.unscaledTime >= end) return false;
                Step(frame);
                System.Threading.Thread.Sleep(WWW.Pending > 0 ? (int)(frame * 1000) : 1);
            }
            return true;
        }

        /// <summary>Destroys every object and clears game time, for a fresh start in the same process.</summary>
        public static void Reset()
        {
            foreach (GameObject go in sObjects.ToArray())
            {
                if (go.transform.parent == null) DestroyNow(go);
            }
            sObjects.Clear();
            sBehaviours.Clear();
            sCoroutines.Clear();
            sInvokes.Clear();
            sDestroys.Clear();
            // The real-time clock goes on across fresh starts, as the wall clock does.
            Time.time = Time.unscaledTime = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            SceneManagement.SceneManager.ResetLoaded();
            AssetBundle.UnloadAllAssetBundles(true);
        }
    }
}
