using UnityEngine;

/// <summary>
/// Sphere that runs in a straight line from its start to its end at its speed, then hands itself
/// back to its group's pool.
/// </summary>
public class cObstacleSphere : cObstacleBase
{
	//==========================================
	//		Member variable
	//==========================================
	private cObstacleGroupSphere _obstacleGroupSphere = null;

	private Vector3 _startPosition = Vector3.zero;
	private Vector3 _endPosition = Vector3.zero;

	//==========================================
	//		Public Method
	//==========================================
	public void Init(cObstacleGroupSphere inObstacleGroup, Vector3 inStartPosition, Vector3 inEndPosition, float inSpeed, eOBSTACLE_MOVE_TYPE inMoveType)
	{
		_obstacleGroupSphere = inObstacleGroup;
		_obstacleGroup = inObstacleGroup;
		_startPosition = inStartPosition;
		_endPosition = inEndPosition;
		_speed = inSpeed;
		_obstacleMoveType = inMoveType;

		SetActive(true);
		SetPosition(_startPosition);
	}

	public override void OnUpdateMove()
	{
		if (IsActive() == false)
		{
			return;
		}

		Vector3 position = Vector3.MoveTowards(GetPosition(), _endPosition, _speed * cTime.GameTime.FixedDeltaTime);
		SetPosition(position);

		if (position == _endPosition)
		{
			OnRemove();
		}
	}

	/// <summary>
	/// Always hands the sphere back, which takes it out of the group's active list; the group's
	/// OnRemove loop relies on that.
	/// </summary>
	public override void OnRemove()
	{
		base.OnRemove();

		if (_obstacleGroupSphere != null)
		{
			_obstacleGroupSphere.RemoveObstacle(this);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		_obstacleGroupSphere = null;
	}
}
