/*
 * Shows the tutorial UI and marks the tutorial as seen, saving that at once on entry rather than
 * when the tutorial ends; leaving removes the UI.
 */
using UnityEngine;

public class cGameState_Tutorial : cState<cGameManager>
{
    public cGameState_Tutorial(cGameManager inParent) : base(inParent)
    {

    }

    public override void OnEnter()
    {
        cMonoSingleton<cUIManager>.Instance.CreateUI<cUI_Tutorial>(eUIKey.TUTORIAL, "UI_Tutorial");
        cUserInfo.UserInfoData.IsTutorial = 1;
        cSingleton<cSaveDataManager>.Instance.SaveUserInfoDataFile();

    }

    public override void OnExit()
    {
        cMonoSingleton<cUIManager>.Instance.RemoveUI(eUIKey.TUTORIAL);
    }
}
