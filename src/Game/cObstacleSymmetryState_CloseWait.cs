/// <summary>
/// Holds the wall closed for the close holding time, then opens it.
/// </summary>
public class cObstacleSymmetryState_CloseWait : cState<cObstacleSymmetry>
{
	private float _time = 0f;

	public cObstacleSymmetryState_CloseWait(cObstacleSymmetry inParent) : base(inParent)
	{
	}

	public override void OnEnter()
	{
		_time = _parent.CloseHolding;
	}

	public override void OnFixedUpdate()
	{
		_time -= cTime.GameTime.FixedDeltaTime;
		if (_time < 0f)
		{
			_parent.ChangeState(eOBSTACLE_SYMMETRY_STATE.OPEN, null);
		}
	}
}
