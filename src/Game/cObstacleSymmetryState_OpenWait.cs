/// <summary>
/// Holds the wall open for the open holding time, then closes it.
/// </summary>
public class cObstacleSymmetryState_OpenWait : cState<cObstacleSymmetry>
{
	private float _time = 0f;

	public cObstacleSymmetryState_OpenWait(cObstacleSymmetry inParent) : base(inParent)
	{
	}

	public override void OnEnter()
	{
		_time = _parent.OpenHolding;
	}

	public override void OnFixedUpdate()
	{
		_time -= cTime.GameTime.FixedDeltaTime;
		if (_time < 0f)
		{
			_parent.ChangeState(eOBSTACLE_SYMMETRY_STATE.CLOSE, null);
		}
	}
}
