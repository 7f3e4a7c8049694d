// Stand-in for Unity's Object, Component, Behaviour and MonoBehaviour: names, destroy (== null afterwards),
// instantiate, find, components and coroutines, driven by the loop in Loop.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a._destroyed, bn = (object)b == null || b._destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && _destroyed; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { if (obj != null) { Loop.QueueDestroy(obj, 0f); } }
        /// <summary>
        /// Does nothing here, unlike Unity, which keeps the object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static Object Instantiate(Object original) { return Instantiate(original, null); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original, null); }

        public static Object Instantiate(Object original, Transform parent)
        {
            if (original == null) { throw new ArgumentException("The Object you want to instantiate is null."); }
            GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            // Only GameObjects and components can be copied here, unlike Unity, which also clones
            // assets such as ScriptableObjects.
            if (source == null) { throw new NotSupportedException("Instantiate of " + original.GetType().Name); }
            GameObject copy = Prefab.Clone(source, parent);
            if (original is GameObject) { return copy; }
            int index = Array.IndexOf(source.GetComponents(original.GetType()), (Component)original);
            return copy.GetComponents(original.GetType())[index];
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Loop.FindAll(type)) { return o; }
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in Loop.FindAll(typeof(T))) { list.Add((T)o); }
            return list.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;
        internal bool _filled;

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }
        public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
        public bool CompareTag(string t) { return _gameObject.CompareTag(t); }
        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        internal bool _awoken, _started, _live;

        public bool enabled
        {
            get { return _enabled; }
            set { if (_enabled != value) { _enabled = value; Loop.Sync(this); } }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Loop.StartCoroutine(routine, this); }
        public void StopAllCoroutines() { Loop.StopCoroutines(this); }
    }

    public class YieldInstruction
    {
    }

    /// <summary>A running coroutine: a stack of enumerators and what its top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal MonoBehaviour _owner;
        internal bool _hasOwner, _done;
        internal object _wait;
        internal float _until;
        internal int _frame;

        internal void Stop() { _done = true; _stack.Clear(); }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>Something loading; a coroutine that yields it waits until isDone.</summary>
    public class AsyncOperation : YieldInstruction
    {
        protected internal bool _isDone;

        public virtual bool isDone { get { return _isDone; } protected internal set { _isDone = value; } }
    }
}
