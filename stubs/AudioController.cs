// Stand-in for the AudioController audio library: plays sounds by audio ID (printed, no sound is
// made), keeps which IDs are playing until stopped (lengths are unknown), and a global volume.
using System.Collections.Generic;

/// <summary>
/// Sound playback by audio ID.
/// </summary>
public static class AudioController
{
    private static readonly HashSet<string> _playing = new HashSet<string>();
    private static float _globalVolume = 1f;

    static AudioController()
    {
        StandIn.Host.Resetting += () =>
        {
            _playing.Clear();
            _globalVolume = 1f;
        };
    }

    public static void Play(string audioID)
    {
        _playing.Add(audioID);
        StandIn.Host.Print("[Audio] play " + audioID);
    }

    public static void Stop(string audioID)
    {
        if (_playing.Remove(audioID))
        {
            StandIn.Host.Print("[Audio] stop " + audioID);
        }
    }

    public static bool IsPlaying(string audioID)
    {
        return _playing.Contains(audioID);
    }

    public static void SetGlobalVolume(float volume)
    {
        _globalVolume = volume < 0f ? 0f : (volume > 1f ? 1f : volume);
        StandIn.Host.Print("[Audio] volume " + _globalVolume.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    public static float GetGlobalVolume()
    {
        return _globalVolume;
    }
}
