/*
 * Prepares the first in-game scene behind the logo: creates the selected character, sets up the
 * map, the in-game UI for the current level and its obstacles, points the camera at the start
 * view, then switches the main state to INGAME. The logo is removed when this state is left.
 */
using UnityEngine;

public class cMainState_GameLoading : cState<cMainManager>
{
    public cMainState_GameLoading(cMainManager inParent) : base(inParent)
    {

    }

    public override void OnEnter()
    {
        cMonoSingleton<cUIManager>.Instance.CreateUI<cUI_Logo>(eUIKey.LOGO, "UI_Logo");
        
        int characterID = cUserInfo.UserInfoData.SelectCharacterID;
        cSingleton<cPlayerManager>.Instance.CreateCharacter(characterID);
        cSingleton<cMapManager>.Instance.InitMap();

        int level = cUserInfo.UserInfoData.PlayLevel;
        cUI_InGame ui = cMonoSingleton<cUIManager>.Instance.CreateUI<cUI_InGame>(eUIKey.INGAME, "UI_InGame");
        ui.SetLevelText(level);
        ui.SetProgressSlider(0);
        cObstacleManager.Instance.ResetObstacleGroup(level, Vector3.zero);

        cSingleton<cGameManager>.Instance.CameraAction.ChangeState(eCAMERA_STATE.INGAME_START);
        _parent.ChangeState(eMAIN_STATE.INGAME);
    }

    public override void OnExit()
    {
        cMonoSingleton<cUIManager>.Instance.RemoveUI(eUIKey.LOGO);
    }
}
