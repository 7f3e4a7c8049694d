// Stand-in for Unity's Input: touches and keys, fed by StandIn.Host between frames.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { Escape = 27 }

    /// <summary>
    /// Carries only position and phase, while Unity's Touch also has fingerId, deltaPosition and
    /// more, so callers here cannot tell fingers apart by id.
    /// </summary>
    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private sealed class Finger { internal int Id; internal Vector2 Pos, Last; internal bool New = true, Released, Ended; }

        private static readonly List<Finger> _fingers = new List<Finger>();
        private static readonly List<Touch> _touches = new List<Touch>();
        private static readonly HashSet<KeyCode> _pending = new HashSet<KeyCode>(), _down = new HashSet<KeyCode>();

        public static int touchCount { get { return _touches.Count; } }
        public static Touch GetTouch(int index) { return _touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }

        internal static void TouchDown(int id, Vector2 pos)
        {
            Finger f = _fingers.Find(x => x.Id == id && !x.Ended);
            if (f == null) { _fingers.Add(new Finger { Id = id, Pos = pos, Last = pos }); return; }
            f.Pos = pos;
            f.Released = false;
        }

        internal static void TouchUp(int id)
        {
            Finger f = _fingers.Find(x => x.Id == id && !x.Ended);
            if (f != null) { f.Released = true; }
        }

        internal static void KeyDown(KeyCode key) { _pending.Add(key); }

        internal static void BeginFrame()
        {
            _fingers.RemoveAll(f => f.Ended);
            _touches.Clear();
            foreach (Finger f in _fingers)
            {
                TouchPhase phase;
                if (f.New) { phase = TouchPhase.Began; f.New = false; }
                else if (f.Released) { phase = TouchPhase.Ended; f.Ended = true; }
                else { phase = f.Pos == f.Last ? TouchPhase.Stationary : TouchPhase.Moved; }
                _touches.Add(new Touch { position = f.Pos, phase = phase });
                f.Last = f.Pos;
            }
            _down.Clear();
            _down.UnionWith(_pending);
            _pending.Clear();
        }

        internal static void Reset()
        {
            _fingers.Clear();
            _touches.Clear();
            _pending.Clear();
            _down.Clear();
        }
    }
}
