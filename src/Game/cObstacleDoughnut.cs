using UnityEngine;

/// <summary>
/// Ring obstacle that turns about the track's z axis. The pivot is raised above the track, and the
/// obstacle collider hangs from it, so once a turn it sweeps down across the runner's lane.
/// </summary>
public class cObstacleDoughnut : cObstacleBase
{
	//==========================================
	//		Serializable
	//==========================================
	[Space(5)]
	[Header("--- Doughnut Property ---")]
	[SerializeField]
	private Transform _rotateTransform = null;

	//==========================================
	//		Member variable
	//==========================================
	private int _groupCount = 0;
	private float _angle = 0f;

	// The arm starts at the top, away from the lane.
	private const float START_ANGLE = 180f;

	//==========================================
	//		Public Method
	//==========================================
	public void Init(cObstacleGroupDoughnut inObstacleGroup, int inGroupCount, Vector3 inPosition, float inSpeed, eOBSTACLE_MOVE_TYPE inMoveType)
	{
		_obstacleGroup = inObstacleGroup;
		_groupCount = inGroupCount;
		_speed = inSpeed;
		_obstacleMoveType = inMoveType;

		SetActive(true);
		SetPosition(inPosition);
		SetAngle(START_ANGLE);
	}

	/// <summary>
	/// ROTATION_LEFT turns counter-clockwise seen from the runner, ROTATION_RIGHT clockwise, at
	/// speed degrees a second.
	/// </summary>
	public override void OnUpdateMove()
	{
		if (IsActive() == false)
		{
			return;
		}

		float direction = (_obstacleMoveType == eOBSTACLE_MOVE_TYPE.ROTATION_RIGHT) ? -1f : 1f;
		SetAngle(_angle + (direction * _speed * cTime.GameTime.FixedDeltaTime));
	}

	//==========================================
	//		Private Method
	//==========================================
	private void SetAngle(float inAngle)
	{
		_angle = inAngle % 360f;
		if (_angle < 0f)
		{
			_angle += 360f;
		}

		if (_rotateTransform != null)
		{
			_rotateTransform.localRotation = Quaternion.Euler(0f, 0f, _angle);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		_rotateTransform = null;
	}
}
