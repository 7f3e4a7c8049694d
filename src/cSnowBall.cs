/*
 * Rolls a snowball over a fixed 9.5-unit run. Init resets it to z = -10 with its animator off and
 * a hidden trail effect. StartMove begins the roll with animation, sound and effect, and Update
 * moves it along until it reaches the end, then stops all three. Remove returns the effect to the
 * effect manager.
 */
using UnityEngine;

public class cSnowBall : cMonoBehaviourBase
{
    [Space(5f)]
    [Header("--- Property ---")]
    [SerializeField] Animator _animator;

    private Vector3 _startPosition = Vector3.zero;
    private Vector3 _endPosition = Vector3.zero;
    private float _moveLimitTime;
    private float _moveTime;
    private bool _isMove;
    private cCommonEffect _effect;
    
    private const float MOVE_DISTANCE = 9.5f;


    protected override void Awake()
    {
        base.Awake();
        StopAnimation();
    }

    public void Init(float inMoveLimitTime)
    {
        _startPosition = new Vector3(0f, 0f, -10f);
        // The end point is z = -0.5.
        _endPosition = _startPosition + (Vector3.forward * MOVE_DISTANCE);

        SetActive(true);
        SetPosition(_startPosition);
        StopAnimation();
        _moveLimitTime = inMoveLimitTime;
        _moveTime = 0f;
        _isMove = false;

        // The effect is parented to this transform and started, then hidden until StartMove shows
        // it.
        _effect = cSingleton<cEffectManager>.Instance.CreateEffect<cCommonEffect>("Fx_snowball", _transform, Vector3.zero);
        _effect.Play();
        _effect.SetActive(false);
    }

    //애니메이션 관련
    private void PlayAnimation(string inAnimationName)
    {
        if (_animator == null)
        {
            return;
        }

        _animator.enabled = true;
        _animator.Play(inAnimationName);
    }

    private void StopAnimation()
    {
        if (_animator == null)
        {
            return;
        }

        _animator.enabled = false;
    }
    
    public void StartMove()
    {
        // Calls made while the ball is rolling are ignored, so the animation and sound do not
        // restart.
        if (_isMove)
        {
            return;
        }

        _isMove = true;
        PlayAnimation("en_snow_ball");
        AudioController.Play("SFX_RockRoll");
        _effect.SetActive(true);
        _effect.Play();
        
    }

    private void Update()
    {
        UpdateMove();
    }

    private void UpdateMove()
    {
        if (!_isMove)
        {
            return;
        }
        
        _moveTime += cTime.GameTime.DeltaTime;
        // Vector3.Lerp clamps the fraction to 0..1. Example with a 1.5 second limit: after 0.75 s
        // the fraction is 0.5 and z is -5.25. From 1.5 s on the position equals the end point,
        // which passes the stop check.
        Vector3 _curPosition = Vector3.Lerp(_startPosition, _endPosition, _moveTime / _moveLimitTime);
        SetPosition(_curPosition);

        if (_curPosition.z >= _endPosition.z)
        {
            _isMove = false;
            StopAnimation();
            AudioController.Stop("SFX_RockRoll");
            _effect.SetActive(false);
        }
    }

    public void Remove()
    {
        RemoveEffect();
    }

    private void RemoveEffect()
    {
        if (_effect != null)
        {
            cSingleton<cEffectManager>.Instance.RemoveEffect(_effect);
            _effect = null;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
