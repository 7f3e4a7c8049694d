/*
 * Runs the start loading phase. On entry it loads table data, save data, sound settings, the
 * result UI resource, the lobby UI and items, then starts three asynchronous loads for map,
 * obstacles and effects. Each completion sets its flag and calls CheckLoadComplete, which moves to
 * LOBBY once all three are set. Exit sends the in-lobby event and removes the logo UI.
 */
using UnityEngine;

public class cMainState_StartLoading : cState<cMainManager>
{
    private bool _isLoadMap;
    private bool _isLoadObstacle;
    private bool _isLoadEffect;

    public cMainState_StartLoading(cMainManager inParent) : base (inParent)
    { }

    public override void OnEnter()
    {
        // The flags are reset on every entry, so a later entry waits for fresh completions instead
        // of reusing old ones.
        _isLoadMap = false;
        _isLoadObstacle = false;
        _isLoadEffect = false;

        cExcelDataManager.Load();
        cSingleton<cSaveDataManager>.Instance.Load();
        cSingleton<cSoundManager>.Instance.SetSoundSetting();
        cResourceManager.LoadResource<GameObject>("UI/UI_Result");
        cMonoSingleton<cUIManager>.Instance.CreateUI<cUI_Lobby>(eUIKey.LOBBY, "UI_Lobby");
        cSingleton<cItemManager>.Instance.Load();
        cSingleton<cMapManager>.Instance.Load(LoadMapComplete);
        cSingleton<cObstacleManager>.Instance.Load(LoadObstacleComplete);
        cSingleton<cEffectManager>.Instance.Load(LoadEffectComplete);
    }

    private void LoadMapComplete()
    {
        _isLoadMap = true;
        CheckLoadComplete();
    }

    private void LoadObstacleComplete()
    {
        _isLoadObstacle = true;
        CheckLoadComplete();
    }

    private void LoadEffectComplete()
    {
        _isLoadEffect = true;
        CheckLoadComplete();
    }

    private void CheckLoadComplete()
    {
        // Completion order does not matter; whichever callback arrives last triggers the change.
        if (_isLoadMap == true &&
            _isLoadObstacle == true &&
            _isLoadEffect == true)
        {
            _parent.ChangeState(eMAIN_STATE.LOBBY);
        }
    }

    public override void OnExit()
    {
        cSingleton<cCustomEventManager>.Instance.OnCommon_InLobby();
        cMonoSingleton<cUIManager>.Instance.RemoveUI(eUIKey.LOGO);
    }
}
