/// <summary>
/// One state for each eOBSTACLE_SYMMETRY_STATE value, indexed by the enum's int.
/// </summary>
public class cObstacleSymmetryStateMachine : cStateMachine<cObstacleSymmetry>
{
	public cObstacleSymmetryStateMachine(cObstacleSymmetry inParent) : base(inParent)
	{
		if (_stateArray == null)
		{
			// Five slots, one for each state filled in below; ChangeState ignores any key outside
			// 0 to 4, so a new state value needs a bigger array and its own line here.
			_stateArray = new cState<cObstacleSymmetry>[5];
		}

		// Init and OnRemove switch to NONE, which has no moves, to stop the wall.
		_stateArray[(int)eOBSTACLE_SYMMETRY_STATE.NONE] = new cObstacleSymmetryState_None(inParent);
		_stateArray[(int)eOBSTACLE_SYMMETRY_STATE.OPEN_WAIT] = new cObstacleSymmetryState_OpenWait(inParent);
		_stateArray[(int)eOBSTACLE_SYMMETRY_STATE.CLOSE] = new cObstacleSymmetryState_Close(inParent);
		_stateArray[(int)eOBSTACLE_SYMMETRY_STATE.CLOSE_WAIT] = new cObstacleSymmetryState_CloseWait(inParent);
		_stateArray[(int)eOBSTACLE_SYMMETRY_STATE.OPEN] = new cObstacleSymmetryState_Open(inParent);
	}
}
