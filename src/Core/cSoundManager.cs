using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Applies the saved sound setting to the audio library and switches the mixer between the lobby
/// and play snapshots.
/// </summary>
public class cSoundManager : cSingleton<cSoundManager>
{
    private const string AUDIO_MIXER_PATH = "Sound/AudioMixer";
    private const float SNAPSHOT_TRANSITION_TIME = 0.5f;

    private AudioMixer _audioMixer = null;

    #region LifeCycle

    public void Initialize()
    {
        if (_audioMixer == null)
        {
            _audioMixer = Resources.Load<AudioMixer>(AUDIO_MIXER_PATH);
        }
    }

    public void Destroy()
    {
        _audioMixer = null;
    }

    #endregion

    #region Public

    /// <summary>
    /// SoundValue 1 plays at full volume and 0 mutes.
    /// </summary>
    public void SetSoundSetting()
    {
        AudioController.SetGlobalVolume(cUserInfo.UserInfoData.SoundValue);
    }

    public void ChangeAudioSnapshot(eAUDIO_SNAPSHOT_TYPE inSnapshotType)
    {
        if (_audioMixer == null)
        {
            return;
        }

        string snapshotName = inSnapshotType == eAUDIO_SNAPSHOT_TYPE.LOBBY ? "Lobby" : "Play";
        AudioMixerSnapshot snapshot = _audioMixer.FindSnapshot(snapshotName);
        if (snapshot != null)
        {
            snapshot.TransitionTo(SNAPSHOT_TRANSITION_TIME);
        }
    }

    #endregion
}
