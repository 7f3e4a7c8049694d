using UnityEngine;

/// <summary>
/// Base class for one obstacle object inside a group. OnCreate runs once when the group loads it;
/// the subclass Init places it on every reuse, and OnRemove hides it.
/// </summary>
public abstract class cObstacleBase : cMonoBehaviourBase
{
	//==========================================
	//		Member variable
	//==========================================
	protected cObstacleData _obstacleExcelData = null;
	protected cObstacleGroupBase _obstacleGroup = null;
	protected eOBSTACLE_MOVE_TYPE _obstacleMoveType = eOBSTACLE_MOVE_TYPE.NONE;
	protected float _speed = 0f;

	//==========================================
	//		Public Method
	//==========================================
	public virtual void OnCreate(cObstacleData inObstacleExcelData)
	{
		_obstacleExcelData = inObstacleExcelData;
	}

	/// <summary>
	/// Uniform scale of the whole obstacle, colliders included.
	/// </summary>
	public void SetObstacleScale(float inScale)
	{
		_transform.localScale = Vector3.one * inScale;
	}

	/// <summary>
	/// Called on each fixed step by the group while it is active.
	/// </summary>
	public virtual void OnUpdateMove()
	{

	}

	public virtual void OnRemove()
	{
		SetActive(false);
	}

	/// <summary>
	/// The placement the obstacle belongs to, read from its group (null before the first Init).
	/// </summary>
	public cObstacleDisposeInfo GetObstacleDisposeInfo()
	{
		if (_obstacleGroup == null)
		{
			return null;
		}

		return _obstacleGroup.GetObstacleDisposeInfo();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		_obstacleExcelData = null;
		_obstacleGroup = null;
	}
}
