/*
 * Defines the shared lifecycle for obstacle groups. OnCreate stores the obstacle data and creates
 * a reusable StringBuilder. OnInit then takes the balance data and dispose info for one placement,
 * moves the group there, and caches the interval and size from that info. Subclasses call
 * LoadObstacleObject from their own OnCreate to instantiate child obstacles from "Obstacle/"
 * resources under this group's transform. The update and removal hooks do nothing here, and
 * subclasses override the ones they need.
 */
using UnityEngine;
using System.Text;

public abstract class cObstacleGroupBase : cMonoBehaviourBase
{

	//==========================================
	//		Serializable
	//==========================================
	[Space(5)]
	[Header("--- Base Property ---")]
	[SerializeField]
	protected eOBSTACLE_MOVE_TYPE _obstacleMoveType = 0;

	//==========================================
	//		Member variable
	//==========================================
	private StringBuilder _stringBuilder = null;

	/// <summary>
	/// Balance data arrives with each OnInit, while the obstacle data is set once in OnCreate and
	/// passed on to every child that LoadObstacleObject creates.
	/// </summary>
	protected cObstacleBalanceData _obstacleBalanceExcelData = null;
	protected cObstacleData _obstacleExcelData = null;

	/// <summary>
	/// Kept so GetObstacleDisposeInfo can hand back the placement this group was last initialized
	/// with.
	/// </summary>
	protected cObstacleDisposeInfo _obstacleDisposeInfo = null;

	protected float _intervalDistance = 0f;

	protected float _obstacleSize = 0f;
	protected Vector3 _groupPosition = Vector3.zero;

	//==========================================
	//		Property
	//==========================================

	public cObstacleBalanceData ObstacleBalanceData
	{
		get { return _obstacleBalanceExcelData; }
	}

	//==========================================
	//		Public Method
	//==========================================
	public virtual void OnCreate(cObstacleData inObstacleExcelData)
	{
		// The builder is created only on the first OnCreate, so LoadObstacleObject cannot be used
		// before OnCreate has run.
		if (_stringBuilder == null)
		{
			_stringBuilder = new StringBuilder();
		}
		_obstacleExcelData = inObstacleExcelData;
	}

	public virtual void OnInit(cObstacleBalanceData inObstacleBalanceData, cObstacleDisposeInfo inObstacleDisposeInfo, Vector3 inGroupPosition)
	{
		_obstacleBalanceExcelData = inObstacleBalanceData;
		_obstacleDisposeInfo = inObstacleDisposeInfo;
		_groupPosition = inGroupPosition;

		// The position is set before the dispose values are read, and it uses the same value that
		// is stored in _groupPosition for subclasses.
		SetPosition(_groupPosition);
		_intervalDistance = inObstacleDisposeInfo.Interval;
		_obstacleSize = inObstacleDisposeInfo.Size;
	}

	public cObstacleDisposeInfo GetObstacleDisposeInfo()
	{
		return _obstacleDisposeInfo;
	}

	public virtual void OnApplyValue()
	{

	}

	public virtual void OnFixedUpdate()
	{

	}

	public virtual void OnUpdate()
	{

	}

	public virtual void OnRemove()
	{

	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		// The obstacle data and dispose info stay referenced here, and only the balance data and
		// builder are released.
		_obstacleBalanceExcelData = null;

		_stringBuilder = null;
	}

	/// <summary>
	/// 장애물 오브젝트 로드 방법
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="inResourceName"></param>
	/// <returns></returns>
	protected T LoadObstacleObject<T>(string inResourceName) where T : cObstacleBase
	{
		// Resetting Length reuses one buffer, so a name such as ObstacleSphere builds the path
		// "Obstacle/ObstacleSphere".
		_stringBuilder.Length = 0;
		_stringBuilder.Append("Obstacle/");
		_stringBuilder.Append(inResourceName);
		T obstacle = cResourceManager.Instantiate<T>(_stringBuilder.ToString());
		// The child is parented to this group with worldPositionStays set, and it then gets the
		// same obstacle data the group received.
		obstacle.SetParent(_transform, true);
		obstacle.OnCreate(_obstacleExcelData);
		return obstacle;
	}

	public float GetIntervalDistance()
	{
		return _intervalDistance;
	}
}
