/// <summary>
/// Main UI registered under the INDICATOR key; its lifecycle overrides only call cUIBase and add
/// nothing of their own.
/// </summary>
public class cUI_Indicator : cUIBase
{
    public override void OnCreate()
    {
        base.OnCreate();

        _uiKey = eUIKey.INDICATOR;
        _uiType = eUI_TYPE.MAIN;
    }

    public override void OnInit()
    {
        base.OnInit();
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
