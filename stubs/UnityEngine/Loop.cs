// Stand-in for Unity's player loop: the scene's objects, lifecycle messages found by name, fixed steps,
// coroutines and end-of-frame destroys. Driven by StandIn.Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Loop
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Behaviour> Behaviours = new List<Behaviour>();
        internal static int Building;
        internal static bool InFixed;
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> _destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly List<Action> _next = new List<Action>();
        private static readonly Dictionary<Type, Methods> _methods = new Dictionary<Type, Methods>();
        private static readonly Dictionary<string, MethodInfo> _named = new Dictionary<string, MethodInfo>();
        private static float _fixedAccum;

        private sealed class Methods
        {
            internal MethodInfo Awake, Start, Update, FixedUpdate, LateUpdate, OnEnable, OnDisable, OnDestroy, OnApplicationPause;
        }

        #region Reflection
        private static Methods Of(Type t)
        {
            Methods m;
            if (!_methods.TryGetValue(t, out m))
            {
                m = new Methods
                {
                    Awake = FindMethod(t, "Awake", 0), Start = FindMethod(t, "Start", 0), Update = FindMethod(t, "Update", 0),
                    FixedUpdate = FindMethod(t, "FixedUpdate", 0), LateUpdate = FindMethod(t, "LateUpdate", 0),
                    OnEnable = FindMethod(t, "OnEnable", 0), OnDisable = FindMethod(t, "OnDisable", 0),
                    OnDestroy = FindMethod(t, "OnDestroy", 0), OnApplicationPause = FindMethod(t, "OnApplicationPause", 1),
                };
                _methods[t] = m;
            }
            return m;
        }

        /// <summary>An instance method by name, private too, most derived first; argCount -1 takes 0 or 1 parameters.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + ":" + name + ":" + argCount;
            MethodInfo found;
            if (_named.TryGetValue(key, out found)) { return found; }
            for (Type t = type; t != null && t != typeof(Component) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name == name && !m.IsGenericMethodDefinition && (argCount < 0 ? n <= 1 : n == argCount)) { found = m; break; }
                }
            }
            _named[key] = found;
            return found;
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            if (m == null) { return null; }
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                StandIn.Host.ReportException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                StandIn.Host.ReportException(e);
            }
            return null;
        }

        internal static void SendToAll(GameObject go, string method, object arg)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour && !c._destroyed) { Invoke(c, FindMethod(c.GetType(), method, 1), new object[] { arg }); }
            }
        }
        #endregion

        #region Active state
        internal static void Sync(Component c)
        {
            if (c is Behaviour) { SyncOne((Behaviour)c); }
        }

        /// <summary>Brings every behaviour under root in line with its active state: Awake once, OnEnable/OnDisable on change.</summary>
        internal static void Sync(GameObject root)
        {
            if (Building > 0 || root._template) { return; }
            foreach (GameObject go in Tree(root))
            {
                foreach (Component c in go._components.ToArray()) { Sync(c); }
            }
        }

        internal static List<GameObject> Tree(GameObject root)
        {
            List<GameObject> list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
            {
                foreach (Transform t in list[i]._transform._children) { list.Add(t._gameObject); }
            }
            return list;
        }

        private static void SyncOne(Behaviour b)
        {
            if (b._destroyed || b._gameObject._template || Building > 0) { return; }
            bool active = b._gameObject.activeInHierarchy;
            if (active && !b._awoken)
            {
                b._awoken = true;
                Invoke(b, Of(b.GetType()).Awake, null);
                if (b._destroyed) { return; }
                active = b._gameObject.activeInHierarchy;
            }
            bool live = active && b._awoken && b.enabled;
            if (live != b._live)
            {
                b._live = live;
                Invoke(b, live ? Of(b.GetType()).OnEnable : Of(b.GetType()).OnDisable, null);
            }
            if (!active) { StopCoroutines(b as MonoBehaviour); }
        }
        #endregion

        #region Destroy
        internal static void QueueDestroy(Object o, float t)
        {
            _destroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + t));
        }

        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o._destroyed) { return; }
            GameObject go = o as GameObject;
            if (go != null)
            {
                DestroyTree(go);
                Transform p = go._transform._parent;
                if (p != null) { RemoveRef(p._children, go._transform); }
            }
            else if (o is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (o is Component)
            {
                DestroyComponent((Component)o);
                RemoveRef(((Component)o)._gameObject._components, (Component)o);
            }
            else
            {
                o._destroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go._transform._children.ToArray()) { DestroyTree(child._gameObject); }
            foreach (Component c in go._components.ToArray()) { DestroyComponent(c); }
            go._destroyed = true;
            RemoveRef(Objects, go);
        }

        private static void DestroyComponent(Component c)
        {
            if (c._destroyed) { return; }
            Behaviour b = c as Behaviour;
            if (b != null)
            {
                if (b._live) { b._live = false; Invoke(b, Of(b.GetType()).OnDisable, null); }
                if (b._awoken) { Invoke(b, Of(b.GetType()).OnDestroy, null); }
                RemoveRef(Behaviours, b);
                StopCoroutines(b as MonoBehaviour);
            }
            Physics.Unregister(c);
            c._destroyed = true;
        }
        #endregion

        /// <summary>Removes by reference (Object.Equals treats destroyed objects as equal, as Unity's).</summary>
        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) { list.RemoveAt(i); }
        }

        #region Find
        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in Objects.ToArray())
            {
                if (!go.activeInHierarchy) { continue; }
                if (type.IsInstanceOfType(go)) { yield return go; }
                foreach (Component c in go._components.ToArray())
                {
                    if (type.IsInstanceOfType(c) && !c._destroyed) { yield return c; }
                }
            }
        }
        #endregion

        #region Coroutines
        internal static Coroutine StartCoroutine(IEnumerator routine, MonoBehaviour owner)
        {
            Coroutine c = new Coroutine { _owner = owner, _hasOwner = (object)owner != null };
            if (routine == null) { c._done = true; return c; }
            if (c._hasOwner && (owner._destroyed || !owner._gameObject.activeInHierarchy))
            {
                // This stub logs a warning where Unity logs this message as an error.
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                c._done = true;
                return c;
            }
            c._stack.Push(routine);
            _coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            if ((object)owner == null) { return; }
            foreach (Coroutine c in _coroutines)
            {
                if (c._owner == (object)owner) { c.Stop(); }
            }
        }

        private static void Step(Coroutine c)
        {
            c._frame = Time.frameCount;
            c._wait = null;
            while (!c._done)
            {
                if (c._stack.Count == 0) { c._done = true; break; }
                IEnumerator top = c._stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    StandIn.Host.ReportException(e);
                    c.Stop();
                    break;
                }
                if (!moved) { if (c._stack.Count > 0) { c._stack.Pop(); } continue; }
                object y = top.Current;
                if (y is IEnumerator) { c._stack.Push((IEnumerator)y); continue; }
                if (y is WaitForSeconds) { c._until = Time.time + ((WaitForSeconds)y)._seconds; }
                c._wait = y;
                break;
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (c._done) { continue; }
                if (c._hasOwner && (c._owner._destroyed || !c._owner._gameObject.activeInHierarchy)) { c.Stop(); continue; }
                object w = c._wait;
                bool ready;
                if (w is WaitForEndOfFrame) { ready = endOfFrame; }
                else if (endOfFrame || c._frame == Time.frameCount) { ready = false; }
                else if (w is WaitForSeconds) { ready = Time.time >= c._until; }
                else if (w is AsyncOperation) { ready = ((AsyncOperation)w).isDone; }
                else if (w is Coroutine) { ready = ((Coroutine)w)._done; }
                else { ready = true; }
                if (ready) { Step(c); }
            }
            _coroutines.RemoveAll(c => c._done);
        }
        #endregion

        #region Frame
        internal static void NextFrame(Action a) { lock (_next) { _next.Add(a); } }

        private static void RunPhase(bool start, Func<Methods, MethodInfo> pick)
        {
            Behaviour[] all = Behaviours.ToArray();
            foreach (Behaviour b in start ? all : new Behaviour[0])
            {
                if (b._destroyed || !b._live || b._started) { continue; }
                b._started = true;
                object r = Invoke(b, Of(b.GetType()).Start, null);
                if (r is IEnumerator && b is MonoBehaviour) { StartCoroutine((IEnumerator)r, (MonoBehaviour)b); }
            }
            foreach (Behaviour b in all)
            {
                if (!b._destroyed && b._live && b._started) { Invoke(b, pick(Of(b.GetType())), null); }
            }
        }

        internal static void Frame()
        {
            float dt = StandIn.Host.FrameTime;
            Time.BeginFrame(dt);
            Input.BeginFrame();
            Action[] next;
            lock (_next) { next = _next.ToArray(); _next.Clear(); }
            foreach (Action a in next)
            {
                try { a(); } catch (Exception e) { StandIn.Host.ReportException(e); }
            }
            _fixedAccum += dt * Time.timeScale;
            // Runs as many fixed steps as the accumulated scaled time covers, with no cap like
            // Unity's Time.maximumDeltaTime; for example, with FrameTime 1/60 and fixedDeltaTime
            // 0.02 the frames run 0, 1, 1, 1, 1, 1 steps, and the sixth frame gets its step only
            // because of the 1e-6 tolerance on an accumulator that is then about zero.
            while (Time.timeScale > 0f && _fixedAccum >= Time.fixedDeltaTime - 1e-6f)
            {
                _fixedAccum -= Time.fixedDeltaTime;
                InFixed = true;
                try
                {
                    RunPhase(true, m => m.FixedUpdate);
                    Physics.Step(Time.fixedDeltaTime);
                }
                finally { InFixed = false; }
            }
            RunPhase(true, m => m.Update);
            RunCoroutines(false);
            RunPhase(false, m => m.LateUpdate);
            RunCoroutines(true);
            float now = Time.time;
            List<KeyValuePair<Object, float>> due = _destroyQueue.FindAll(d => d.Value <= now + 1e-6f);
            _destroyQueue.RemoveAll(d => d.Value <= now + 1e-6f);
            foreach (KeyValuePair<Object, float> d in due) { DestroyNow(d.Key); }
        }

        internal static void ApplicationPause(bool pause)
        {
            foreach (Behaviour b in Behaviours.ToArray())
            {
                if (!b._destroyed && b._live) { Invoke(b, Of(b.GetType()).OnApplicationPause, new object[] { pause }); }
            }
        }

        internal static void Reset()
        {
            for (int pass = 0; pass < 4 && Objects.Count > 0; pass++)
            {
                foreach (GameObject go in Objects.ToArray())
                {
                    if (!go._destroyed && go._transform._parent == null) { DestroyNow(go); }
                }
            }
            Objects.Clear();
            Behaviours.Clear();
            _coroutines.Clear();
            _destroyQueue.Clear();
            _next.Clear();
            _fixedAccum = 0f;
            InFixed = false;
            Building = 0;
        }
        #endregion
    }
}
