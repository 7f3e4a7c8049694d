/*
 * Drives a pair of mirrored halves that close onto the group position. OnCreate loads a left half
 * and a right half. OnInit places each half StartDistance away on its own side, sets both to close
 * toward the group position with two speeds and open and close hold times, and puts both into
 * OPEN_WAIT. Only the left half is given the close-complete callback, so ObstacleCloseComplete
 * runs once per closing of the pair. Each fixed step advances both halves while the group is
 * active.
 */
using UnityEngine;

public class cObstacleGroupSymmetry : cObstacleGroupBase
{
	//==========================================
	//		Serializable
	//==========================================
	[Space(5)]
	[Header("--- Doughnut Property ---")]
	[SerializeField]
	private float _speed_1 = 0f;
	[SerializeField]
	private float _speed_2 = 0f;
	[SerializeField]
	private float _openHolding = 0f;
	[SerializeField]
	private float _closeHolding = 0f;
	[SerializeField]
	private float _startDistance = 0f;

	private cObstacleSymmetry _obstacleSymmetryLeft = null;
	private cObstacleSymmetry _obstacleSymmetryRight = null;

	//==========================================
	//		Public Method
	//==========================================
	public override void OnCreate(cObstacleData inObstacleExcelData)
	{
		base.OnCreate(inObstacleExcelData);

		CreateObstacleObject();
	}

	private void CreateObstacleObject()
	{
		// The two halves come from separate resources, so each side has its own prefab.
		_obstacleSymmetryLeft = LoadObstacleObject<cObstacleSymmetry>("ObstacleSymmetry_Left");
		_obstacleSymmetryRight = LoadObstacleObject<cObstacleSymmetry>("ObstacleSymmetry_Right");
	}

	public override void OnInit(cObstacleBalanceData inObstacleBalanceData, cObstacleDisposeInfo inObstacleDisposeInfo, Vector3 inGroupPosition)
	{
		base.OnInit(inObstacleBalanceData, inObstacleDisposeInfo, inGroupPosition);

		_speed_1 = inObstacleDisposeInfo.Speed_1;
		_speed_2 = inObstacleDisposeInfo.Speed_2;
		_openHolding = inObstacleDisposeInfo.OpenHolding;
		_closeHolding = inObstacleDisposeInfo.CloseHolding;
		_startDistance = inObstacleDisposeInfo.StartDistance;

		Vector3 startPosition = Vector3.zero;
		// left
		startPosition = inGroupPosition + (Vector3.left * _startDistance);
		// Trace with the group at x=0 and StartDistance 3: the left half starts at x=-3 and the
		// right half at x=3, and both use the group position as their target. The final flag is
		// true only for the left half.
		_obstacleSymmetryLeft.Init(this, startPosition, inGroupPosition, _speed_1, _speed_2, _openHolding, _closeHolding, true);
		_obstacleSymmetryLeft.SetObstacleScale(_obstacleSize);
		// Only this half registers ObstacleCloseComplete, and the right half gets no callback.
		_obstacleSymmetryLeft.SetObstacleCloseCompleteCallback(ObstacleCloseComplete);

		// right
		startPosition = inGroupPosition + (Vector3.right * _startDistance);
		_obstacleSymmetryRight.Init(this, startPosition, inGroupPosition, _speed_1, _speed_2, _openHolding, _closeHolding, false);
		_obstacleSymmetryRight.SetObstacleScale(_obstacleSize);

		// Both halves enter OPEN_WAIT only after Init and the callback are set, so they start with
		// their new values.
		_obstacleSymmetryLeft.ChangeState(eOBSTACLE_SYMMETRY_STATE.OPEN_WAIT, null);
		_obstacleSymmetryRight.ChangeState(eOBSTACLE_SYMMETRY_STATE.OPEN_WAIT, null);
	}

	public void ObstacleCloseComplete()
	{
		// The sound plays only while the game state is PLAY, but the effect is created every time
		// at the group's position.
		if (cSingleton<cGameManager>.Instance.GetCurStateKey() == eGAME_STATE.PLAY)
		{
			AudioController.Play("SFX_Rock");
		}

		cCommonEffect effect = cSingleton<cEffectManager>.Instance.CreateEffect<cCommonEffect>("Fx_obstacle3", null, _transform.position);
		effect.Play(0f, false);
	}

	public override void OnFixedUpdate()
	{
		if (this.IsActive() == false)
		{
			return;
		}

		if (_obstacleSymmetryLeft != null)
		{
			_obstacleSymmetryLeft.OnFixedUpdate();
		}

		if (_obstacleSymmetryRight != null)
		{
			_obstacleSymmetryRight.OnFixedUpdate();
		}
	}

	public override void OnRemove()
	{
		base.OnRemove();

		// Both halves are removed without null checks, so OnCreate must have loaded them first.
		_obstacleSymmetryLeft.OnRemove();
		_obstacleSymmetryRight.OnRemove();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if (_obstacleSymmetryLeft != null)
		{
			GameObject.Destroy(_obstacleSymmetryLeft.GameObject);
			_obstacleSymmetryLeft = null;
		}

		if (_obstacleSymmetryRight != null)
		{
			GameObject.Destroy(_obstacleSymmetryRight.GameObject);
			_obstacleSymmetryRight = null;
		}
	}
}
