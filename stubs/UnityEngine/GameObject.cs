// Stand-in for Unity's GameObject: components, active state, tag, Find and SendMessage by method name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal readonly Transform _transform;
        internal bool _activeSelf = true, _template;
        internal Prefab.Node _node;
        private string _tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool template)
        {
            this.name = name;
            _template = template;
            _transform = new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            if (!template) { Loop.Objects.Add(this); }
        }

        public Transform transform { get { return _transform; } }
        /// <summary>
        /// Any string is accepted as a tag here, including one not defined in the project, and null
        /// becomes "Untagged", whereas Unity throws when an undefined tag is set.
        /// </summary>
        public string tag { get { return _tag; } set { _tag = value ?? "Untagged"; } }
        public bool CompareTag(string t) { return _tag == t; }
        public bool activeSelf { get { return _activeSelf; } }

        /// <summary>
        /// A destroyed object simply reads as inactive in this stub, while Unity throws
        /// MissingReferenceException when a destroyed GameObject's properties are read.
        /// </summary>
        public bool activeInHierarchy
        {
            get { return _activeSelf && !_destroyed && (_transform._parent == null || _transform._parent._gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf != value) { _activeSelf = value; Loop.Sync(this); }
        }

        /// <summary>
        /// Compares whole names only, so a path with '/' that Unity's Find would follow through the
        /// hierarchy finds nothing here; of several active objects with the name, the earliest
        /// created one still alive wins.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Loop.Objects.ToArray())
            {
                if (go.name == name && go.activeInHierarchy) { return go; }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type)) { throw new ArgumentException("Cannot add component " + type.Name); }
            if (type == typeof(Transform)) { return _transform; }
            Component c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            _components.Add(c);
            if (!_template)
            {
                if (c is Behaviour) { Loop.Behaviours.Add((Behaviour)c); }
                Physics.Register(c);
                if (Loop.Building == 0)
                {
                    Prefab.FillNew(this);
                    Loop.Sync(this);
                }
            }
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components) { if (type.IsInstanceOfType(c) && !c._destroyed) { return c; } }
            return null;
        }

        public Component[] GetComponents(Type type) { return Array.FindAll(Collect<Component>(false, false, false), c => type.IsInstanceOfType(c)); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { T[] a = Collect<T>(true, includeInactive, true); return a.Length > 0 ? a[0] : default(T); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Collect<T>(true, includeInactive, false); }

        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t._parent)
            {
                if (!t._gameObject.activeInHierarchy) { continue; }
                T c = t._gameObject.GetComponent<T>();
                if (c != null) { return c; }
            }
            return default(T);
        }

        private T[] Collect<T>(bool children, bool includeInactive, bool firstOnly)
        {
            List<T> list = new List<T>();
            Stack<GameObject> todo = new Stack<GameObject>();
            todo.Push(this);
            while (todo.Count > 0 && !(firstOnly && list.Count > 0))
            {
                GameObject go = todo.Pop();
                if (children && !includeInactive && !go.activeInHierarchy) { continue; }
                foreach (Component c in go._components) { if (c is T && !c._destroyed) { list.Add((T)(object)c); } }
                if (!children) { break; }
                for (int i = go._transform._children.Count - 1; i >= 0; i--) { todo.Push(go._transform._children[i]._gameObject); }
            }
            return list.ToArray();
        }

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in _components.ToArray())
                {
                    if (!(c is MonoBehaviour) || c._destroyed) { continue; }
                    MethodInfo m = Loop.FindMethod(c.GetType(), methodName, -1);
                    if (m == null) { continue; }
                    received = true;
                    Loop.Invoke(c, m, m.GetParameters().Length == 0 ? null : new object[] { value });
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }
}
