/// <summary>
/// How-to-play screen; closing it starts the run.
/// </summary>
public class cUI_Tutorial : cUIBase
{
    public override void OnCreate()
    {
        base.OnCreate();

        _uiKey = eUIKey.TUTORIAL;
        _uiType = eUI_TYPE.MAIN;
    }

    public override void OnInit()
    {
        base.OnInit();
    }

    /// <summary>
    /// The tutorial state's exit removes this UI.
    /// </summary>
    public void Click_Close()
    {
        AudioController.Play("SFX_UI_Button_Common");

        cGameManager.Instance.ChangeState(eGAME_STATE.START);
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
