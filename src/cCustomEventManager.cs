/*
 * Singleton that sends gameplay analytics to Toast GameAnalytics, Facebook app events and
 * Singular. Initialize runs first, reading the country code and starting the Toast SDK. Public
 * OnCommon_ and OnToast_ methods are called at game moments; most return early when _isSend is
 * false, then send events built from the shared country code, platform value and current user
 * levels. One-time events are guarded by PlayerPrefs flags set to 1 after the first send, and a
 * stored play counter drives milestone events.
 */
using Facebook.Unity;
using BelneLor;
using Toast.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;

public class cCustomEventManager : cSingleton<cCustomEventManager>
{
    /// <summary>
    /// True only when initializeSdk returned 0; Pause checks it, while the event methods call
    /// traceEvent without checking it.
    /// </summary>
    bool _isInitTA = false;
    string _countryCode = string.Empty;
    /// <summary>
    /// Sent as the numeric value of most Toast events; Initialize sets it to 0, so the initial 1
    /// applies only before Initialize runs.
    /// </summary>
    int _platformValue = 1;

    // 테스트용
    bool _isSend = true;

    private const string TOAST_APP_KEY = "YOUR_TOAST_APP_KEY";
    private const string TOAST_COMPANY_ID = "YOUR_TOAST_COMPANY_ID";

    public void Initialize()
    {
        string version = Application.version;
        // Read once here and reused by every later event.
        _countryCode = NativePluginProxy.Instance.GetCountryCode();
        _platformValue = 0;

        GameAnalytics.setDebugMode(true);
        // Any result code other than 0 leaves _isInitTA false.
        _isInitTA = GameAnalytics.initializeSdk(TOAST_APP_KEY, TOAST_COMPANY_ID, version, false) == 0;
        // Every install reports the same fixed user ID string.
        GameAnalytics.setUserId("User", false);
        // Marks the session active; Pause later toggles it with traceDeactivation and
        // traceActivation.
        GameAnalytics.traceActivation();
    }

    /// <summary>
    /// Pause(true) ends the Toast active session and Pause(false) resumes it; both do nothing if
    /// the SDK did not initialize.
    /// </summary>
    public void Pause(bool inIsPause)
    {
        if( _isInitTA == false)
        {
            return;
        }

        if (inIsPause)
        {
            GameAnalytics.traceDeactivation();
        }
        else
        {
            GameAnalytics.traceActivation();
        }
    }


    private void LogFacebookEvent(string eventName, float valueToSum = 0)
    {
        // Facebook events are dropped without notice until the Facebook SDK is initialized.
        if (!FB.IsInitialized)
        {
            return;
        }

        // valueToSum is 0 for every call in this class, and no parameter dictionary is passed.
        FB.LogAppEvent(eventName, valueToSum, null);
    }

    private void LogSingularEvent( string evenetName )
    {
        // No initialization check is made before calling Singular.
        SingularSDK.Event(evenetName);
    }

    /// <summary>
    /// 앱 시작
    /// </summary>
    public void OnCommon_AppStart()
    {
        if( _isSend == false)
        {
            return;
        }

        // 첫 앱 시작
        if(PlayerPrefs.GetInt(cToastCustomEventParam_1.FIRST_APP_START, 0) == 0)
        {
            // Sent only to Toast, with BestLevel as the last argument; the flag written next keeps
            // this to the first launch on the device.
            GameAnalytics.traceEvent(cToastCustomEventCategoty.GAME_PLAY, cToastCustomEventName.FIRST_PLAY, cToastCustomEventParam_1.FIRST_APP_START, _countryCode, _platformValue, cUserInfo.UserInfoData.BestLevel);
            PlayerPrefs.SetInt(cToastCustomEventParam_1.FIRST_APP_START, 1);
        }
    }

    /// <summary>
    /// 로비 진입 시
    /// </summary>
    public void OnCommon_InLobby()
    {
        if (_isSend == false)
        {
            return;
        }

        // Flag 0 means not yet sent; after the event goes to all three services it becomes 1, so
        // later lobby visits send nothing.
        if(PlayerPrefs.GetInt(cCommonCustomEvent.FIRST_IN_LOBBY, 0) == 0)
        {
            GameAnalytics.traceEvent(cToastCustomEventCategoty.GAME_PLAY, cToastCustomEventName.FIRST_PLAY, cCommonCustomEvent.FIRST_IN_LOBBY, _countryCode, _platformValue, cUserInfo.UserInfoData.BestLevel);
            LogFacebookEvent(cCommonCustomEvent.FIRST_IN_LOBBY);
            LogSingularEvent(cCommonCustomEvent.FIRST_IN_LOBBY);
            PlayerPrefs.SetInt(cCommonCustomEvent.FIRST_IN_LOBBY, 1);
        }
    }

    /// <summary>
    /// 게임 플레이 시
    /// </summary>
    public void OnCommon_Play()
    {
        if (_isSend == false)
        {
            return;
        }

        if (PlayerPrefs.GetInt(cCommonCustomEvent.FIRST_PLAY, 0) == 0)
        {
            // First play reports PlayLevel, while first app start and first lobby report
            // BestLevel.
            GameAnalytics.traceEvent(cToastCustomEventCategoty.GAME_PLAY, cToastCustomEventName.FIRST_PLAY, cCommonCustomEvent.FIRST_PLAY, _countryCode, _platformValue, cUserInfo.UserInfoData.PlayLevel);
            LogFacebookEvent(cCommonCustomEvent.FIRST_PLAY);
            LogSingularEvent(cCommonCustomEvent.FIRST_PLAY);
            PlayerPrefs.SetInt(cCommonCustomEvent.FIRST_PLAY, 1);
        }

        // The play counter and the Toast play totals run on every play, not only the first.
        OnCommon_NuPlay();
        OnToast_Play();             
    }

    private void OnCommon_NuPlay()
    {
        // Stored count of plays, restarts included since OnCommon_Restart also calls this. Its
        // callers have already checked _isSend.
        int playCount = PlayerPrefs.GetInt(cToastCustomEventName.NU_PLAY, 0);
        ++playCount;

        bool isSend = false;

        // Milestones 1, 3, 5, 7 and 10 send an event; e.g. the third play sends "Play_3st". Counts
        // past 10 are still stored but send nothing.
        if( playCount == 1 || playCount == 3 || playCount == 5 || playCount == 7 || playCount == 10)
        {
            isSend = true;
        }
        
        if( isSend )
        {
            string param = string.Format(cToastCustomEventParam_1.PLAY_NU, playCount);
            GameAnalytics.traceEvent(cToastCustomEventCategoty.GAME_PLAY, cToastCustomEventName.NU_PLAY, param, _countryCode, _platformValue, cUserInfo.UserInfoData.BestLevel);
            LogFacebookEvent(param);
            LogSingularEvent(param);
        }
        // Saved on every call, so the count grows whether or not an event was sent.
        PlayerPrefs.SetInt(cToastCustomEventName.NU_PLAY, playCount);
    }

    /// <summary>
    /// 리스타트 발생 시
    /// </summary>
    public void OnCommon_Restart()
    {
        if (_isSend == false)
        {
            return;
        }

        if (PlayerPrefs.GetInt(cCommonCustomEvent.FIRST_RESTART, 0) == 0)
        {
            // A first restart is logged under the FIRST_PLAY event name with the FIRST_RESTART
            // parameter.
            GameAnalytics.traceEvent(cToastCustomEventCategoty.GAME_PLAY, cToastCustomEventName.FIRST_PLAY, cCommonCustomEvent.FIRST_RESTART, _countryCode, _platformValue, cUserInfo.UserInfoData.PlayLevel);
            LogFacebookEvent(cCommonCustomEvent.FIRST_RESTART);
            LogSingularEvent(cCommonCustomEvent.FIRST_RESTART);
            PlayerPrefs.SetInt(cCommonCustomEvent.FIRST_RESTART, 1);
        }

        // Unlike OnCommon_Play, the Toast total comes before the counter step, and no
        // per-character event is sent.
        OnToast_Restart();
        OnCommon_NuPlay();
    }

    /// <summary>
    /// 홈 버튼 클릭시 
    /// </summary>
    public void OnCommon_Home()
    {
        if (_isSend == false)
        {
            return;
        }

        if (PlayerPrefs.GetInt(cCommonCustomEvent.FIRST_HOME, 0) == 0)
        {
            // The first home press goes only to Facebook and Singular; Toast gets nothing.
            LogFacebookEvent(cCommonCustomEvent.FIRST_HOME);
            LogSingularEvent(cCommonCustomEvent.FIRST_HOME);
            PlayerPrefs.SetInt(cCommonCustomEvent.FIRST_HOME, 1);
        }
    }

    /// <summary>
    /// 토스트 게임 플레이
    /// </summary>
    private void OnToast_Play()
    {
        // Every play sends two Toast events: this total with parameter Play, then the
        // per-character count.
        GameAnalytics.traceEvent(cToastCustomEventCategoty.GAME_PLAY, cToastCustomEventName.PLAY_TOTAL, cToastCustomEventParam_1.PLAY, _countryCode, _platformValue, cUserInfo.UserInfoData.PlayLevel);
        // The selected character ID fills the format, e.g. ID 4 sends "Character_4".
        string characterParam = string.Format(cToastCustomEventParam_1.CHARACTER, cUserInfo.UserInfoData.SelectCharacterID);
        GameAnalytics.traceEvent(cToastCustomEventCategoty.GAME_PLAY, cToastCustomEventName.PLAY_CHA, characterParam, _countryCode, _platformValue, cUserInfo.UserInfoData.PlayLevel);
    }

    /// <summary>
    /// 토스트 리스타트 발생 시
    /// </summary>
    private void OnToast_Restart()
    {
        GameAnalytics.traceEvent(cToastCustomEventCategoty.GAME_PLAY, cToastCustomEventName.PLAY_TOTAL, cToastCustomEventParam_1.RESTART, _countryCode, _platformValue, cUserInfo.UserInfoData.PlayLevel);
    }

    /// <summary>
    /// 토스트 게임 오버 스테이지
    /// </summary>
    public void OnToast_GameOverStage()
    {
        if (_isSend == false)
        {
            return;
        }

        GameAnalytics.traceEvent(cToastCustomEventCategoty.GAME_PLAY, cToastCustomEventName.STAGE, cToastCustomEventParam_1.PLAY_STAGE, _countryCode, _platformValue, cUserInfo.UserInfoData.PlayLevel);
        // Each game-over stage report also tries the one-time Singular first-step event.
        OnSingular_FirstStep();
    }

    /// <summary>
    /// 금일 최고 레벨
    /// </summary>
    public void OnToast_ToDayBestLevel()
    {
        if (_isSend == false)
        {
            return;
        }

        // Reports today's best level in place of PlayLevel.
        GameAnalytics.traceEvent(cToastCustomEventCategoty.GAME_PLAY, cToastCustomEventName.STAGE, cToastCustomEventParam_1.PLAY_BEST_STAGE, _countryCode, _platformValue, cUserInfo.UserInfoData.ToDayLevel);
    }

    /// <summary>
    /// 캐릭터 구매
    /// </summary>
    public void OnToast_CharacterPurchase(int inCoin)
    {
        if (_isSend == false)
        {
            return;
        }

        // The coin amount takes the place of the platform value in this event.
        GameAnalytics.traceEvent(cToastCustomEventCategoty.GAME_PLAY, cToastCustomEventName.USE, cToastCustomEventParam_1.CHARACTER_PURCHASE, _countryCode, inCoin, cUserInfo.UserInfoData.PlayLevel);
    }

    /// <summary>
    /// 코인 획득 
    /// </summary>
    public void OnToast_GetGold(int inCoin)
    {
        if (_isSend == false)
        {
            return;
        }

        // Coins earned in play; inCoin again replaces the platform value.
        GameAnalytics.traceEvent(cToastCustomEventCategoty.GAME_PLAY, cToastCustomEventName.GET, cToastCustomEventParam_1.GAME_PLAY, _countryCode, inCoin, cUserInfo.UserInfoData.PlayLevel);
    }

    /// <summary>
    /// 광고로 코인 획득
    /// </summary>
    public void OnToast_GetAdsGold(int inCoin)
    {
        if (_isSend == false)
        {
            return;
        }

        // Same shape as OnToast_GetGold, with parameter Ads_1 marking coins from an ad.
        GameAnalytics.traceEvent(cToastCustomEventCategoty.GAME_PLAY, cToastCustomEventName.GET, cToastCustomEventParam_1.ADS_1, _countryCode, inCoin, cUserInfo.UserInfoData.PlayLevel);
    }

    /// <summary>
    /// 시간 보상으로 코인 획득 
    /// </summary>
    public void OnToast_GetTimeRewardGold(int inCoin)
    {
        if (_isSend == false)
        {
            return;
        }

        // Parameter FreeReward marks coins from the timed reward.
        GameAnalytics.traceEvent(cToastCustomEventCategoty.GAME_PLAY, cToastCustomEventName.GET, cToastCustomEventParam_1.FREE_REWARD, _countryCode, inCoin, cUserInfo.UserInfoData.PlayLevel);
    }

    /// <summary>
    /// RateUs 클릭
    /// </summary>
    public void OnToast_RateUsClick(bool inIsResult)
    {
        if (_isSend == false)
        {
            return;
        }

        // inIsResult false sends the Rate Us parameter, true sends Rate Us_2.
        if (inIsResult == false)
        {
            GameAnalytics.traceEvent(cToastCustomEventCategoty.GAME_PLAY, cToastCustomEventName.VIRAL, cToastCustomEventParam_1.RATE_US, _countryCode, _platformValue, cUserInfo.UserInfoData.PlayLevel);
        }
        else
        {
            GameAnalytics.traceEvent(cToastCustomEventCategoty.GAME_PLAY, cToastCustomEventName.VIRAL, cToastCustomEventParam_1.RATE_US_2, _countryCode, _platformValue, cUserInfo.UserInfoData.PlayLevel);
        }
        
    }

    /// <summary>
    /// FaceBookClick 클릭
    /// </summary>
    public void OnToast_FacebookClick()
    {
        if (_isSend == false)
        {
            return;
        }

        GameAnalytics.traceEvent(cToastCustomEventCategoty.GAME_PLAY, cToastCustomEventName.VIRAL, cToastCustomEventParam_1.FACEBOOK, _countryCode, _platformValue, cUserInfo.UserInfoData.PlayLevel);
        // A Facebook click also sends a Viral_Best_Stage stage event with PlayLevel; the YouTube
        // click does the same.
        GameAnalytics.traceEvent(cToastCustomEventCategoty.GAME_PLAY, cToastCustomEventName.STAGE, cToastCustomEventParam_1.VIRAL_BEST_STAGE, _countryCode, _platformValue, cUserInfo.UserInfoData.PlayLevel);
    }

    /// <summary>
    /// YoutubeClick 클릭
    /// </summary>
    public void OnToast_YoutubeClick()
    {
        if (_isSend == false)
        {
            return;
        }

        GameAnalytics.traceEvent(cToastCustomEventCategoty.GAME_PLAY, cToastCustomEventName.VIRAL, cToastCustomEventParam_1.YOUTUBE, _countryCode, _platformValue, cUserInfo.UserInfoData.PlayLevel);
        GameAnalytics.traceEvent(cToastCustomEventCategoty.GAME_PLAY, cToastCustomEventName.STAGE, cToastCustomEventParam_1.VIRAL_BEST_STAGE, _countryCode, _platformValue, cUserInfo.UserInfoData.PlayLevel);
    }

    /// <summary>
    /// Ranking 클릭
    /// </summary>
    public void OnToast_RankingClick()
    {
        if (_isSend == false)
        {
            return;
        }

        GameAnalytics.traceEvent(cToastCustomEventCategoty.GAME_PLAY, cToastCustomEventName.VIRAL, cToastCustomEventParam_1.RANKING, _countryCode, _platformValue, cUserInfo.UserInfoData.PlayLevel);
    }

    /// <summary>
    /// Share 클릭
    /// </summary>
    public void OnToast_ShareClick(bool inIsResult)
    {
        if (_isSend == false)
        {
            return;
        }

        // inIsResult false sends Share_1, true sends Share_2.
        if( inIsResult == false)
        {
            GameAnalytics.traceEvent(cToastCustomEventCategoty.GAME_PLAY, cToastCustomEventName.VIRAL, cToastCustomEventParam_1.SHARE_1, _countryCode, _platformValue, cUserInfo.UserInfoData.PlayLevel);
        }
        else
        {
            GameAnalytics.traceEvent(cToastCustomEventCategoty.GAME_PLAY, cToastCustomEventName.VIRAL, cToastCustomEventParam_1.SHARE_2, _countryCode, _platformValue, cUserInfo.UserInfoData.PlayLevel);
        }     
    }

    /// <summary>
    /// Singular FirstStep
    /// </summary>
    private void OnSingular_FirstStep()
    {
        // Sent once per device under its own PlayerPrefs flag; _isSend is not rechecked because
        // the public caller has already done so.
        if( PlayerPrefs.GetInt(cSingularCustomEvent.FIRST_STEP, 0) == 0)
        {
            LogSingularEvent(cSingularCustomEvent.FIRST_STEP);
            PlayerPrefs.SetInt(cSingularCustomEvent.FIRST_STEP, 1);
        }
    }

    /// <summary>
    /// Ads 클릭
    /// </summary>
    public void OnToast_AdsClick(bool inIsResult)
    {
        if (_isSend == false)
        {
            return;
        }

        // Only Singular receives these ad events: false logs the reward-ad start, true logs its
        // finish.
        if (inIsResult == false)
        {
            LogSingularEvent(cSingularCustomEvent.REWARD_AD_1_START);
        }
        else
        {
            LogSingularEvent(cSingularCustomEvent.REWARD_AD_1_FINISH);
        }
    }
}
