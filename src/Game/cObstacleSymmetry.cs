using System;
using UnityEngine;

/// <summary>
/// One of the two walls of a symmetry group. Its state machine waits open, closes to the centre
/// at speed 1, waits closed, opens back to its start at speed 2, and again.
/// </summary>
public class cObstacleSymmetry : cObstacleBase
{
	//==========================================
	//		Member variable
	//==========================================
	private cObstacleSymmetryStateMachine _stateMachine = null;

	private Vector3 _startPosition = Vector3.zero;
	private Vector3 _centerPosition = Vector3.zero;
	private float _speed_1 = 0f;
	private float _speed_2 = 0f;
	private float _openHolding = 0f;
	private float _closeHolding = 0f;
	private bool _isLeft = false;

	private Action _obstacleCloseCompleteCallback = null;

	//==========================================
	//		Property
	//==========================================
	public float OpenHolding
	{
		get { return _openHolding; }
	}

	public float CloseHolding
	{
		get { return _closeHolding; }
	}

	public bool IsLeft
	{
		get { return _isLeft; }
	}

	//==========================================
	//		Public Method
	//==========================================
	protected override void Awake()
	{
		base.Awake();

		if (_stateMachine == null)
		{
			_stateMachine = new cObstacleSymmetryStateMachine(this);
		}
	}

	public void Init(cObstacleGroupSymmetry inObstacleGroup, Vector3 inStartPosition, Vector3 inCenterPosition, float inSpeed_1, float inSpeed_2, float inOpenHolding, float inCloseHolding, bool inIsLeft)
	{
		_obstacleGroup = inObstacleGroup;
		_startPosition = inStartPosition;
		_centerPosition = inCenterPosition;
		_speed_1 = inSpeed_1;
		_speed_2 = inSpeed_2;
		_openHolding = inOpenHolding;
		_closeHolding = inCloseHolding;
		_isLeft = inIsLeft;

		ChangeState(eOBSTACLE_SYMMETRY_STATE.NONE, null);
		SetActive(true);
		SetPosition(_startPosition);
	}

	/// <summary>
	/// Called each time the wall reaches the centre.
	/// </summary>
	public void SetObstacleCloseCompleteCallback(Action inCallback)
	{
		_obstacleCloseCompleteCallback = inCallback;
	}

	public void OnCloseComplete()
	{
		if (_obstacleCloseCompleteCallback != null)
		{
			_obstacleCloseCompleteCallback();
		}
	}

	/// <summary>
	/// One fixed step toward the centre at speed 1; true on arrival.
	/// </summary>
	public bool UpdateMoveClose()
	{
		return UpdateMove(_centerPosition, _speed_1);
	}

	/// <summary>
	/// One fixed step back toward the start at speed 2; true on arrival.
	/// </summary>
	public bool UpdateMoveOpen()
	{
		return UpdateMove(_startPosition, _speed_2);
	}

	public void OnFixedUpdate()
	{
		if (IsActive() == false)
		{
			return;
		}

		if (_stateMachine != null)
		{
			_stateMachine.FixedUpdate();
		}
	}

	public override void OnRemove()
	{
		ChangeState(eOBSTACLE_SYMMETRY_STATE.NONE, null);

		base.OnRemove();
	}

	public void ChangeState(eOBSTACLE_SYMMETRY_STATE inStateKey, Action inEndEventCallback)
	{
		if (_stateMachine == null)
		{
			return;
		}

		_stateMachine.ChangeState((int)inStateKey, inEndEventCallback);
	}

	public eOBSTACLE_SYMMETRY_STATE GetCurStateKey()
	{
		if (_stateMachine == null)
		{
			return eOBSTACLE_SYMMETRY_STATE.NONE;
		}

		return (eOBSTACLE_SYMMETRY_STATE)_stateMachine.GetCurStateKey();
	}

	//==========================================
	//		Private Method
	//==========================================
	private bool UpdateMove(Vector3 inDestination, float inSpeed)
	{
		Vector3 position = Vector3.MoveTowards(GetPosition(), inDestination, inSpeed * cTime.GameTime.FixedDeltaTime);
		SetPosition(position);

		return position == inDestination;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if (_stateMachine != null)
		{
			_stateMachine.Destroy();
			_stateMachine = null;
		}

		_obstacleCloseCompleteCallback = null;
	}
}
