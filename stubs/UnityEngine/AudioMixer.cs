// Stand-in for Unity's AudioMixer and its snapshots: FindSnapshot gives one snapshot per name;
// TransitionTo records it as the mixer's CurrentSnapshot and prints it (no sound is mixed).
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    /// <summary>
    /// A mixer asset (loaded from Resources/Sound/AudioMixer.asset).
    /// </summary>
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, AudioMixerSnapshot> _snapshots = new Dictionary<string, AudioMixerSnapshot>();

        protected AudioMixer()
        {
        }

        /// <summary>Stand-in control: the snapshot last transitioned to (null at first).</summary>
        public AudioMixerSnapshot CurrentSnapshot { get; internal set; }

        public AudioMixerSnapshot FindSnapshot(string name)
        {
            AudioMixerSnapshot snapshot;
            if (!_snapshots.TryGetValue(name, out snapshot))
            {
                snapshot = new AudioMixerSnapshot(this, name);
                _snapshots.Add(name, snapshot);
            }
            return snapshot;
        }
    }

    /// <summary>
    /// A named mixer state.
    /// </summary>
    public class AudioMixerSnapshot : Object
    {
        internal AudioMixerSnapshot(AudioMixer inMixer, string inName)
        {
            audioMixer = inMixer;
            name = inName;
        }

        public AudioMixer audioMixer { get; private set; }

        public void TransitionTo(float timeToReach)
        {
            audioMixer.CurrentSnapshot = this;
            StandIn.Host.Print("[Audio] snapshot " + name);
        }
    }
}
