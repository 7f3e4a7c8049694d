// Stand-in for Unity's Resources, TextAsset and prefab assets: placeholder prefabs are small JSON nodes
// (see README) built into object trees; serialized reference fields are filled as a scene would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] _bytes;
        internal TextAsset(byte[] bytes) { _bytes = bytes; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(_bytes); } }
        public override string ToString() { return text; }
    }

    public class ResourceRequest : AsyncOperation
    {
        /// <summary>
        /// Stays null until the load runs on the next frame, whereas reading Unity's
        /// ResourceRequest.asset before isDone waits for the load to finish.
        /// </summary>
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();
        private static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();

        internal static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        internal static void Reset() { _cache.Clear(); _prefabs.Clear(); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            string key = path + "|" + type.FullName;
            Object found;
            if (_cache.TryGetValue(key, out found) && found != null) { return found; }
            string file = Path.Combine(Root, path), name = Path.GetFileName(path);
            found = null;
            if (File.Exists(file + ".prefab") && (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
            {
                GameObject template;
                if (!_prefabs.TryGetValue(path, out template) || template == null)
                {
                    template = Prefab.Build(Prefab.Parse(File.ReadAllText(file + ".prefab")), name, null, true);
                    _prefabs[path] = template;
                }
                found = type == typeof(GameObject) || type == typeof(Object) ? template : template.GetComponent(type);
            }
            else if (type == typeof(Object) || type == typeof(TextAsset))
            {
                // Only these three extensions are looked up as text, while Unity also imports
                // other files, such as .csv and .xml, as TextAsset.
                foreach (string ext in new[] { ".json", ".txt", ".bytes" })
                {
                    if (File.Exists(file + ext)) { found = new TextAsset(File.ReadAllBytes(file + ext)) { name = name }; break; }
                }
            }
            if (found == null && File.Exists(file + ".asset") && typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Object))
            {
                // A .asset file gives a new instance with its constructor's defaults and only its
                // name set, and the file's contents are never read, unlike Unity, which restores
                // the asset's saved field values.
                found = (Object)Activator.CreateInstance(type, true);
                found.name = name;
            }
            if (found != null) { _cache[key] = found; }
            return found;
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest request = new ResourceRequest();
            StandIn.Host.NextFrame(() => { request.asset = Load(path, type); request.isDone = true; });
            return request;
        }
    }

    internal static class Prefab
    {
        internal sealed class Clip { internal string Name, Event; internal float Length; }

        internal sealed class Node
        {
            internal string Name, Tag;
            internal bool? Trigger;
            internal float? Radius;
            internal float[] Size, Center, Position;
            internal readonly List<string> Components = new List<string>();
            internal readonly List<Clip> Clips = new List<Clip>();
            internal readonly List<Node> Children = new List<Node>();
        }

        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
        private static int _assemblyCount;

        #region Parse and build
        internal static Node Parse(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
            {
                return ParseNode(doc.RootElement);
            }
        }

        private static Node ParseNode(JsonElement e)
        {
            Node n = new Node();
            foreach (JsonProperty p in e.EnumerateObject())
            {
                JsonElement v = p.Value;
                switch (p.Name)
                {
                    case "name": n.Name = v.GetString(); break;
                    case "tag": n.Tag = v.GetString(); break;
                    case "trigger": n.Trigger = v.GetBoolean(); break;
                    case "radius": n.Radius = v.GetSingle(); break;
                    case "size": n.Size = Floats(v); break;
                    case "center": n.Center = Floats(v); break;
                    case "position": n.Position = Floats(v); break;
                    case "components": foreach (JsonElement c in v.EnumerateArray()) { n.Components.Add(c.GetString()); } break;
                    case "children": foreach (JsonElement c in v.EnumerateArray()) { n.Children.Add(ParseNode(c)); } break;
                    case "clips":
                        foreach (JsonElement c in v.EnumerateArray())
                        {
                            JsonElement x;
                            n.Clips.Add(new Clip
                            {
                                Name = c.GetProperty("name").GetString(),
                                Length = c.TryGetProperty("length", out x) ? x.GetSingle() : 1f,
                                Event = c.TryGetProperty("event", out x) ? x.GetString() : null,
                            });
                        }
                        break;
                }
            }
            return n;
        }

        private static float[] Floats(JsonElement v)
        {
            List<float> list = new List<float>();
            foreach (JsonElement f in v.EnumerateArray()) { list.Add(f.GetSingle()); }
            while (list.Count < 3) { list.Add(0f); }
            return list.ToArray();
        }

        private static Vector3 V(float[] f) { return new Vector3(f[0], f[1], f[2]); }

        /// <summary>Builds the tree of a node: a template (outside the scene) or a scene object whose behaviours then wake.</summary>
        internal static GameObject Build(Node node, string name, Transform parent, bool template)
        {
            if (!template) { Loop.Building++; }
            GameObject root;
            try
            {
                root = BuildNode(node, name, parent, template);
                if (!template) { FillTree(root); }
            }
            finally
            {
                if (!template) { Loop.Building--; }
            }
            Loop.Sync(root);
            return root;
        }

        private static GameObject BuildNode(Node node, string name, Transform parent, bool template)
        {
            GameObject go = new GameObject(name, template);
            go._node = node;
            if (node.Tag != null) { go.tag = node.Tag; }
            if (parent != null) { go._transform.SetParent(parent, false); }
            if (node.Position != null) { go._transform.localPosition = V(node.Position); }
            foreach (string typeName in node.Components)
            {
                Type type = Resolve(typeName);
                if (type == null || type.IsAbstract) { Debug.LogWarning("Prefab " + name + ": unknown component " + typeName); continue; }
                Component c = go.AddComponent(type);
                if (c is Collider && node.Trigger.HasValue) { ((Collider)c).isTrigger = node.Trigger.Value; }
                if (c is BoxCollider && node.Size != null) { ((BoxCollider)c).size = V(node.Size); }
                if (c is BoxCollider && node.Center != null) { ((BoxCollider)c).center = V(node.Center); }
                if (c is SphereCollider && node.Center != null) { ((SphereCollider)c).center = V(node.Center); }
                if (c is SphereCollider && node.Radius.HasValue) { ((SphereCollider)c).radius = node.Radius.Value; }
                if (c is Animator)
                {
                    foreach (Clip clip in node.Clips) { ((Animator)c).runtimeAnimatorController.Add(clip.Name, clip.Length, clip.Event); }
                }
            }
            foreach (Node child in node.Children) { BuildNode(child, child.Name ?? "GameObject", go._transform, template); }
            return go;
        }

        /// <summary>A scene copy of an object: rebuilt from its prefab node, or else copied object by object.</summary>
        internal static GameObject Clone(GameObject source, Transform parent)
        {
            string name = source.name.EndsWith("(Clone)") ? source.name : source.name + "(Clone)";
            // A source with a prefab node is built anew from that node, so changes made to the
            // source after it was built are not carried over, unlike Unity's Instantiate, which
            // copies the object's current state.
            if (source._node != null) { return Build(source._node, name, parent, false); }
            Loop.Building++;
            GameObject copy;
            try { copy = CopyTree(source, name, parent); }
            finally { Loop.Building--; }
            Loop.Sync(copy);
            return copy;
        }

        private static GameObject CopyTree(GameObject source, string name, Transform parent)
        {
            GameObject go = new GameObject(name, false);
            go._activeSelf = source._activeSelf;
            go.tag = source.tag;
            if (parent != null) { go._transform.SetParent(parent, false); }
            go._transform.localPosition = source._transform.localPosition;
            go._transform.localRotation = source._transform.localRotation;
            go._transform.localScale = source._transform.localScale;
            foreach (Component c in source._components)
            {
                if (c is Transform || c._destroyed) { continue; }
                Component n = go.AddComponent(c.GetType());
                n._filled = true;
                for (Type t = c.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Every non-readonly instance field is copied as it is, private
                        // unserialized ones included, and references to objects inside the source
                        // tree still point there; Unity's Instantiate leaves unserialized fields
                        // at their defaults and points such references at the matching copies.
                        if (!f.IsInitOnly) { f.SetValue(n, f.GetValue(c)); }
                    }
                }
            }
            foreach (Transform child in source._transform._children) { CopyTree(child._gameObject, child._gameObject.name, go._transform); }
            return go;
        }
        #endregion

        #region Serialized fields
        private static void FillTree(GameObject root)
        {
            for (int pass = 0; pass < 8; pass++)
            {
                bool any = false;
                foreach (GameObject go in Loop.Tree(root))
                {
                    foreach (Component c in go._components.ToArray())
                    {
                        if (!c._filled) { any = true; FillFields(c); }
                    }
                }
                if (!any) { break; }
            }
        }

        /// <summary>Fills the new components under go (a component added at run time), then they wake.</summary>
        internal static void FillNew(GameObject go)
        {
            Loop.Building++;
            try { FillTree(go); }
            finally { Loop.Building--; }
        }

        /// <summary>Fills a component's empty serialized reference fields (the rule in README).</summary>
        private static void FillFields(Component c)
        {
            c._filled = true;
            if (c is MonoBehaviour) { FillObject(c, c.GetType(), c.gameObject, 0); }
        }

        private static void FillObject(object target, Type type, GameObject go, int depth)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) { continue; }
                    Type ft = f.FieldType;
                    if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
                    {
                        // An empty reference field is filled with a descendant named like the
                        // field, a component of the object itself, or a new child made for it,
                        // while Unity leaves a reference that is not assigned in the scene or
                        // prefab null.
                        if ((f.GetValue(target) as Object) == null) { f.SetValue(target, Find(go, f.Name, ft)); }
                    }
                    else if (depth < 3 && ft.IsClass && ft != typeof(string) && !ft.IsArray && !typeof(Object).IsAssignableFrom(ft)
                        && ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(System.Collections.IEnumerable).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft))
                    {
                        object inner = f.GetValue(target);
                        if (inner == null)
                        {
                            if (ft.IsAbstract || ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) { continue; }
                            inner = Activator.CreateInstance(ft, true);
                            f.SetValue(target, inner);
                        }
                        FillObject(inner, ft, FindChild(go, f.Name) ?? go, depth + 1);
                    }
                }
            }
        }

        /// <summary>The first descendant named like the field (leading underscores and case aside).</summary>
        private static GameObject FindChild(GameObject go, string fieldName)
        {
            string bare = fieldName.TrimStart('_');
            foreach (GameObject child in Loop.Tree(go))
            {
                if (child != go && (child.name == fieldName || string.Equals(child.name.TrimStart('_'), bare, StringComparison.OrdinalIgnoreCase))) { return child; }
            }
            return null;
        }

        private static object Find(GameObject go, string fieldName, Type type)
        {
            GameObject child = FindChild(go, fieldName);
            if (child != null)
            {
                if (type == typeof(GameObject)) { return child; }
                Component found = child.GetComponent(type);
                return found != null || type.IsAbstract ? found : child.AddComponent(type);
            }
            if (type != typeof(GameObject))
            {
                Component own = go.GetComponent(type);
                if (own != null || type.IsAbstract) { return own; }
            }
            GameObject blank = new GameObject(fieldName, false);
            blank._transform.SetParent(go._transform, false);
            return type == typeof(GameObject) ? (object)blank : blank.AddComponent(type);
        }
        #endregion

        #region Types
        /// <summary>A type by full or short name from any loaded assembly (components first).</summary>
        internal static Type Resolve(string name)
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            Type found;
            if (_types.TryGetValue(name, out found)) { return found; }
            if (assemblies.Length == _assemblyCount) { return null; }
            _assemblyCount = assemblies.Length;
            foreach (Assembly a in assemblies)
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
                foreach (Type t in types)
                {
                    if (!typeof(Component).IsAssignableFrom(t) || t.IsGenericTypeDefinition) { continue; }
                    _types[t.FullName] = t;
                    if (!_types.ContainsKey(t.Name)) { _types[t.Name] = t; }
                }
            }
            return _types.TryGetValue(name, out found) ? found : null;
        }
        #endregion
    }
}
