/// <summary>
/// Fills a three-slot state table indexed by eCHECK_POINT_STATE, so each enum value cast to int
/// must lie in 0 to 2 and selects the state built for it.
/// </summary>
public class cCheckPointStateMachine : cStateMachine<cCheckPointMapObject>
{
    public cCheckPointStateMachine(cCheckPointMapObject inParent) : base(inParent)
    {
        if (_stateArray == null)
        {
            _stateArray = new cState<cCheckPointMapObject>[3];
        }
        
        _stateArray[(int)eCHECK_POINT_STATE.NONE] = new cCheckPointState_None(inParent);
        _stateArray[(int)eCHECK_POINT_STATE.IDLE] = new cCheckPointState_Idle(inParent);
        _stateArray[(int)eCHECK_POINT_STATE.CLEAR] = new cCheckPointState_Clear(inParent);
    }
}
