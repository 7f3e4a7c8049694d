/// <summary>
/// One state of a cStateMachine; _parent is the object the machine drives.
/// </summary>
public class cState<T>
{
    protected T _parent;

    public cState(T inParent)
    {
        _parent = inParent;
    }

    public virtual void OnEnter() { }

    public virtual void OnExit() { }

    public virtual void OnUpdate() { }

    public virtual void OnFixedUpdate() { }
}
