/// <summary>
/// Idle state: the wall stays where it is.
/// </summary>
public class cObstacleSymmetryState_None : cState<cObstacleSymmetry>
{
	public cObstacleSymmetryState_None(cObstacleSymmetry inParent) : base(inParent)
	{
	}
}
