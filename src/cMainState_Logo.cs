/*
 * Runs the logo phase. It shows the logo UI, sets the web server address and starts initialization
 * through cGamebaseManager; the init callback then moves on to START_LOADING.
 */
using UnityEngine;

public class cMainState_Logo : cState<cMainManager>
{
    public cMainState_Logo(cMainManager inParent) : base(inParent)
    { }

    public override void OnEnter()
    {
        cMonoSingleton<cUIManager>.Instance.CreateUI<cUI_Logo>(eUIKey.LOGO, "UI_Logo");
        cMonoSingleton<cWebNetworkManager>.Instance.SetServerAddress("https://game-server.example:10002/runandback");
        cSingleton<cGamebaseManager>.Instance.Initialize(InitGamebaseCallback);
    }

    private void InitGamebaseCallback(bool inResult, Toast.Gamebase.GamebaseResponse.Launching.LaunchingInfo inLaunchingInfo)
    {
        // The move to START_LOADING happens whether or not initialization succeeded; only the app
        // start event depends on the result.
        _parent.ChangeState(eMAIN_STATE.START_LOADING);

        if (inResult)
        {
            cSingleton<cCustomEventManager>.Instance.OnCommon_AppStart();
        }
    }

    private void LoginCallback(bool inIsResult, string inToken, string inUserID)
    {
        if (inIsResult)
        {
            _parent.ChangeState(eMAIN_STATE.START_LOADING);
        }
        else
        {
        }
    }

    public override void OnExit()
    {
        
    }
}
