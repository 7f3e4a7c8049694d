using System;

/// <summary>
/// Holds one state per key in _stateArray. ChangeState exits the current state, makes the new one
/// current and then enters it, so a state may change the state again inside its OnEnter.
/// </summary>
public class cStateMachine<T>
{
    protected T _parent;
    protected cState<T>[] _stateArray;

    private cState<T> _curState;
    private int _curStateKey;
    private int _prevStateKey;

    public cStateMachine(T inParent)
    {
        _parent = inParent;
    }

    public void ChangeState(int inStateKey, Action inEndEventCallback = null)
    {
        if (_stateArray == null || inStateKey < 0 || inStateKey >= _stateArray.Length)
        {
            return;
        }

        if (_curState != null)
        {
            _curState.OnExit();
        }

        _prevStateKey = _curStateKey;
        _curStateKey = inStateKey;
        _curState = _stateArray[inStateKey];

        if (_curState != null)
        {
            _curState.OnEnter();
        }

        if (inEndEventCallback != null)
        {
            inEndEventCallback();
        }
    }

    public void Update()
    {
        if (_curState != null)
        {
            _curState.OnUpdate();
        }
    }

    public void FixedUpdate()
    {
        if (_curState != null)
        {
            _curState.OnFixedUpdate();
        }
    }

    public cState<T> GetCurState()
    {
        return _curState;
    }

    public int GetCurStateKey()
    {
        return _curStateKey;
    }

    public int GetPrevStateKey()
    {
        return _prevStateKey;
    }

    public void Destroy()
    {
        _curState = null;
        _stateArray = null;
    }
}
