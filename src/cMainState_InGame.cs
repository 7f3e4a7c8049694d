/*
 * Runs the in-game phase. On entry it switches to in-game lighting, turns on the main camera, sets
 * up the player and game info, and shows a story loading screen; when that screen completes,
 * either the tutorial or the normal start state begins. On exit it removes the in-game UI, resets
 * the game state to NONE, and clears the player, obstacles, items, map and effects, then turns the
 * camera off.
 */
using UnityEngine;

public class cMainState_InGame : cState<cMainManager>
{
    public cMainState_InGame(cMainManager inParent) : base(inParent)
    { }

    public override void OnEnter()
    {
        cMonoSingleton<cLightManager>.Instance.EnableLobbyLight(false);
        cMonoSingleton<cLightManager>.Instance.EnableInGameLight(true);
        cMonoSingleton<cCameraManager>.Instance.EnableMainCamera(true);
        cSingleton<cPlayerManager>.Instance.InitPlayer();
        cGameInfoData.Init();
        cUI_StoryLoading _ui_storyLoading = cMonoSingleton<cUIManager>.Instance.CreateUI<cUI_StoryLoading>(eUIKey.STORY_LOADING, "UI_StoryLoading");
        // The game manager state changes only when loading finishes, through
        // LoadingCompleteCallback.
        _ui_storyLoading.SetCompleteCallback(LoadingCompleteCallback);
        cSingleton<cSoundManager>.Instance.ChangeAudioSnapshot(eAUDIO_SNAPSHOT_TYPE.PLAY);
        cSingleton<cCustomEventManager>.Instance.OnCommon_Play();
    }

    private void LoadingCompleteCallback()
    {
        cMonoSingleton<cUIManager>.Instance.RemoveUI(eUIKey.STORY_LOADING);

        // An IsTutorial value of 0 sends the player to TUTORIAL; any other value goes straight to
        // START.
        if(cUserInfo.UserInfoData.IsTutorial == 0)
        {
            cSingleton<cGameManager>.Instance.ChangeState(eGAME_STATE.TUTORIAL);
        }
        else
        {
            cSingleton<cGameManager>.Instance.ChangeState(eGAME_STATE.START);
        }
    }

    public override void OnExit()
    {
        cMonoSingleton<cUIManager>.Instance.RemoveUI(eUIKey.INGAME);
        cSingleton<cGameManager>.Instance.ChangeState(eGAME_STATE.NONE);
        cSingleton<cPlayerManager>.Instance.DestroyPlayer();
        cSingleton<cObstacleManager>.Instance.Clear();
        cSingleton<cItemManager>.Instance.Clear();
        cSingleton<cMapManager>.Instance.Clear();
        cSingleton<cEffectManager>.Instance.Clear();
        cMonoSingleton<cCameraManager>.Instance.EnableMainCamera(false);
    }
}
