/*
 * Owns the scrolling track, and Initialize must run before Load. Load creates the checkpoint and
 * snowball, then asynchronously loads one map prefab and instances it ten times into a pool.
 * InitMap lays ten pooled segments end to end along z, 50 units apart, and resets the snowball,
 * snow effect and checkpoint. UpdateMap then moves the front segment to the far end once the
 * target is far enough past it, so the ten segments keep leapfrogging forward. Clear returns
 * everything to the pool, and Destroy releases it all.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using System;

public class cMapManager : cSingleton<cMapManager>
{
    private StringBuilder _stringBuilder;
    private cGameObjectPoolList<cMap> _mapObjectPoolList;
    private Queue<cMap> _mapQueue;
    private cCheckPointMapObject _checkPointMapObject;
    private Transform _parentTransform;
    private System.Action _loadMapCompleteCallback;
    /// <summary>
    /// Length of one segment along z. The start offset and the recycle distance are both seven of
    /// these, which is 350 units.
    /// </summary>
    private float _mapInterval = 50f;
    private Vector3 _mapLastPosition = Vector3.zero;
    private int _mapResourceCount;
    private int _loadCompleteCount;
    private cCommonEffect _mapEffect;
    private cSnowBall _snowBall;

    private const int MAP_OBJECT_COUNT = 10;
    private const float UPDATE_POSITION_RATE = 0.7f;

    public cCheckPointMapObject CheckPoint
    {
        get
        {
            return _checkPointMapObject;
        }
    }

    /// <summary>
    /// Each member is created only when missing, so repeated calls keep the existing pool, queue
    /// and "Map" parent object.
    /// </summary>
    public void Initialize()
    {
        if (_stringBuilder == null)
        {
            _stringBuilder = new StringBuilder();
        }

        if (_mapObjectPoolList == null)
        {
            _mapObjectPoolList = new cGameObjectPoolList<cMap>();
        }

        if (_mapQueue == null)
        {
            _mapQueue = new Queue<cMap>();
        }

        if (_parentTransform == null)
        {
            _parentTransform = new GameObject().transform;
            _parentTransform.name = "Map";
        }
    }

    public void Load(System.Action inCompleteCallback)
    {
        _loadMapCompleteCallback = inCompleteCallback;
        // Only one resource is requested, so the completion callback fires on the first load
        // callback.
        _mapResourceCount = 1;
        _loadCompleteCount = 0;
        CreateCheckPoint();
        CreateSnowBall();

        // Setting Length to 0 lets one builder be reused for each path.
        _stringBuilder.Length = 0;
        _stringBuilder.Append("Map/Map");
        cResourceManager.LoadResource(_stringBuilder.ToString(), LoadResourceCompleteCallback);
    }

    private void CreateCheckPoint()
    {
        _stringBuilder.Length = 0;
        _stringBuilder.Append("Map/");
        _stringBuilder.Append("Check_point");
        _checkPointMapObject = cResourceManager.Instantiate<cCheckPointMapObject>(_stringBuilder.ToString());
        _checkPointMapObject.SetParent(_parentTransform);
        _checkPointMapObject.SetActive(false);
    }

    private void CreateSnowBall()
    {
        _stringBuilder.Length = 0;
        _stringBuilder.Append("Map/");
        _stringBuilder.Append("SnowBall");
        _snowBall = cResourceManager.Instantiate<cSnowBall>(_stringBuilder.ToString());
        _snowBall.transform.SetParent(_parentTransform);
        _snowBall.SetActive(false);
    }

    private void LoadResourceCompleteCallback(UnityEngine.Object inMapObject)
    {
        // Each loaded prefab adds MAP_OBJECT_COUNT instances to the pool before the counter is
        // checked. The callback is cleared after use, so it fires once per Load.
        _loadCompleteCount++;

        for (int i = 0; i < MAP_OBJECT_COUNT; i++)
        {
            CreateMap(inMapObject);
        }

        if (_loadCompleteCount == _mapResourceCount)
        {
            if (_loadMapCompleteCallback != null)
            {
                _loadMapCompleteCallback();
                _loadMapCompleteCallback = null;
            }
        }
    }

    private void CreateMap(UnityEngine.Object inMapObject)
    {
        // Only instances that carry a cMap component are parented and pooled.
        GameObject _object = GameObject.Instantiate(inMapObject) as GameObject;
        cMap _map = _object.GetComponent<cMap>();

        if (_map == null)
        {
            return;
        }

        _map.SetParent(_parentTransform);
        _mapObjectPoolList.Push(_map);
    }

    private void CreateMap(string inPath)
    {
        cMap _map = cResourceManager.Instantiate<cMap>(inPath);

        if (_map == null)
        {
            return;
        }

        _map.SetParent(_parentTransform);
        _mapObjectPoolList.Push(_map);
    }

    public void InitMap()
    {
        // A non-empty queue means an earlier run is still laid out, so those segments go back to
        // the pool first.
        if (_mapQueue.Count > 0)
        {
            Clear();
        }

        // Example: 7 × 50 gives a start at z = -350, so the ten segments sit at -350, -300 and so
        // on up to 100, and the next free slot is 150.
        _mapLastPosition = Vector3.back * (_mapInterval * 7f);

        for (int i = 0; i < MAP_OBJECT_COUNT; i++)
        {
            AddMap(_mapObjectPoolList.Pop());
        }

        // The snowball gets 1.5 seconds of travel time, or 3.1 seconds when the game is
        // restarting.
        float _snowBallMoveLimitTime = 1.5f;

        if (cSingleton<cGameManager>.Instance.GetCurStateKey() == eGAME_STATE.RESTART)
        {
            _snowBallMoveLimitTime = 3.1f;
        }

        _snowBall.Init(_snowBallMoveLimitTime);

        _mapEffect = cSingleton<cEffectManager>.Instance.CreateEffect<cCommonEffect>("Fx_snow", null, Vector3.zero);
        _mapEffect.Play();

        _checkPointMapObject.ChangeState(eCHECK_POINT_STATE.NONE);
    }

    private void AddMap(cMap inMap)
    {
        // Places the segment at the current end, queues it last and moves the end forward by one
        // interval.
        inMap.SetPosition(_mapLastPosition);
        _mapQueue.Enqueue(inMap);
        _mapLastPosition += (Vector3.forward * _mapInterval);
    }

    public void StartMoveSnowBall()
    {
        if (_snowBall == null)
        {
            return;
        }

        _snowBall.StartMove();
    }

    private void ChangeMap()
    {
        // The front segment goes back into the pool and a popped one is placed at the far end, so
        // ten segments stay queued.
        cMap _oldMap = _mapQueue.Dequeue();
        _mapObjectPoolList.Push(_oldMap);
        AddMap(_mapObjectPoolList.Pop());
    }

    public void UpdateMap(Vector3 inTargetPosition)
    {
        if (_mapQueue == null || _mapQueue.Count == 0)
        {
            return;
        }

        cMap _map = _mapQueue.Peek();

        if (_map == null)
        {
            return;
        }

        // Only z is compared. Example: with the front segment at -350 and the target at z 0.1, the
        // distance is 350.1, which is over 350, so one segment moves; at most one moves per call.
        float _distance = Mathf.Abs(_map.Transform.position.z - inTargetPosition.z);

        if (_distance > _mapInterval * 7f)
        {
            ChangeMap();
        }
    }

    public void UpdateMapEffect(Vector3 inTargetPosition)
    {
        if (_mapEffect != null)
        {
            _mapEffect.SetPosition(inTargetPosition);
        }
    }

    /// <summary>
    /// Maps stay pooled, and the checkpoint and snowball stay alive but hidden, so InitMap can
    /// reuse them.
    /// </summary>
    public void Clear()
    {
        cMap _map = null;

        while (_mapQueue.Count > 0)
        {
            _map = _mapQueue.Dequeue();
            _mapObjectPoolList.Push(_map);
        }

        _mapQueue.Clear();

        if (_checkPointMapObject != null)
        {
            _checkPointMapObject.SetActive(false);
        }

        if (_snowBall != null)
        {
            _snowBall.Remove();
            _snowBall.SetActive(false);
        }

        if (_mapEffect != null)
        {
            cSingleton<cEffectManager>.Instance.RemoveEffect(_mapEffect);
            _mapEffect = null;
        }
    }

    /// <summary>
    /// Pooled objects are released through the pool's Destroy and queued ones are destroyed here,
    /// followed by the checkpoint, the snowball and the parent object.
    /// </summary>
    public void Destroy()
    {
        _stringBuilder = null;

        if (_mapObjectPoolList != null)
        {
            _mapObjectPoolList.Destroy();
            _mapObjectPoolList = null;
        }

        if (_mapQueue != null)
        {
            cMap _objectMap = null;

            while (_mapQueue.Count > 0)
            {
                _objectMap = _mapQueue.Dequeue();
                GameObject.Destroy(_objectMap.GameObject);
                _objectMap = null;
            }

            _mapQueue.Clear();
            _mapQueue = null;
        }

        if (_checkPointMapObject != null)
        {
            GameObject.Destroy(_checkPointMapObject.GameObject);
            _checkPointMapObject = null;
        }

        if (_snowBall != null)
        {
            GameObject.Destroy(_snowBall.GameObject);
            _snowBall = null;
        }

        if (_parentTransform != null)
        {
            GameObject.Destroy(_parentTransform.gameObject);
            _parentTransform = null;
        }
    }
}
