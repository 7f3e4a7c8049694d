/// <summary>
/// Moves the wall back to its start at speed 2, then holds it open again.
/// </summary>
public class cObstacleSymmetryState_Open : cState<cObstacleSymmetry>
{
	public cObstacleSymmetryState_Open(cObstacleSymmetry inParent) : base(inParent)
	{
	}

	public override void OnFixedUpdate()
	{
		if (_parent.UpdateMoveOpen())
		{
			_parent.ChangeState(eOBSTACLE_SYMMETRY_STATE.OPEN_WAIT, null);
		}
	}
}
