/*
 * Runs the lobby phase. It turns on lobby lighting, creates the lobby UI, resets the game state to
 * NONE, fades out any leftover loading screen, and starts the lobby music and audio snapshot. Exit
 * removes the lobby UI.
 */
using UnityEngine;

public class cMainState_Lobby : cState<cMainManager>
{
    public cMainState_Lobby(cMainManager inParent) : base(inParent)
    { }

    public override void OnEnter()
    {
        cMonoSingleton<cLightManager>.Instance.EnableLobbyLight(true);
        cMonoSingleton<cLightManager>.Instance.EnableInGameLight(false);

        cMonoSingleton<cUIManager>.Instance.CreateUI<cUI_Lobby>(eUIKey.LOBBY, "UI_Lobby");
        
        cSingleton<cGameManager>.Instance.ChangeState(eGAME_STATE.NONE);
        cUI_Loading _loadingUI = cMonoSingleton<cUIManager>.Instance.GetUI<cUI_Loading>(eUIKey.LOADING);
        // The loading UI is removed only after its fade-out ends, through FadeOutCallback.
        if (_loadingUI != null)
        {
            _loadingUI.FadeOut(FadeOutCallback);
        }

        // This check keeps a re-entry into the lobby from restarting music that is already
        // playing.
        if (!AudioController.IsPlaying("BGM_Game_1"))
        {
            AudioController.Play("BGM_Game_1");
        }

        cSingleton<cSoundManager>.Instance.ChangeAudioSnapshot(eAUDIO_SNAPSHOT_TYPE.LOBBY);
    }

    private void FadeOutCallback()
    {
        cMonoSingleton<cUIManager>.Instance.RemoveUI(eUIKey.LOADING);
    }

    public override void OnExit()
    {
        cMonoSingleton<cUIManager>.Instance.RemoveUI(eUIKey.LOBBY);
    }
}
