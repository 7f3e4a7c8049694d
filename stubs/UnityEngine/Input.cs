// Stand-in for Unity's Input: touches, keys and the mouse (as finger 0), fed by StandIn.Host between frames.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319, Mouse0 = 323, Mouse1 = 324 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        private sealed class Finger { internal int Id; internal Vector2 Pos, Last; internal bool New = true, Released, Ended; }

        private static readonly List<Finger> _fingers = new List<Finger>();
        private static readonly List<Touch> _touches = new List<Touch>();
        private static readonly HashSet<KeyCode> _pending = new HashSet<KeyCode>(), _down = new HashSet<KeyCode>();
        private static Vector3 _mouse;

        public static int touchCount { get { return _touches.Count; } }
        public static Touch[] touches { get { return _touches.ToArray(); } }
        public static Touch GetTouch(int index) { return _touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
        public static bool GetKey(KeyCode key) { return _down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static Vector3 mousePosition { get { return _mouse; } }
        public static bool GetMouseButton(int button) { return button == 0 && Phase0(TouchPhase.Began, TouchPhase.Moved, TouchPhase.Stationary); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && Phase0(TouchPhase.Began); }
        public static bool GetMouseButtonUp(int button) { return button == 0 && Phase0(TouchPhase.Ended); }
        public static bool multiTouchEnabled { get; set; }

        private static bool Phase0(params TouchPhase[] phases)
        {
            foreach (Touch t in _touches) { if (t.fingerId == 0) { return System.Array.IndexOf(phases, t.phase) >= 0; } }
            return false;
        }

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
                _touches.Add(new Touch { fingerId = f.Id, position = f.Pos, deltaPosition = f.Pos - f.Last, phase = phase, tapCount = 1 });
                f.Last = f.Pos;
                if (f.Id == 0) { _mouse = f.Pos; }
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
            _mouse = Vector3.zero;
        }
    }
}
