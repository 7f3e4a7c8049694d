/*
 * Wraps a single doughnut obstacle. It is loaded once when the group is created and re-initialized
 * on every placement with a count, the first speed and a move type taken from the dispose info.
 * While the group is active, each fixed step moves the doughnut. Removal is forwarded to it, and
 * destruction destroys its GameObject.
 */
using UnityEngine;

public class cObstacleGroupDoughnut : cObstacleGroupBase
{
	//==========================================
	//		Serializable
	//==========================================
	[Space(5)]
	[Header("--- Doughnut Property ---")]
	[SerializeField]
	private int _groupCount = 0;
	[SerializeField]
	private float _speed = 0f;

	private cObstacleDoughnut _obstacleDoughnut = null;

	//==========================================
	//		Public Method
	//==========================================
	public override void OnCreate(cObstacleData inObstacleExcelData)
	{
		// The base call must come first, because it creates the StringBuilder that
		// LoadObstacleObject needs.
		base.OnCreate(inObstacleExcelData);

		CreateObstacleObject();
	}

	/// <summary>
	/// 오브젝트 복제
	/// </summary>
	private void CreateObstacleObject()
	{
		_obstacleDoughnut = LoadObstacleObject<cObstacleDoughnut>("ObstacleDoughnut");
	}

	public override void OnInit(cObstacleBalanceData inObstacleBalanceData, cObstacleDisposeInfo inObstacleDisposeInfo, Vector3 inGroupPosition)
	{
		base.OnInit(inObstacleBalanceData, inObstacleDisposeInfo, inGroupPosition);

		_groupCount = inObstacleDisposeInfo.GroupCount;
		_speed = inObstacleDisposeInfo.Speed_1;
		// The move type from the dispose info overwrites the serialized default before it is
		// handed to the doughnut.
		_obstacleMoveType = (eOBSTACLE_MOVE_TYPE)inObstacleDisposeInfo.MoveType;
		_obstacleDoughnut.Init(this, _groupCount, inGroupPosition, _speed, _obstacleMoveType);
		// Scaling happens after Init, using the size that the base OnInit cached from the dispose
		// info.
		_obstacleDoughnut.SetObstacleScale(_obstacleSize);
	}

	public override void OnFixedUpdate()
	{
		// Inactive groups skip movement entirely, so the doughnut is left where it was.
		if (this.IsActive() == false)
		{
			return;
		}

		if (_obstacleDoughnut != null)
		{
			_obstacleDoughnut.OnUpdateMove();
		}
	}

	public override void OnRemove()
	{
		base.OnRemove();

		_obstacleDoughnut.OnRemove();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if (_obstacleDoughnut != null)
		{
			GameObject.Destroy(_obstacleDoughnut.GameObject);
			_obstacleDoughnut = null;
		}
	}
}
