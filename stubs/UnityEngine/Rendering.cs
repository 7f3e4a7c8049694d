// Stand-in for Unity's rendering and animation parts: Camera, Light, ParticleSystem, Animator (named clips with
// an end event), textures (blank pixels; EncodeToPNG writes a real PNG). Nothing is drawn.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3 }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture { get; set; }
        public void Render() { }
    }

    public class Light : Behaviour
    {
    }

    public class ParticleSystem : Behaviour
    {
        private bool _playing;

        public float time { get; set; }
        public MainModule main { get { return new MainModule(); } }
        public void Play() { _playing = true; }

        private void Update()
        {
            if (!_playing) { return; }
            time += Time.deltaTime;
            if (time >= main.duration + main.startLifetime.constantMax) { _playing = false; }
        }

        public struct MainModule
        {
            /// <summary>
            /// Duration and start lifetime are fixed at 1 here, whatever the system's settings, so
            /// a system played from time 0 stops once time reaches 2 seconds; Unity reads both from
            /// the system's main module.
            /// </summary>
            public float duration { get { return 1f; } }
            public MinMaxCurve startLifetime { get { return new MinMaxCurve(1f); } }
        }

        public struct MinMaxCurve
        {
            private readonly float _value;
            public MinMaxCurve(float value) { _value = value; }
            public float constantMax { get { return _value; } }
        }
    }

    public class AnimationClip : Object
    {
        public float length { get; internal set; }
        internal string _event;
    }

    public class RuntimeAnimatorController : Object
    {
        private readonly List<AnimationClip> _clips = new List<AnimationClip>();

        public AnimationClip[] animationClips { get { return _clips.ToArray(); } }

        internal void Add(string clipName, float length, string endEvent)
        {
            _clips.Add(new AnimationClip { name = clipName, length = length, _event = endEvent });
        }

        internal AnimationClip Find(string clipName) { return _clips.Find(c => c.name == clipName); }
    }

    /// <summary>Plays one named clip at a time; at its end the clip's event method is sent to the object once.</summary>
    public class Animator : Behaviour
    {
        private readonly RuntimeAnimatorController _controller = new RuntimeAnimatorController();
        /// <summary>
        /// Unlike Unity, where an animator starts its controller's default state by itself, nothing
        /// plays until Play names a clip, and Rebind returns to that idle state.
        /// </summary>
        private AnimationClip _clip;
        private float _time;
        private bool _ended;

        public RuntimeAnimatorController runtimeAnimatorController { get { return _controller; } }

        public void Play(string stateName)
        {
            _clip = _controller.Find(stateName);
            if (_clip == null) { Debug.LogWarning("Animator on " + name + ": state " + stateName + " could not be found"); }
            _time = 0f;
            _ended = false;
        }

        public void Rebind()
        {
            _clip = null;
            _time = 0f;
            _ended = false;
        }

        private void Update()
        {
            if (_clip == null || _ended) { return; }
            _time += Time.deltaTime;
            if (_time < _clip.length) { return; }
            _ended = true;
            if (!string.IsNullOrEmpty(_clip._event)) { gameObject.SendMessage(_clip._event, null); }
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public static RenderTexture active { get; set; }
    }

    public class Texture2D : Texture
    {
        private readonly byte[] _pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            _pixels = new byte[width * height * 4];
        }

        /// <summary>
        /// Ignores its arguments and copies nothing, unlike Unity, which reads from the active
        /// render target, so the pixels stay as allocated.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        /// <summary>The pixels as an RGBA PNG file (stored, blank).</summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                for (int y = 0; y < height; y++)
                {
                    z.WriteByte(0);
                    z.Write(_pixels, y * width * 4, width * 4);
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            BigEndian(header, 0, (uint)width);
            BigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void BigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            BigEndian(head, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) { head[4 + i] = (byte)type[i]; }
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int k = 0; k < 8; k++) { crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1; }
            }
            byte[] tail = new byte[4];
            BigEndian(tail, 0, ~crc);
            s.Write(tail, 0, 4);
        }
    }
}
