/*
 * Death state: stops the character and its current animation, plays the death sound, animation and
 * a one-shot crash effect at the character's position, then switches the game to the RESULT state.
 */
using UnityEngine;

public class cCharacterState_Die : cState<cCharacter>
{
    public cCharacterState_Die(cCharacter inParent) : base(inParent)
    {
    }

    public override void OnEnter()
    {
        AudioController.Play("SFX_Dead");
        _parent.Stop();
        _parent.StopAnimation();
        _parent.PlayAnimation("cha_die");

        // 효과
        cCommonEffect effect = cEffectManager.Instance.CreateEffect<cCommonEffect>("Fx_crash", null, _parent.Transform.position);
        // Passing false makes the effect count down its particle lifetime and remove itself.
        effect.Play(0, false);

        // 결과여 
        cGameManager.Instance.ChangeState(eGAME_STATE.RESULT);
    }

    public override void OnExit()
    {

    }
}
