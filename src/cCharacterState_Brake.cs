/*
 * Brake state: on entry it plays the brake sound, the brake animation and a looping brake effect
 * attached to the character. The effect is removed once forward velocity reaches zero, or on exit
 * at the latest.
 */
using UnityEngine;

public class cCharacterState_Brake : cState<cCharacter>
{
    public cCharacterState_Brake(cCharacter inParent) : base(inParent)
    {
    }

    /// <summary>
    /// Active brake effect, or null when none is shown; the null lets a second RemoveEffect call do
    /// nothing.
    /// </summary>
    cCommonEffect _brakeEffect = null;

    public override void OnEnter()
    {
        AudioController.Play("SFX_Brake");
        _parent.PlayAnimation("cha_break");
        _brakeEffect = cEffectManager.Instance.CreateEffect<cCommonEffect>("Fx_brake", _parent.Transform, Vector3.zero);
        _brakeEffect.Play(0, true);
    }

    public override void OnFixedUpdate()
    {
        // 속력이 0이면 effecet를 지운다
        if (_brakeEffect != null)
        {
            // Only the z component is checked; after the first removal the field is null, so later
            // steps skip this block.
            if (_parent.GetVelocity().z == 0)
            {
                RemoveEffect();
            }
        }
    }

    private void RemoveEffect()
    {
        if (_brakeEffect == null)
        {
            return;
        }

        cEffectManager.Instance.RemoveEffect(_brakeEffect);
        _brakeEffect = null;
    }

    public override void OnExit()
    {
        AudioController.Stop("SFX_Brake");
        RemoveEffect();
    }
}
