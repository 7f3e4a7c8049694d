/// <summary>
/// Base of every UI made by cUIManager: OnCreate once after it is instantiated, OnInit each time it
/// is shown, OnRemove each time it is hidden.
/// </summary>
public abstract class cUIBase : cMonoBehaviourBase
{
    protected eUIKey _uiKey;
    protected eUI_TYPE _uiType;

    public eUIKey UIKey { get { return _uiKey; } }
    public eUI_TYPE UIType { get { return _uiType; } }

    public virtual void OnCreate() { }

    public virtual void OnInit() { }

    public virtual void OnRemove() { }
}
