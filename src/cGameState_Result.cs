/*
 * Ends a run: entering requests a screenshot, logs the game over event and sends a play log, and
 * after a 1.5 second wait the ad check runs and the result UI opens. Obstacles keep updating while
 * in this state. Leaving removes the result UI, clears obstacles, items, map and share data, and
 * forces a garbage collection.
 */
using System;
using UnityEngine;
using System.Collections;
using LitJson;
using UniRx;

public class cGameState_Result : cState<cGameManager>
{
    /// <summary>
    /// Cached so every result wait reuses one 1.5 second WaitForSeconds.
    /// </summary>
    private WaitForSeconds _waitForSeconds;

    public cGameState_Result(cGameManager inParent) : base(inParent)
    {
        if (_waitForSeconds == null)
        {
            _waitForSeconds = new WaitForSeconds(1.5f);
        }
    }

    public override void OnEnter()
    {
        // When no capture is started, the callback runs here directly, so the result UI still
        // appears.
        if(cSingleton<cGameManager>.Instance.TakeGameScreenShot(false, ScreenShotCallback) == false)
        {
            ScreenShotCallback();
        }

        cSingleton<cCustomEventManager>.Instance.OnToast_GameOverStage();
        this.SendCustomLog();
    }

    private void ScreenShotCallback()
    {
        // The wait runs as a coroutine started through UniRx's MainThreadDispatcher.
        MainThreadDispatcher.StartCoroutine(ResultWait());
    }

    private IEnumerator ResultWait()
    {
        yield return _waitForSeconds;
        cSingleton<cGameManager>.Instance.ExcuteAdsInterstitial();
        cMonoSingleton<cUIManager>.Instance.CreateUI<cUI_Result>(eUIKey.RESULT, "UI_Result");
    }

    public void SendCustomLog()
    {
        // Play time is milliseconds since PlayStartTime, e.g. 75.5 seconds gives 75500, sent with
        // the best, start and current level, run coins and obstacle layout.
        TimeSpan passedTime =  DateTime.Now - cGameInfoData.PlayStartTime;
        int playTime = (int) passedTime.TotalMilliseconds;
        cSingleton<cWebPacketHandler>.Instance.Req_CustomLog(cUserInfo.UserInfoData.BestLevel, playTime,
            cGameInfoData.PlayStartLevel, cUserInfo.UserInfoData.PlayLevel, cGameInfoData.GetGameCoin(),
            cGameInfoData.ObstacleDisposeInfo, null);
    }

    public override void OnFixedUpdate()
    {
        cObstacleManager.Instance.FixedUpdate();
    }

    public override void OnExit()
    {
        cMonoSingleton<cUIManager>.Instance.RemoveUI(eUIKey.RESULT);
        cObstacleManager.Instance.Clear();
        cSingleton<cItemManager>.Instance.Clear();
        
        
        cMapManager.Instance.Clear();
        cSingleton<cShareManager>.Instance.Destroy();

        System.GC.Collect();
    }
}
