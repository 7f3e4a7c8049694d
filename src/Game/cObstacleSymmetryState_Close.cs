/// <summary>
/// Moves the wall to the centre at speed 1; on arrival it reports the close and holds closed.
/// </summary>
public class cObstacleSymmetryState_Close : cState<cObstacleSymmetry>
{
	public cObstacleSymmetryState_Close(cObstacleSymmetry inParent) : base(inParent)
	{
	}

	public override void OnFixedUpdate()
	{
		if (_parent.UpdateMoveClose())
		{
			_parent.OnCloseComplete();
			_parent.ChangeState(eOBSTACLE_SYMMETRY_STATE.CLOSE_WAIT, null);
		}
	}
}
