/*
 * Spawns spheres in bursts and moves them between two points on the x axis. OnCreate fills a pool
 * with ten spheres. OnInit works out the start and end points from the dispose info and spawns the
 * first sphere. OnFixedUpdate builds up time, spawns the rest of each burst on one delay and
 * starts a new burst on another, then moves every sphere in the active list. RemoveObstacle moves
 * a sphere from the active list back to the pool, and OnRemove empties the list that way.
 */
using System.Collections.Generic;
using UnityEngine;

public class cObstacleGroupSphere : cObstacleGroupBase
{

	//==========================================
	//		Serializable
	//==========================================
	[Space(5)]
	[Header("--- Sphere Property ---")]
	[SerializeField]
	private int _groupCount = 0;
	[SerializeField]
	private float _groupDelayTime = 0f;
	[SerializeField]
	private float _generateDelayTime = 0f;
	[SerializeField]
	private float _startDistance = 0f;
	[SerializeField]
	private float _endDistance = 0f;
	[SerializeField]
	private float _speed = 0f;

	//==========================================
	//		Member
	//==========================================
	private cGameObjectPoolQueue<cObstacleSphere> _obstacleObjectPoolQueue = null;
	private List<cObstacleSphere> _obstacleObjectList = null;

	private float _time = 0f;

	private int _groupGenerateCount = 0;

	private Vector3 _startPosition = Vector3.zero;
	private Vector3 _endPosition = Vector3.zero;

	public override void OnCreate(cObstacleData inObstacleExcelData)
	{
		base.OnCreate(inObstacleExcelData);

		if (_obstacleObjectPoolQueue == null)
		{
			_obstacleObjectPoolQueue = new cGameObjectPoolQueue<cObstacleSphere>();
		}

		if (_obstacleObjectList == null)
		{
			_obstacleObjectList = new List<cObstacleSphere>();
		}

		CreateObstacleObject();
	}

	private void CreateObstacleObject()
	{

		cObstacleSphere obstacle = null;
		// Ten spheres are preloaded, and GenerateObstacle loads more whenever the pool runs dry.
		for (int i = 0; i < 10; ++i)
		{
			obstacle = LoadObstacleObject<cObstacleSphere>("ObstacleSphere");
			_obstacleObjectPoolQueue.Push(obstacle);
		}
	}

	public override void OnInit(cObstacleBalanceData inObstacleBalanceData, cObstacleDisposeInfo inObstacleDisposeInfo, Vector3 inGroupPosition)
	{
		base.OnInit(inObstacleBalanceData, inObstacleDisposeInfo, inGroupPosition);

		_groupCount = inObstacleDisposeInfo.GroupCount;
		_groupDelayTime = inObstacleDisposeInfo.GroupDelayTime;
		_generateDelayTime = inObstacleDisposeInfo.GenerateDelayTime;
		_startDistance = inObstacleDisposeInfo.StartDistance;
		_endDistance = inObstacleDisposeInfo.EndDistance;
		_speed = inObstacleDisposeInfo.Speed_1;
		_obstacleMoveType = (eOBSTACLE_MOVE_TYPE)inObstacleDisposeInfo.MoveType;

		// POSITION_LEFT runs from right to left, and every other move type runs from left to
		// right. For example, with the group at x=0, StartDistance 5 and EndDistance 4,
		// POSITION_LEFT starts at x=5 and ends at x=-4.
		if (_obstacleMoveType == eOBSTACLE_MOVE_TYPE.POSITION_LEFT)
		{
			_startPosition = _groupPosition + (Vector3.right * _startDistance);
			_endPosition = _groupPosition + (Vector3.left * _endDistance);
		}
		else
		{
			_startPosition = _groupPosition + (Vector3.left * _startDistance);
			_endPosition = _groupPosition + (Vector3.right * _endDistance);
		}

		// Counters reset before the first spawn, so that spawn counts as the first sphere of the
		// burst.
		_time = 0f;
		_groupGenerateCount = 0;
		GenerateObstacle();
	}

	private void GenerateObstacle()
	{
		cObstacleSphere obstacle = null;
		// An empty pool loads a fresh sphere instead of failing, so the number of spheres can grow
		// past ten.
		if (_obstacleObjectPoolQueue.GetCount() == 0)
		{
			obstacle = LoadObstacleObject<cObstacleSphere>("ObstacleSphere");
		}
		else
		{
			obstacle = _obstacleObjectPoolQueue.Pop();
		}

		obstacle.Init(this, _startPosition, _endPosition, _speed, _obstacleMoveType);
		obstacle.SetObstacleScale(_obstacleSize);
		_obstacleObjectList.Add(obstacle);

		_groupGenerateCount++;
	}

	public override void OnFixedUpdate()
	{
		if (this.IsActive() == false)
		{
			return;
		}

		_time += Time.deltaTime;
		if (_groupGenerateCount < _groupCount)
		{
			// Trace with _groupCount 3 and _groupDelayTime 0.5: OnInit spawns the first sphere,
			// the second comes once time passes 0.5, and the third after a further 0.5.
			if (_time > _groupDelayTime)
			{
				GenerateObstacle();
				_time = 0f;
			}
		}
		else
		{
			if (_time > _generateDelayTime)
			{
				// The count is zeroed before GenerateObstacle raises it to 1, so that sphere opens
				// the next burst of _groupCount.
				_groupGenerateCount = 0;
				_time = 0f;
				GenerateObstacle();
			}
		}

		if (_obstacleObjectList != null)
		{
			for (int i = 0; i < _obstacleObjectList.Count; ++i)
			{
				_obstacleObjectList[i].OnUpdateMove();
			}
		}
	}

	public void RemoveObstacle(cObstacleSphere inObstacleSphere)
	{
		// Removing from the list and pushing to the pool keeps each sphere in exactly one of the
		// two collections.
		_obstacleObjectList.Remove(inObstacleSphere);
		_obstacleObjectPoolQueue.Push(inObstacleSphere);
	}

	public override void OnRemove()
	{
		base.OnRemove();

		// The loop only ends if each sphere's OnRemove takes it out of _obstacleObjectList, as
		// RemoveObstacle does.
		while (_obstacleObjectList.Count > 0)
		{
			_obstacleObjectList[_obstacleObjectList.Count - 1].OnRemove();
		}

		_obstacleObjectList.Clear();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		// Pooled spheres are released through the pool, and the ones still active are destroyed
		// one by one below.
		if (_obstacleObjectPoolQueue != null)
		{
			_obstacleObjectPoolQueue.Destroy();
			_obstacleObjectPoolQueue = null;
		}

		if (_obstacleObjectList != null)
		{
			for (int i = 0; i < _obstacleObjectList.Count; ++i)
			{
				GameObject.Destroy(_obstacleObjectList[i].GameObject);
				_obstacleObjectList[i] = null;
			}
			_obstacleObjectList.Clear();
			_obstacleObjectList = null;
		}
	}
}
