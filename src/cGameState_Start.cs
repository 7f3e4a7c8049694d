/*
 * Counts down 0.8 seconds of game time after the camera view is reset and the snowball starts
 * moving, then switches the camera and the game into play. Entering also records the start level
 * and time for the end-of-run log.
 */
using UnityEngine;
using System;

public class cGameState_Start : cState<cGameManager>
{
    /// <summary>
    /// 카메라 움직임을 확인하여 플레이 상태로 변경하기 위해 체크할 시간
    /// </summary>
    private float _time;

    public cGameState_Start(cGameManager inParent) : base(inParent)
    {

    }

    public override void OnEnter()
    {
        cSingleton<cGameManager>.Instance.CameraAction.InitCameraView();
        cMapManager.Instance.StartMoveSnowBall();

        _time = 0.8f;
        this.SetCustomLog();
    }

    private void SetCustomLog()
    {
        cGameInfoData.PlayStartLevel = cUserInfo.UserInfoData.PlayLevel;
        cGameInfoData.PlayStartTime = DateTime.Now;
    }

    public override void OnFixedUpdate()
    {
        // With a fixed step of 0.02 the countdown drops below zero after about 40 steps.
        _time -= cTime.GameTime.FixedDeltaTime;

        if (_time < 0)
        {
            cSingleton<cGameManager>.Instance.CameraAction.ChangeState(eCAMERA_STATE.INGAME);
            _parent.ChangeState(eGAME_STATE.PLAY);
        }
    }

    public override void OnExit()
    {
        
    }
}
