/*
 * Each click flips one setting in the user info, saves the user info file and redraws that switch
 * from the stored value. OnInit redraws both switches so the popup matches the data each time it
 * is shown.
 */
using UnityEngine;

/// <summary>
/// Settings popup: sound and vibration switches, each saved as soon as it is changed.
/// </summary>
public class cUI_Setting : cUIBase
{
    [Space(5f)]
    [Header("--- Property ---")]
    [SerializeField] private UILabel _soundLabel;
    [SerializeField] private GameObject _soundOnObject;
    [SerializeField] private GameObject _soundOffObject;

    [Space(10f)]
    [SerializeField] private UILabel _vibrationLabel;
    [SerializeField] private GameObject _vibrationOnObject;
    [SerializeField] private GameObject _vibrationOffObject;

    public override void OnCreate()
    {
        base.OnCreate();

        _uiKey = eUIKey.SETTING;
        _uiType = eUI_TYPE.SUB;
    }

    public override void OnInit()
    {
        base.OnInit();

        RefreshSound();
        RefreshVibration();
    }

    public void Click_Sound()
    {
        AudioController.Play("SFX_UI_Button_Common");

        // Sound is stored as a volume: turning it on writes 1.0 and turning it off writes 0.0,
        // whatever level it had before.
        cUserInfo.UserInfoData.SoundValue = cUserInfo.UserInfoData.IsSound() ? 0.0f : 1.0f;
        // Only sound is passed to a manager here; vibration is only saved.
        cSoundManager.Instance.SetSoundSetting();
        cSaveDataManager.Instance.SaveUserInfoDataFile();

        RefreshSound();
    }

    public void Click_Vibration()
    {
        AudioController.Play("SFX_UI_Button_Common");

        // Vibration is stored as an int flag, 1 for on and 0 for off.
        cUserInfo.UserInfoData.IsVibrationValue = cUserInfo.UserInfoData.IsVibration() ? 0 : 1;
        cSaveDataManager.Instance.SaveUserInfoDataFile();

        RefreshVibration();
    }

    public void Click_Close()
    {
        AudioController.Play("SFX_UI_Button_Common");

        cUIManager.Instance.RemoveUI(this);
    }

    private void RefreshSound()
    {
        bool isOn = cUserInfo.UserInfoData.IsSound();
        _soundLabel.text = isOn ? "ON" : "OFF";
        // Exactly one of the on and off objects is active at a time.
        _soundOnObject.SetActive(isOn);
        _soundOffObject.SetActive(!isOn);
    }

    private void RefreshVibration()
    {
        bool isOn = cUserInfo.UserInfoData.IsVibration();
        _vibrationLabel.text = isOn ? "ON" : "OFF";
        _vibrationOnObject.SetActive(isOn);
        _vibrationOffObject.SetActive(!isOn);
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
