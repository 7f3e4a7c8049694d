/*
 * Rebuilds the level for another try and hands over to the start state once the loading screen has
 * faded.
 */
using UnityEngine;

public class cGameState_ReStart : cState<cGameManager>
{
    public cGameState_ReStart(cGameManager inParent) : base(inParent)
    {

    }

    /// <summary>
    /// Map, level UI with an empty progress bar, obstacles for the current level and the player are
    /// reset, run stats cleared and the camera set to its start view before the fade begins.
    /// </summary>
    public override void OnEnter()
    {
        cMapManager.Instance.InitMap();
        cMapManager.Instance.StartMoveSnowBall();

        int level = cUserInfo.UserInfoData.PlayLevel;
        cUI_InGame ui = cMonoSingleton<cUIManager>.Instance.GetUI<cUI_InGame>(eUIKey.INGAME);
        ui.SetLevelText(level);
        ui.SetProgressSlider(0);

        cObstacleManager.Instance.ResetObstacleGroup(level, Vector3.zero);
        cSingleton<cPlayerManager>.Instance.InitPlayer();

        cGameInfoData.Init();

        cSingleton<cGameManager>.Instance.CameraAction.ChangeState(eCAMERA_STATE.INGAME_START);

        cUI_Loading loadingUI = cMonoSingleton<cUIManager>.Instance.GetUI<cUI_Loading>(eUIKey.LOADING);
        loadingUI.FadeOut(FadeOutCallback);
        cSingleton<cCustomEventManager>.Instance.OnCommon_Restart();
    }

    /// <summary>
    /// Runs when the fade ends: the loading UI is removed and control passes to START, whose
    /// countdown begins play.
    /// </summary>
    private void FadeOutCallback()
    {
        cMonoSingleton<cUIManager>.Instance.RemoveUI(eUIKey.LOADING);
        _parent.ChangeState(eGAME_STATE.START);
    }

    public override void OnExit()
    {
        
    }
}
