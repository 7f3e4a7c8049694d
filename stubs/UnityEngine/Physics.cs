// Stand-in for Unity's physics: Rigidbody velocity integration (no gravity), box and sphere colliders with
// world bounds, and OnTriggerEnter/OnTriggerExit messages after each fixed step.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        private Vector3 _velocity;
        internal bool _sleeping;

        public Vector3 velocity { get { return _velocity; } set { _velocity = value; _sleeping = false; } }
        public void Sleep() { _sleeping = true; _velocity = Vector3.zero; }

        public void AddForce(Vector3 force)
        {
            // Mass is ignored, so the force acts as on a body of mass 1, unlike Unity, which
            // divides by the Rigidbody's mass.
            velocity = _velocity + force * Time.fixedDeltaTime;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t._parent)
                {
                    Rigidbody r = t._gameObject.GetComponent<Rigidbody>();
                    if (r != null) { return r; }
                }
                return null;
            }
        }

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }

        public override Bounds bounds
        {
            get
            {
                Vector3 half = Vector3.Scale(size, transform.lossyScale) * 0.5f;
                Quaternion r = transform.rotation;
                Vector3 ax = r * new Vector3(half.x, 0f, 0f), ay = r * new Vector3(0f, half.y, 0f), az = r * new Vector3(0f, 0f, half.z);
                Vector3 ext = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
                    Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y), Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
                return new Bounds(transform.TransformPoint(center), ext * 2f);
            }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
                return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r));
            }
        }
    }

    public static class Physics
    {
        private sealed class Pair
        {
            internal Collider A, B;
            internal static Pair Of(Collider a, Collider b) { return new Pair { A = a, B = b }; }
        }

        private sealed class PairComparer : IEqualityComparer<Pair>
        {
            public bool Equals(Pair x, Pair y) { return ReferenceEquals(x.A, y.A) && ReferenceEquals(x.B, y.B); }
            public int GetHashCode(Pair p) { return p.A.GetHashCode() * 31 + p.B.GetHashCode(); }
        }

        private static readonly List<Collider> _colliders = new List<Collider>();
        private static readonly List<Rigidbody> _bodies = new List<Rigidbody>();
        private static HashSet<Pair> _touching = new HashSet<Pair>(new PairComparer());

        internal static void Register(Component c)
        {
            if (c is Collider) { _colliders.Add((Collider)c); }
            if (c is Rigidbody) { _bodies.Add((Rigidbody)c); }
        }

        internal static void Unregister(Component c)
        {
            if (c is Collider) { Loop.RemoveRef(_colliders, (Collider)c); }
            if (c is Rigidbody) { Loop.RemoveRef(_bodies, (Rigidbody)c); }
        }

        internal static void Reset()
        {
            _colliders.Clear();
            _bodies.Clear();
            _touching.Clear();
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody b in _bodies.ToArray())
            {
                // Moves by velocity alone, with no gravity or drag, unlike a Unity Rigidbody,
                // which has gravity on by default.
                if (!b._destroyed && !b._sleeping && b.gameObject.activeInHierarchy) { b.transform.position += b.velocity * dt; }
            }
            List<Collider> live = _colliders.FindAll(IsLive);
            Rigidbody[] bodies = live.ConvertAll(c => c.attachedRigidbody).ToArray();
            Bounds[] bounds = live.ConvertAll(c => c.bounds).ToArray();
            HashSet<Pair> now = new HashSet<Pair>(new PairComparer());
            List<Pair> entered = new List<Pair>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    // Overlap is tested on world axis-aligned boxes, so spheres and rotated boxes
                    // count as their enclosing boxes, unlike Unity, which tests the real shapes;
                    // pairs with no trigger get no contact or response.
                    if (bodies[i] == bodies[j] || !(live[i].isTrigger || live[j].isTrigger) || !bounds[i].Intersects(bounds[j])) { continue; }
                    Pair pair = Pair.Of(live[i], live[j]);
                    now.Add(pair);
                    if (!_touching.Contains(pair) && !_touching.Contains(Pair.Of(live[j], live[i]))) { entered.Add(pair); }
                }
            }
            foreach (Pair old in _touching)
            {
                Pair swapped = Pair.Of(old.B, old.A);
                if (now.Contains(old) || now.Contains(swapped)) { continue; }
                if (IsLive(old.A) && IsLive(old.B)) { Send(old, "OnTriggerExit"); }
            }
            _touching = now;
            foreach (Pair pair in entered)
            {
                if (IsLive(pair.A) && IsLive(pair.B)) { Send(pair, "OnTriggerEnter"); }
            }
        }

        private static bool IsLive(Collider c) { return !c._destroyed && c.gameObject.activeInHierarchy; }

        private static void Send(Pair pair, string message)
        {
            Loop.SendToAll(pair.A.gameObject, message, pair.B);
            if (IsLive(pair.A) && IsLive(pair.B)) { Loop.SendToAll(pair.B.gameObject, message, pair.A); }
        }
    }
}
