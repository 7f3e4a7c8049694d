using UnityEngine;
using System.Text;
using System.Collections.Generic;
using System;

/// <summary>
/// Singleton that picks, saves and places obstacle groups for one level at a time; Initialize must
/// run before Load, and Load before ResetObstacleGroup, because those later steps use the
/// collections and pools created here.
/// </summary>
public class cObstacleManager : cSingleton<cObstacleManager>
{
	//==========================================
	//		Private
	//==========================================
	private StringBuilder _stringBuilder = null;

	private Transform _parentTransform = null;

	private Dictionary<int, cGameObjectPoolQueue<cObstacleGroupBase>> _obstacleGroupPoolDic = null;	// 장애물 오브젝트를 저장할 Dictionary
	private Queue<cObstacleGroupBase> _obstacleGroupQueue = null;										//장애물 오브젝트를 저장할 Queue
	private List<cObstacleBalanceData> _obstacleBalanceDataGroupList = null;	// 밸런스류 데이터 저장
	private List<int> _obstacleBalanceIndexList = null;						// 밸런스류 데이터 인덱스 순서 저장

	// 생성될 데이터 및 오브젝트 임시 저장소
	private Queue<cObstacleDisposeInfo> _disposeInfoPool = null;
	private List<cObstacleDisposeInfo> _disposeInfoList = null;

	// 장애물 배치 제어를 위한 인덱스 및 지표
	private int _lastDisposeIndex = 0;
	private int _disposeIndex = 0;
	private int _curObstacleIndex = 0;

	private Vector3 _disposePosition = Vector3.zero;
	private Vector3 _lastObstacleGroupPosition = Vector3.zero;

	private float _levelStartDistance = 0f;
	private float _levelEndDistance = 0f;

	//==========================================
	//		Public Method
	//==========================================

	/// <summary>
	/// 초기화
	/// </summary>
	public void Initialize()
	{
		// 가변 문자열 생성
		if (_stringBuilder == null)
		{
			_stringBuilder = new StringBuilder();
		}

		// 장애물 최상단 부모 오브젝트 생성
		if (_parentTransform == null)
		{
			_parentTransform = new GameObject().transform;
			_parentTransform.name = "Obstacle";
		}

		// 장애물 그룹 풀링 Dictionary 생성
		if (_obstacleGroupPoolDic == null)
		{
			_obstacleGroupPoolDic = new Dictionary<int, cGameObjectPoolQueue<cObstacleGroupBase>>();
		}

		// 장애물 그룹 풀링 Queue 생성
		if (_obstacleGroupQueue == null)
		{
			_obstacleGroupQueue = new Queue<cObstacleGroupBase>();
		}

		// 밸런스류 데이터 생성
		if (_obstacleBalanceDataGroupList == null)
		{
			_obstacleBalanceDataGroupList = new List<cObstacleBalanceData>();
		}

		// 밸런스류 데이터 인덱스 순서 생성
		if (_obstacleBalanceIndexList == null)
		{
			_obstacleBalanceIndexList = new List<int>();
		}

		// 처리된 DisposeInfo List 생성
		if (_disposeInfoList == null)
		{
			_disposeInfoList = new List<cObstacleDisposeInfo>();
		}

		// DisposeInfo Pool 생성
		if (_disposeInfoPool == null)
		{
			_disposeInfoPool = new Queue<cObstacleDisposeInfo>();
			// Sixty dispose infos are made up front. ShuffleDisposeInfoList creates more when the
			// pool runs out, so this count only limits early allocation.
			for (int i = 0; i < 60; ++i)
			{
				cObstacleDisposeInfo obstacleDisposeInfo = new cObstacleDisposeInfo();
				_disposeInfoPool.Enqueue(obstacleDisposeInfo);
			}
		}
	}

	/// <summary>
	/// 오브젝트 복제
	/// </summary>
	/// <param name="inCompleteCallback"></param>
	public void Load(System.Action inCompleteCallback)
	{
		int obstacleID = 0;
		cGameObjectPoolQueue<cObstacleGroupBase> poolQueue = null;
		cObstacleGroupBase obstacleGroup = null;
		for (int i = 0; i < cExcelDataManager.ObstacleDataList.Count; ++i)
		{
			// Five instances of each obstacle kind are preloaded. GenerateObstacleGroup loads
			// another whenever a pool is empty.
			for (int n = 0; n < 5; ++n)
			{
				// 장애물 Pool 생성
				obstacleID = cExcelDataManager.ObstacleDataList[i].obstacleId;
				// Several table rows can share an obstacleId. They share one pool, so that id gets
				// five instances per row.
				if (_obstacleGroupPoolDic.TryGetValue(obstacleID, out poolQueue) == false)
				{
					poolQueue = new cGameObjectPoolQueue<cObstacleGroupBase>();
					_obstacleGroupPoolDic.Add(obstacleID, poolQueue);
				}

				// 오브젝트를 로드해와 생성한 Pool에 삽입
				obstacleGroup = LoadObstacleGroup(obstacleID);
				// LoadObstacleGroup returns null when no table row matches the id, and that null
				// would be pushed into the pool as it stands.
				poolQueue.Push(obstacleGroup);
			}
		}

		if (inCompleteCallback != null)
		{
			inCompleteCallback();
		}
	}

	/// <summary>
	/// 장애물 그룹 오브젝트를 로드하여 엑셀 데이터를 넣은 뒤 반환합니다.
	/// </summary>
	/// <param name="inObstacleID"></param>
	/// <returns></returns>
	private cObstacleGroupBase LoadObstacleGroup(int inObstacleID)
	{
		cObstacleData excelData = cExcelDataManager.GetObstacleData(inObstacleID);
		if (excelData == null)
		{
			return null;
		}

		// Resetting Length reuses the one builder, so path building allocates no new buffer beyond
		// the final string.
		_stringBuilder.Length = 0;
		_stringBuilder.Append("Obstacle/");
		_stringBuilder.Append(excelData.obstacleResourceName);
		cObstacleGroupBase obstacleGroup = cResourceManager.Instantiate<cObstacleGroupBase>(_stringBuilder.ToString());
		obstacleGroup.SetParent(_parentTransform, true);
		obstacleGroup.OnCreate(excelData);

		return obstacleGroup;
	}

	/// <summary>
	/// 장애물 배치 정보 초기화
	/// </summary>
	private void ResetObstacleDisposeInfo(int inLevel)
	{
		ClearObstacleDisposeInfoList();

		// 현재 세이브 데이터와 플레이하고자 하는 높이가 일치할 경우 저장된 배치정보를 사용
		if (cUserInfo.ObstacleInfoData.Lelvel == inLevel)
		{
			for (int i = 0; i < cUserInfo.ObstacleInfoData.ObstacleDataList.Count; ++i)
			{
				// The saved entries themselves go into the list, so ClearObstacleDisposeInfoList
				// later returns these same objects to the pool.
				_disposeInfoList.Add(cUserInfo.ObstacleInfoData.ObstacleDataList[i]);
			}
			return;
		}

		// 초과 높이는 상수값으로 고정
		int maxLevel = inLevel;
		// Past the table's top level, the last digit picks a reference level. For example, 43 uses
		// maxOverRefPerLv3, 46 uses Lv6, 50 uses Lv10, and 47 uses maxLevel.
		if (maxLevel > cExcelDataManager.CommonData.maxLevel)
		{
			int num = inLevel % 10;
			if (num == 3)
			{
				maxLevel = cExcelDataManager.CommonData.maxOverRefPerLv3;
			}
			else if (num == 6)
			{
				maxLevel = cExcelDataManager.CommonData.maxOverRefPerLv6;
			}
			else if (num == 0)
			{
				maxLevel = cExcelDataManager.CommonData.maxOverRefPerLv10;
			}
			else
			{
				maxLevel = cExcelDataManager.CommonData.maxLevel;
			}
		}

		// 특정 높이의 레벨정보를 불러옵니다.
		cLevelData levelData = cExcelDataManager.GetLevelData(maxLevel);
		int count = 0;
		int quality = 0;
		int totalPickRate = 0;
		int pickRateIndex = 0;

		_obstacleBalanceIndexList.Clear();
		for (int n = 0; n < levelData.qualityCountArray.Length; ++n)
		{
			count = levelData.qualityCountArray[n];
			if (count == 0)
			{
				continue;
			}
			// Quality is one-based: slot 0 of qualityCountArray holds the count for quality 1.
			quality = n + 1;

			// 특정 품질의 밸런스 데이터 리스트를 초기화
			_obstacleBalanceDataGroupList.Clear();

			// 특정 품질의 밸런스 데이터 리스트
			cExcelDataManager.GetObstacleBalanceDataInQuality(quality, ref _obstacleBalanceDataGroupList);

			// PickRate Sort
			_obstacleBalanceDataGroupList.Sort((inA, inB) =>
			{
				if (inA.pickRate > inB.pickRate)
				{
					return 1;
				}
				if (inA.pickRate < inB.pickRate)
				{
					return -1;
				}
				return 0;
			});

			// PickRate Total Count
			totalPickRate = 0;
			for (int i = 0; i < _obstacleBalanceDataGroupList.Count; ++i)
			{
				totalPickRate += _obstacleBalanceDataGroupList[i].pickRate;
			}

			// 위에서 갯수 정한만큼 장애물을 뽑기
			for (int i = 0; i < count; ++i)
			{
				pickRateIndex = GetObstaclePickRateInIndex(totalPickRate, ref _obstacleBalanceDataGroupList);
				// A result of 0 means the draw found no entry, for instance when totalPickRate is
				// 0 and the list is empty. The highest-rate entry is used instead. A genuine
				// balance index of 0 would be taken the same way.
				if (pickRateIndex == 0)
				{
					pickRateIndex = _obstacleBalanceDataGroupList[(_obstacleBalanceDataGroupList.Count - 1)].index;
				}
				_obstacleBalanceIndexList.Add(pickRateIndex);
			}
		}

		// 위에서 뽑은 인덱스가 섞인 풀에서 랜덤으로 뽑아서 DisposeList에 넣어주기
		ShuffleDisposeInfoList(inLevel);
	}

	/// <summary>
	/// 특정 확률에서 아이템 하나를 뽑아냅니다.
	/// </summary>
	/// <param name="inTotalPickRate"></param>
	/// <param name="inObstacleBalanceDataList"></param>
	/// <returns></returns>
	private int GetObstaclePickRateInIndex(int inTotalPickRate, ref List<cObstacleBalanceData> inObstacleBalanceDataList)
	{
		// Weighted draw. With rates 1, 3 and 6 (total 10), random 0 picks the first, 1 to 3 the
		// second, and 4 to 9 the third.
		int random = UnityEngine.Random.Range(0, inTotalPickRate);
		int index = 0;
		for (int i = 0; i < inObstacleBalanceDataList.Count; ++i)
		{
			index += inObstacleBalanceDataList[i].pickRate;
			if (random < index)
			{
				return inObstacleBalanceDataList[i].index;
			}
		}
		return 0;
	}

	/// <summary>
	/// 섞인 인덱스에서 하나를 뽑아 장애물 정보를 DisposeInfoList에 넣어줍니다.
	/// </summary>
	/// <param name="inLevel"></param>
	private void ShuffleDisposeInfoList(int inLevel)
	{
		cObstacleDisposeInfo disposeInfo = null;
		cObstacleBalanceData balanceData = null;
		int remainCount = 0;
		while (_obstacleBalanceIndexList.Count > 0)
		{
			// Taking a random remaining index and removing it gives a uniform random order of the
			// drawn indices.
			remainCount = UnityEngine.Random.Range(0, _obstacleBalanceIndexList.Count);
			balanceData = cExcelDataManager.GetObstacleBalanceData(_obstacleBalanceIndexList[remainCount]);
			if (_disposeInfoPool.Count > 0)
			{
				disposeInfo = _disposeInfoPool.Dequeue();
			}
			else
			{
				disposeInfo = new cObstacleDisposeInfo();
			}

			disposeInfo.SetData(balanceData);
			_disposeInfoList.Add(disposeInfo);
			_obstacleBalanceIndexList.RemoveAt(remainCount);
		}

		// 유저정보에 없거나 레벨이 다를 경우 초기화, 파일저장
		cUserInfo.ObstacleInfoData.ObstacleDataList.Clear();
		cUserInfo.ObstacleInfoData.Lelvel = inLevel;
		for (int i = 0; i < _disposeInfoList.Count; ++i)
		{
			cUserInfo.ObstacleInfoData.ObstacleDataList.Add(_disposeInfoList[i]);
		}
		cSingleton<cSaveDataManager>.Instance.SaveObstacleInfoDataFile();
	}

	/// <summary>
	/// 출발지점과 도착지점간의 거리 확인
	/// </summary>
	/// <param name="inLevelStartPosition"></param>
	private void SetLevelDistanceInfo(Vector3 inLevelStartPosition)
	{
		_levelStartDistance = inLevelStartPosition.z;
		// The level's length runs from the start z, through the start safe area, plus the forward
		// and backward interval of each obstacle, to the end safe area.
		_levelEndDistance = _levelStartDistance + cExcelDataManager.CommonData.startSafeArea;
		for (int i = 0; i < _disposeInfoList.Count; ++i)
		{
			_levelEndDistance += _disposeInfoList[i].Interval;
			_levelEndDistance += _disposeInfoList[i].IntervalBackward;
		}
		_levelEndDistance += cExcelDataManager.CommonData.endSafeArea;
	}

	/// <summary>
	/// 장애물 그룹 초기화
	/// </summary>
	/// <param name="inLevel"></param>
	/// <param name="inLevelStartPosition"></param>
	public void ResetObstacleGroup(int inLevel, Vector3 inLevelStartPosition)
	{
		// 장애물 배치정보 리셋
		ResetObstacleDisposeInfo(inLevel);

		// 장애물 그룹 정보 리셋
		ClearObstacleGroupQueue();

		// 시작지점과 마지막 장애물 배치지점 거리 체크
		SetLevelDistanceInfo(inLevelStartPosition);

		//setting the starting value to the starting point
		_lastDisposeIndex = _disposeInfoList.Count - 1;
		_disposeIndex = 0;
		_curObstacleIndex = 0;

		cObstacleBalanceData balanceData = null;
		cObstacleGroupBase obstacleGroup = null;
		int obstacleID = 0;

		// Each obstacle sits Interval past the previous position, and the next one starts a
		// further IntervalBackward beyond it.
		_disposePosition = inLevelStartPosition + (Vector3.forward * cExcelDataManager.CommonData.startSafeArea);

		// Only obstaclePlacement groups are placed at the start. The rest are placed one at a time
		// by SetNextObstacleGroupDispose.
		int placement = cExcelDataManager.CommonData.obstaclePlacement;
		if (placement > _disposeInfoList.Count)
		{
			placement = _disposeInfoList.Count;
		}
		for (int i = 0; i < placement; ++i)
		{
			balanceData = cExcelDataManager.GetObstacleBalanceData(_disposeInfoList[i].Index);
			obstacleID = balanceData.obstacleId;
			obstacleGroup = GenerateObstacleGroup(obstacleID);
			if (obstacleGroup == null)
			{
				continue;
			}
			_disposePosition += obstacleGroup.Transform.forward * _disposeInfoList[i].Interval;
			obstacleGroup.OnInit(balanceData, _disposeInfoList[i], _disposePosition);
			_obstacleGroupQueue.Enqueue(obstacleGroup);

			//create item at obstacle area
			cSingleton<cItemManager>.Instance.GenerateItem(_disposePosition, _disposeInfoList[i].Interval);

			// 다음 장애물의 배치 위치를 확인
			_disposePosition += obstacleGroup.Transform.forward * _disposeInfoList[i].IntervalBackward;
			_lastObstacleGroupPosition = obstacleGroup.GetPosition();

			// 장애물 그룹 적재 인덱스 확인
			_disposeIndex = (i + 1);
		}
	}

	/// <summary>
	/// 장애물 그룹 다음 배치
	/// </summary>
	public bool SetNextObstacleGroupDispose()
	{
		if (_obstacleGroupQueue.Count == 0)
		{
			return true;
		}

		// 이전 장애물 Inactive
		int index = _curObstacleIndex - 4;
		cObstacleGroupBase obstacleGroup = null;
		if (index >= 0)
		{
			obstacleGroup = _obstacleGroupQueue.Dequeue();
			obstacleGroup.OnRemove();

			cGameObjectPoolQueue<cObstacleGroupBase> poolQueue = null;
			// The pool is found by the group's own obstacleId. That pool must exist, because every
			// active group came out of it.
			_obstacleGroupPoolDic.TryGetValue(obstacleGroup.ObstacleBalanceData.obstacleId, out poolQueue);
			poolQueue.Push(obstacleGroup);
			obstacleGroup = null;
		}

		// 다음 장애물을 배치할 데이터를 확인
		_curObstacleIndex++;
		if (_disposeIndex > _lastDisposeIndex)
		{
			return true;
		}

		// 예정된 장애물 배치
		cObstacleBalanceData balanceData = cExcelDataManager.GetObstacleBalanceData(_disposeInfoList[_disposeIndex].Index);
		int obstacleID = balanceData.obstacleId;
		// Unlike the first placement loop, there is no null check here, so a missing pool for this
		// id ends in an exception on the next line.
		obstacleGroup = GenerateObstacleGroup(obstacleID);

		// 장애물의 배치 위치를 확인
		_disposePosition += obstacleGroup.Transform.forward * _disposeInfoList[_disposeIndex].Interval;
		obstacleGroup.OnInit(balanceData, _disposeInfoList[_disposeIndex], _disposePosition);
		_obstacleGroupQueue.Enqueue(obstacleGroup);

		//create item at obstacle area
		cSingleton<cItemManager>.Instance.GenerateItem(_disposePosition, _disposeInfoList[_disposeIndex].Interval);

		// 다음 장애물의 배치 위치를 확인
		_disposePosition += obstacleGroup.Transform.forward * _disposeInfoList[_disposeIndex].IntervalBackward;
		_lastObstacleGroupPosition = obstacleGroup.GetPosition();

		// 장애물 그룹 적재 인덱스 확인
		_disposeIndex++;

		return false;
	}

	/// <summary>
	/// Pool 오브젝트 뽑아내기
	/// </summary>
	/// <param name="inObstacleID"></param>
	/// <returns></returns>
	private cObstacleGroupBase GenerateObstacleGroup(int inObstacleID)
	{
		cGameObjectPoolQueue<cObstacleGroupBase> poolQueue = null;
		_obstacleGroupPoolDic.TryGetValue(inObstacleID, out poolQueue);

		if (poolQueue == null)
		{
			return null;
		}

		cObstacleGroupBase obstacleGroup = null;
		if (poolQueue.GetCount() == 0)
		{
			obstacleGroup = LoadObstacleGroup(inObstacleID);
		}
		else
		{
			obstacleGroup = poolQueue.Pop();
		}

		return obstacleGroup;
	}

	/// <summary>
	/// 마지막 장애물 그룹이 배치된 위치값을 반환
	/// </summary>
	/// <returns></returns>
	public Vector3 GetLastObstacleGroupPosition()
	{
		return _lastObstacleGroupPosition;
	}

	/// <summary>
	/// Level 시작 배치지점을 반환
	/// </summary>
	/// <returns></returns>
	public float GetLevelStartDistance()
	{
		return _levelStartDistance;
	}

	/// <summary>
	/// Level 도착 배치지점을 반환
	/// </summary>
	/// <returns></returns>
	public float GetLevelEndDistance()
	{
		return _levelEndDistance;
	}

	/// <summary>
	/// 업데이트
	/// </summary>
	public void FixedUpdate()
	{
		// The queue is null after Destroy, so updates after teardown do nothing.
		if (_obstacleGroupQueue != null)
		{
			Queue<cObstacleGroupBase>.Enumerator enumerator = _obstacleGroupQueue.GetEnumerator();
			while (enumerator.MoveNext())
			{
				enumerator.Current.OnFixedUpdate();
			}
		}
	}

	/// <summary>
	/// DisposeInfo 초기화
	/// </summary>
	private void ClearObstacleDisposeInfoList()
	{
		// Dispose infos go back to the pool before the list is cleared, each only once: the same
		// objects also sit in the save's list, which a replay of its level puts back in the list.
		for (int i = 0; i < _disposeInfoList.Count; ++i)
		{
			if (_disposeInfoPool.Contains(_disposeInfoList[i]) == false)
			{
				_disposeInfoPool.Enqueue(_disposeInfoList[i]);
			}
		}
		_disposeInfoList.Clear();
	}

	/// <summary>
	/// Pool 오브젝트 초기화
	/// </summary>
	private void ClearObstacleGroupQueue()
	{
		if (_obstacleGroupQueue != null)
		{
			cObstacleGroupBase obstacleGroup = null;
			cGameObjectPoolQueue<cObstacleGroupBase> poolQueue = null;
			while (_obstacleGroupQueue.Count > 0)
			{
				obstacleGroup = _obstacleGroupQueue.Dequeue();
				// OnRemove runs before Push so each group resets its children before it can be
				// handed out again.
				obstacleGroup.OnRemove();

				_obstacleGroupPoolDic.TryGetValue(obstacleGroup.ObstacleBalanceData.obstacleId, out poolQueue);
				poolQueue.Push(obstacleGroup);
			}
			_obstacleGroupQueue.Clear();
		}
	}

	/// <summary>
	/// 게임 종료시 초기화
	/// </summary>
	public void Clear()
	{
		// Clears the layout and returns active groups to their pools, but keeps the pools for the
		// next game.
		ClearObstacleDisposeInfoList();
		ClearObstacleGroupQueue();
	}

	/// <summary>
	/// 삭제
	/// </summary>
	public void Destroy()
	{
		if (_obstacleGroupPoolDic != null)
		{
			Dictionary<int, cGameObjectPoolQueue<cObstacleGroupBase>>.Enumerator enumerator = _obstacleGroupPoolDic.GetEnumerator();
			while (enumerator.MoveNext())
			{
				// Objects still in the queue are not in the pools, so the queue is destroyed on
				// its own below.
				enumerator.Current.Value.Destroy();
			}
			_obstacleGroupPoolDic.Clear();
			_obstacleGroupPoolDic = null;
		}

		if (_obstacleGroupQueue != null)
		{
			cObstacleGroupBase obstacleGroup = null;
			while (_obstacleGroupQueue.Count > 0)
			{
				obstacleGroup = _obstacleGroupQueue.Dequeue();
				GameObject.Destroy(obstacleGroup.GameObject);
				obstacleGroup = null;
			}
			_obstacleGroupQueue.Clear();
			_obstacleGroupQueue = null;
		}

		if (_obstacleBalanceDataGroupList != null)
		{
			_obstacleBalanceDataGroupList.Clear();
			_obstacleBalanceDataGroupList = null;
		}

		if (_obstacleBalanceIndexList != null)
		{
			_obstacleBalanceIndexList.Clear();
			_obstacleBalanceIndexList = null;
		}

		if (_disposeInfoPool != null)
		{
			cObstacleDisposeInfo disposeInfo = null;
			while (_disposeInfoPool.Count > 0)
			{
				disposeInfo = _disposeInfoPool.Dequeue();
				disposeInfo = null;
			}
			_disposeInfoPool.Clear();
			_disposeInfoPool = null;
		}

		if (_disposeInfoList != null)
		{
			_disposeInfoList.Clear();
			_disposeInfoList = null;
		}

		if (_parentTransform != null)
		{
			GameObject.Destroy(_parentTransform.gameObject);
			_parentTransform = null;
		}

		_stringBuilder = null;
	}
}
