/*
 * Runs the in-game layer: Initialize creates the game state machine and camera action and
 * initializes the map, obstacle, player and item managers, and FixedUpdate updates the camera and
 * then the current game state. It also handles level progress, the daily and all-time best level
 * with saving and leaderboard reporting, an interstitial ad on every third request, the rating and
 * social link actions, and the result screenshot. State queries return NONE while no state machine
 * exists.
 */
using System;
using UnityEngine;

public class cGameManager : cSingleton<cGameManager>
{
    /// <summary>
    /// 게임에 진행 상태 관리
    /// </summary>
    private cGameStateMachine _stateMachine;

    /// <summary>
    /// 카메라 액션 관리
    /// </summary>
    private cCameraAction _cameraAction;

    public cCameraAction CameraAction { get { return _cameraAction; } }

    private int _interstitialAdsCount;

    /// <summary>
    /// The state machine and camera action are created once, but the four managers are
    /// re-initialized and the ad counter reset on every call.
    /// </summary>
    public void Initialize()
    {
        if (_stateMachine == null)
        {
            _stateMachine = new cGameStateMachine(this);
        }

        if (_cameraAction == null)
        {
            _cameraAction = new cCameraAction();
        }

        cMapManager.Instance.Initialize();
        cObstacleManager.Instance.Initialize();
        cPlayerManager.Instance.Initialize();
        cItemManager.Instance.Initialize();

        _interstitialAdsCount = 0;
    }

    /// <summary>
    /// The raised level goes into the profile and the in-game UI, but nothing is written to disk
    /// here.
    /// </summary>
    public void SetLevelUp()
    {
        int level = cUserInfo.UserInfoData.PlayLevel;
        level++;
        cUserInfo.UserInfoData.PlayLevel = level;
        cUI_InGame ui = cMonoSingleton<cUIManager>.Instance.GetUI<cUI_InGame>(eUIKey.INGAME);
        ui.SetLevelText(level);
    }

    /// <summary>
    /// 전면 광고 빈도 체크
    /// </summary>
    public void ExcuteAdsInterstitial()
    {
        // Counts calls and shows an ad on each third: calls 1 and 2 only count, call 3 shows the
        // ad and resets the counter to 0.
        _interstitialAdsCount++;

        if (_interstitialAdsCount >= 3)
        {
            cMonoSingleton<cAdsManager>.Instance.ShowInterstitial();
            _interstitialAdsCount = 0;
        }
    }

    public void ClickRateUsEvent()
    {
        cUI_CommonSelectPopup ui = cMonoSingleton<cUIManager>.
            Instance.CreateUI<cUI_CommonSelectPopup>(eUIKey.COMMON_SELECT_POPUP, "UI_CommonSelectPopup");

        // The event is logged with false when the popup opens and again with true from the Yes
        // callback.
        ui.InitPopup("Did you have great time playing this game?", RateUsSelectCallback_Yes, RateUsSelectCallback_No, true);
        cSingleton<cCustomEventManager>.Instance.OnToast_RateUsClick(false);
    }

    private void RateUsSelectCallback_Yes()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.runandbrake");
        cSingleton<cCustomEventManager>.Instance.OnToast_RateUsClick(true);

        cUI_CommonPopup ui = cMonoSingleton<cUIManager>.
           Instance.CreateUI<cUI_CommonPopup>(eUIKey.COMMON_POPUP, "UI_CommonPopup");

        ui.InitPopup("Thank you for your valuable feedback.", null, false);
    }

    private void RateUsSelectCallback_No()
    {
        cUI_CommonPopup ui = cMonoSingleton<cUIManager>.
          Instance.CreateUI<cUI_CommonPopup>(eUIKey.COMMON_POPUP, "UI_CommonPopup");

        ui.InitPopup("We will keep improving our game. ", null, true);
    }

    public void ClickFacebookEvent()
    {
        UnityEngine.Application.OpenURL("https://www.facebook.com/examplestudio/");

        cSingleton<cCustomEventManager>.Instance.OnToast_FacebookClick();
    }

    public void ClickYoutubeEvent()
    {
        UnityEngine.Application.OpenURL("https://www.youtube.com/channel/YOUR_CHANNEL_ID");

        cSingleton<cCustomEventManager>.Instance.OnToast_YoutubeClick();
    }

    public void SetBestLevel(int inLevel)
    {
        // The all-time best changes only on a strictly higher level; saving and the leaderboard
        // report happen only then, and the report's result is ignored.
        if(inLevel > cUserInfo.UserInfoData.BestLevel)
        {
            cUserInfo.UserInfoData.BestLevel = inLevel;
            cSingleton<cSaveDataManager>.Instance.SaveUserInfoDataFile();

            cSingleton<cGooglePlayGamesManager>.Instance.ReportScore(inLevel, "YOUR_LEADERBOARD_ID", delegate (bool inIsSuccess)
            {

            });
        }

        // Today's date as a short date string, which follows the current culture, is compared with
        // the one stored in preferences to tell whether the day has changed.
        string today = DateTime.Today.ToShortDateString();
        // The first call ever stores the date and this run's level as today's best.
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("TodayBestStage", string.Empty)))
        {
            PlayerPrefs.SetString("TodayBestStage", today);
            cUserInfo.UserInfoData.ToDayLevel = inLevel;
            cSingleton<cSaveDataManager>.Instance.SaveUserInfoDataFile();
        }
        else
        {
            // A different stored date means a new day: the daily best restarts at this run's level
            // even if lower, e.g. a stored 12 becomes 5 after a level 5 run.
            if (!today.Equals(PlayerPrefs.GetString("TodayBestStage", string.Empty), System.StringComparison.OrdinalIgnoreCase))
            {
                cSingleton<cCustomEventManager>.Instance.OnToast_ToDayBestLevel();

                PlayerPrefs.SetString("TodayBestStage", today);
                cUserInfo.UserInfoData.ToDayLevel = inLevel;
                cSingleton<cSaveDataManager>.Instance.SaveUserInfoDataFile();
            }
            else
            {
                // On the same day the daily best only rises, and the file is saved only when it
                // does.
                if (cUserInfo.UserInfoData.ToDayLevel < inLevel)
                {
                    cUserInfo.UserInfoData.ToDayLevel = inLevel;
                    cSingleton<cSaveDataManager>.Instance.SaveUserInfoDataFile();
                }
            }
        }
    }

    /// <summary>
    /// 스크린샷 찍을때 다 찍혀야하기 때문에 콜백으로 처리함
    /// </summary>
    public bool TakeGameScreenShot(bool inIsFinishLevel, Action inCallback)
    {
        // A screenshot texture already held makes this return false without capturing, so the
        // caller must run its own follow-up, as the result state does.
        if(cSingleton<cShareManager>.Instance.GetGameScreenShotTexture() != null)
        {
            return false;
        }

        // The capture region is 720 by 720 from the origin, taken through the main camera together
        // with the UI root.
        Rect rect = new Rect();
        rect.width = 720;
        rect.height = 720;
        rect.x = 0;
        rect.y = 0;

        cSingleton<cShareManager>.Instance.TakeScreenShot(cMonoSingleton<cCameraManager>.Instance.MainCamera, 
            cMonoSingleton<cUIManager>.Instance.UIRoot, rect, inCallback, false, true);

        return true;
    }
    #region Public

    public void FixedUpdate()
    {
        // In every fixed step the camera is updated before the game state.
        cMonoSingleton<cCameraManager>.Instance.UpdateCamera();

        if (_stateMachine != null)
        {
            _stateMachine.FixedUpdate();
        }
    }

    /// <summary>
    /// After this, ChangeState does nothing and key queries return NONE until Initialize runs
    /// again.
    /// </summary>
    public void Destroy()
    {
        if (_stateMachine != null)
        {
            _stateMachine.Destroy();
            _stateMachine = null;
        }

        if (_cameraAction != null)
        {
            _cameraAction.Destroy();
            _cameraAction = null;
        }

        cPlayerManager.Instance.Destroy();
        cObstacleManager.Instance.Destroy();
        cMapManager.Instance.Destroy();
        cItemManager.Instance.Destroy();
    }

    public void ChangeState(eGAME_STATE inStateKey, Action inEndEventCallback = null)
    {
        if (_stateMachine == null)
        {
            return;
        }

        // The enum value is passed as the integer slot index that cGameStateMachine fills.
        _stateMachine.ChangeState((int) inStateKey, inEndEventCallback);
    }

    public cState<cGameManager> GetCurState(eGAME_STATE inStateKey)
    {
        if (_stateMachine == null)
        {
            return null;
        }

        return _stateMachine.GetCurState();
    }

    public eGAME_STATE GetCurStateKey()
    {
        if (_stateMachine == null)
        {
            return eGAME_STATE.NONE;
        }

        return (eGAME_STATE) _stateMachine.GetCurStateKey();
    }

    public eGAME_STATE GetPrevStateKey()
    {
        if (_stateMachine == null)
        {
            return eGAME_STATE.NONE;
        }

        return (eGAME_STATE) _stateMachine.GetPrevStateKey();
    }
    #endregion
}
