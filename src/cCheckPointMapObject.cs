/*
 * Drives a checkpoint object on the map. A cCheckPointStateMachine built in Awake moves it through
 * the NONE, IDLE and CLEAR states, and Update ticks that machine every frame. The state classes
 * call back into PlayAnimation, StopAnimation and GetAnimationLenth. Other code switches states
 * through ChangeState, and OnDestroy tears the machine down.
 */
using UnityEngine;

public class cCheckPointMapObject : cMonoBehaviourBase
{
    [Space(5f)]
    [Header("--- Property ---")]
    [SerializeField] Animator _animator;

    private cCheckPointStateMachine _stateMachine;

    protected override void Awake()
    {
        base.Awake();

        // The machine is built only once, so a repeated Awake keeps the existing machine and its
        // current state.
        if (_stateMachine == null)
        {
            _stateMachine = new cCheckPointStateMachine(this);
        }

        // The animator starts disabled, so no clip plays until a state asks for one.
        StopAnimation();
    }

    public void PlayAnimation(string inAnimationName)
    {
        if (_animator == null)
        {
            return;
        }

        // StopAnimation turns the animator off, so it must be enabled again before Play can
        // advance the clip.
        _animator.enabled = true;
        _animator.Play(inAnimationName);
    }

    public void StopAnimation()
    {
        if (_animator == null)
        {
            return;
        }

        _animator.enabled = false;
    }

    /// <summary>
    /// Returns the length of the first controller clip whose name matches, or 0 when no animator is
    /// assigned or no clip matches. The Clear state counts this value down.
    /// </summary>
    public float GetAnimationLenth(string inAnimationName)
    {
        if (_animator == null)
        {
            return 0f;
        }

        RuntimeAnimatorController _controller = _animator.runtimeAnimatorController;

        for (int i = 0; i < _controller.animationClips.Length; i++)
        {
            if (_controller.animationClips[i].name == inAnimationName)
            {
                return _controller.animationClips[i].length;
            }
        }

        return 0f;
    }

    private void Update()
    {
        if (_stateMachine != null)
        {
            _stateMachine.Update();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // The machine is destroyed and set to null, so later calls on this object hit their null
        // guards.
        if (_stateMachine != null)
        {
            _stateMachine.Destroy();
            _stateMachine = null;
        }
    }

    public void ChangeState(eCHECK_POINT_STATE inStateKey, System.Action inEndEventCallback = null)
    {
        if (_stateMachine == null)
        {
            return;
        }

        _stateMachine.ChangeState((int)inStateKey, inEndEventCallback);
    }

    public cState<cCheckPointMapObject> GetCurState(eCHECK_POINT_STATE inStateKey)
    {
        if (_stateMachine == null)
        {
            return null;
        }

        return _stateMachine.GetCurState();
    }

    public eCHECK_POINT_STATE GetCurStateKey()
    {
        // Before Awake or after OnDestroy, these key getters return NONE instead of touching the
        // missing machine.
        if (_stateMachine == null)
        {
            return eCHECK_POINT_STATE.NONE;
        }

        return (eCHECK_POINT_STATE)_stateMachine.GetCurStateKey();
    }

    public eCHECK_POINT_STATE GetPrevStateKey()
    {
        if (_stateMachine == null)
        {
            return eCHECK_POINT_STATE.NONE;
        }

        return (eCHECK_POINT_STATE)_stateMachine.GetPrevStateKey();
    }
}
