/*
 * Drives the player character. A state machine holds its state, a rigidbody moves it forward along
 * z, and two trigger relays report what its colliders touch. Create stores the table data and
 * stats, and Init binds the in-game UI and the current level's distance range. The player manager
 * calls OnUpdate each fixed step, which ticks the state machine, applies run or brake force and
 * updates the progress bar. Trigger hits drive the game: a dispose marker advances obstacle groups
 * and score, an item runs its effect, the finish marker levels up, and an obstacle kills the
 * character. The danger collider only makes it shake.
 */
using UnityEngine;
using System;

public class cCharacter : cMonoBehaviourBase {

    [Space(5f)]
    [Header("--- Property ---")]
    [SerializeField]
    private Animator _animator = null;
    [SerializeField]
    private Rigidbody _rigidbody = null;
    /// <summary>
    /// Main collider relay; its hits go to OnCharacterTriggerEnter.
    /// </summary>
    [SerializeField]
    private cCharaterColliderEvent _charaterColliderEvent = null;
    /// <summary>
    /// Danger collider relay; an obstacle entering it only plays a sound and starts a shake.
    /// </summary>
    [SerializeField]
    private cCharaterColliderEvent _charaterDangerColliderEvent = null;

    [SerializeField]
    private cObjectShake _objectShake = null;

    [SerializeField]
    private bool _isInvincible;

    private cCharacterStateMachine _stateMachine;
    private cCharacterData _characterExcelData;
    private sCharacterStat _characterStat;

    /// <summary>
    /// True while braking; UpdateMove reads it to choose between forward force and a ramped
    /// backward force.
    /// </summary>
    private bool _isBrake;
    /// <summary>
    /// Brake ramp input, growing by fixedDeltaTime / BrakeTime each braking step; Lerp clamps its
    /// effect at 1. Run, Brake and Stop reset it to 0.
    /// </summary>
    private float _moveLerpTime;
    private float _speed;

    private cUI_InGame _inGameUI;

    /// <summary>
    /// z where the current level starts; together with _levelLimitDistance it maps position to
    /// progress.
    /// </summary>
    private float _levelStartDistance;
    /// <summary>
    /// Length of the current level along z, end minus start.
    /// </summary>
    private float _levelLimitDistance;

    /// <summary>
    /// Both collider relays must be assigned in the inspector, because Awake calls Init on each.
    /// </summary>
    protected override void Awake() {
        base.Awake();
        if (_stateMachine == null) {
            _stateMachine = new cCharacterStateMachine(this);
        }

        _charaterColliderEvent.Init(this);
        _charaterColliderEvent.SetTriggerEnterCallback(OnCharacterTriggerEnter);
        _charaterDangerColliderEvent.Init(this);
        _charaterDangerColliderEvent.SetTriggerEnterCallback(OnDangerTriggerEnter);
    }

    public void Create(cCharacterData inCharacterExcelData) {
        _characterExcelData = inCharacterExcelData;
        _characterStat.Init(_characterExcelData);
    }

    /// <summary>
    /// Reads the obstacle manager's current level start and end distances, so it needs a level
    /// layout in place.
    /// </summary>
    public void Init() {
        _inGameUI = cMonoSingleton<cUIManager>.Instance.GetUI<cUI_InGame>(eUIKey.INGAME);
        ResetLevelDistanceInfo();
        _isBrake = false;
    }

    public void PlayAnimation(string inAnimationName) {
        if (_animator == null) {
            return;
        }

        // Re-enables the animator in case StopAnimation disabled it.
        _animator.enabled = true;
        _animator.Play(inAnimationName);
    }

    public void StopAnimation() {
        if (_animator == null) {
            return;
        }

        _animator.enabled = false;
    }

    public float GetAnimationLenth(string inAnimationName) {
        if (_animator == null) {
            return 0f;
        }

        RuntimeAnimatorController runtimeController = _animator.runtimeAnimatorController;
        // Searches the clips by name. It returns 0 when no clip matches, so a missing clip looks
        // the same as a zero-length one.
        for (int i = 0; i < runtimeController.animationClips.Length; i++) {
            if (runtimeController.animationClips[i].name == inAnimationName) {
                return runtimeController.animationClips[i].length;
            }
        }

        return 0f;
    }

    /// <summary>
    /// Clears braking and restarts the ramp so that UpdateMove applies forward force on the next
    /// step.
    /// </summary>
    public void Run() {
        _isBrake = false;
        _moveLerpTime = 0;
        ChangeState(eCHARACTER_STATE.RUN);
    }

    public void Brake() {
        // Ignored while dead or levelling up, so a brake cannot override those states.
        if (GetCurStateKey() == eCHARACTER_STATE.DIE || GetCurStateKey() ==  eCHARACTER_STATE.LEVEL_UP) {
            return;
        }
        _isBrake = true;
        _moveLerpTime = 0;
        ChangeState(eCHARACTER_STATE.BRAKE);
    }

    /// <summary>
    /// Zeroes velocity and puts the rigidbody to sleep without changing state, so UpdateMove pushes
    /// again if the state is RUN or BRAKE.
    /// </summary>
    public void Stop() {
        _rigidbody.velocity = Vector3.zero;
        _rigidbody.Sleep();
        _speed = 0f;
        _moveLerpTime = 0;
    }

    private void OnCharacterTriggerEnter(Collider inOtherCol) {
        // Each tag is checked separately; Finish takes priority over Obstacle.
        if (inOtherCol.CompareTag("ObstacleDispose")) {
            PassObstacleGroup();
        }

        if (inOtherCol.CompareTag("Item")) {
            // Requires a cItemBase on every Item-tagged object.
            cItemBase itemBase = inOtherCol.GetComponent<cItemBase>();
            itemBase.OnExcute();
        }

        if (inOtherCol.CompareTag("Finish")) {
            FinishLevel(inOtherCol.transform.position);
        } else if (inOtherCol.CompareTag("Obstacle")) {
            HitObstacle(inOtherCol);
        }
    }

    private void OnDangerTriggerEnter(Collider inOtherCol) {
        if (inOtherCol.CompareTag("Obstacle")) {
            // Gives no warning once dead.
            if (GetCurStateKey() != eCHARACTER_STATE.DIE) {
                AudioController.Play("SFX_WeakCollision");
                StartDanger();
            }
        }
    }

    private void PassObstacleGroup() {
        // True when the passed group was the level's last one. The checkpoint then goes
        // endSafeArea beyond that group: a last group at z 200 with endSafeArea 15 puts it at z
        // 215.
        bool isClearLevel = cSingleton<cObstacleManager>.Instance.SetNextObstacleGroupDispose();

        if (isClearLevel) {
            Vector3 obstioclePosition = cSingleton<cObstacleManager>.Instance.GetLastObstacleGroupPosition();
            obstioclePosition += Vector3.forward * cExcelDataManager.CommonData.endSafeArea;
            cSingleton<cMapManager>.Instance.CheckPoint.SetPosition(obstioclePosition);
            cSingleton<cMapManager>.Instance.CheckPoint.ChangeState(eCHECK_POINT_STATE.IDLE);
        }

        cSingleton<cMapManager>.Instance.UpdateMap(GetPosition());

        cSingleton<cItemManager>.Instance.RemoveItemForDistance(GetPosition());

        cGameInfoData.SetAddGameScore(GAME_SCORE_TYPE.OBSTACLE_CLEAR);
    }

    /// <summary>
    /// PlayLevel is read after SetLevelUp runs, so the obstacle reset, progress bar and camera view
    /// use whatever level it leaves.
    /// </summary>
    private void FinishLevel(Vector3 inColiderPosition) {
        AudioController.Play("SFX_UI_NextLevel");
        ChangeState(eCHARACTER_STATE.LEVEL_UP);
        cSingleton<cMapManager>.Instance.CheckPoint.ChangeState(eCHECK_POINT_STATE.CLEAR);

        cSingleton<cGameManager>.Instance.SetLevelUp();

        Vector3 playerPosition = inColiderPosition;
        // Obstacles are rebuilt from the finish marker's position with y set to 0.
        playerPosition.y = 0;

        int currentLevel = cUserInfo.UserInfoData.PlayLevel;
        cSingleton<cObstacleManager>.Instance.ResetObstacleGroup(currentLevel, playerPosition);

        // Must come after ResetObstacleGroup so that the new level's start and end distances are
        // read.
        ResetLevelDistanceInfo();

        _inGameUI.SetProgressLevel(currentLevel);

        // Because SetCameraView alternates, this call either starts a special view (levels ending
        // in 3, 6 or 0) or restores the default.
        cSingleton<cGameManager>.Instance.CameraAction.SetCameraView(currentLevel, true);

        cCommonEffect effect = cSingleton<cEffectManager>.Instance.CreateEffect<cCommonEffect>("Fx_twirling", null, _transform.position);
        effect.Play(0, false);

        cSingleton<cGameManager>.Instance.TakeGameScreenShot(true, null);
    }

    private void HitObstacle(Collider inOtherCol) {
        // A hit while already dead is ignored, so the death state is entered once.
        if (GetCurStateKey() == eCHARACTER_STATE.DIE) {
            return;
        }

        cObstacleBase obstacleBase = inOtherCol.GetComponentInParent<cObstacleBase>();
        if (obstacleBase != null) {
            // Stores the hit obstacle's layout in shared game info; the old value stays if the
            // collider has no cObstacleBase parent.
            cGameInfoData.ObstacleDisposeInfo = obstacleBase.GetObstacleDisposeInfo();
        }

        _objectShake.StopShake();
        ChangeState(eCHARACTER_STATE.DIE);
    }

    private void StartDanger() {
        if (_objectShake == null) {
            return;
        }

        _objectShake.StartShake(0.04f, 0.4f);
    }

    private void ResetLevelDistanceInfo() {
        _levelStartDistance = cSingleton<cObstacleManager>.Instance.GetLevelStartDistance();
        // Example: start 100 and end 400 give a limit of 300.
        _levelLimitDistance = cSingleton<cObstacleManager>.Instance.GetLevelEndDistance() - _levelStartDistance;
    }

    public Vector3 GetVelocity() {
        return _rigidbody.velocity;
    }

    /// <summary>
    /// Called by cPlayerManager.FixedUpdate. UpdateMove uses Time.fixedDeltaTime, so it expects a
    /// fixed-step caller.
    /// </summary>
    public void OnUpdate() {
        if (_stateMachine != null) {
            _stateMachine.FixedUpdate();
        }

        UpdateMove();
        UpdateLevelDistanceInfo();
    }

    private void UpdateMove() {
        // Moves only in RUN or BRAKE; other states leave the rigidbody alone.
        if (GetCurStateKey() != eCHARACTER_STATE.RUN && GetCurStateKey() != eCHARACTER_STATE.BRAKE) {
            return;
        }

        if (_isBrake == false) {
            _speed = _characterStat.GetDashSpeed();
            // Force is added every step and z speed is capped at the maximum dash speed; the cap
            // also zeroes x and y velocity.
            _rigidbody.AddForce(Vector3.forward * _speed);
            if (_rigidbody.velocity.z > _characterStat.GetMaxDashSpeed()) {
                _rigidbody.velocity = new Vector3(0, 0, _characterStat.GetMaxDashSpeed());
            }
        } else {
            // Pushes backward with a force that ramps from 0 to brake speed until z speed falls to
            // the maximum brake speed, then holds it there. Example: BrakeTime 0.5 and a 0.02 step
            // add 0.04 per step, reaching full force after 25 steps.
            if (_rigidbody.velocity.z > _characterStat.GetMaxBrakeSpeed()) {
                _moveLerpTime += Time.fixedDeltaTime / _characterStat.BrakeTime;
                _speed = Mathf.Lerp(0, _characterStat.GetBrakeSpeed(), _moveLerpTime);
                _rigidbody.AddForce(Vector3.back * _speed);
            } else {
                _rigidbody.velocity = new Vector3(0f, 0f, _characterStat.GetMaxBrakeSpeed());
            }
        }

        cSingleton<cMapManager>.Instance.UpdateMapEffect(GetPosition());
    }

    private void UpdateLevelDistanceInfo() {
        if (_inGameUI == null) {
            return;
        }

        // Example: z 250 with start 100 and limit 300 gives 0.5. The result is not clamped, so it
        // is below 0 before the start and above 1 past the end. A zero limit gives infinity or
        // NaN.
        float progress = (_transform.position.z - _levelStartDistance) / _levelLimitDistance;
        _inGameUI.SetProgressSlider(progress);
    }

    /// <summary>
    /// Clearing the machine makes later ChangeState calls no-ops and key queries return NONE.
    /// </summary>
    protected override void OnDestroy() {
        base.OnDestroy();

        if (_stateMachine != null) {
            _stateMachine.Destroy();
            _stateMachine = null;
        }

        _animator = null;
    }

    public void ChangeState(eCHARACTER_STATE inStateKey, Action inEndEventCallback = null) {
        if (_stateMachine == null) {
            return;
        }

        _stateMachine.ChangeState((int)inStateKey, inEndEventCallback);
    }

    public cState<cCharacter> GetCurState(eCHARACTER_STATE inStateKey) {
        if (_stateMachine == null) {
            return null;
        }

        return _stateMachine.GetCurState();
    }

    public eCHARACTER_STATE GetCurStateKey() {
        if (_stateMachine == null) {
            return eCHARACTER_STATE.NONE;
        }

        return (eCHARACTER_STATE)_stateMachine.GetCurStateKey(); ;
    }

    public eCHARACTER_STATE GetPrevStateKey() {
        if (_stateMachine == null) {
            return eCHARACTER_STATE.NONE;
        }

        return (eCHARACTER_STATE)_stateMachine.GetPrevStateKey();
    }
}
