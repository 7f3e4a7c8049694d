/*
 * Run state: plays the run animation and attaches a looping run effect to the character on entry,
 * then hands that effect back to the effect manager and clears the field on exit.
 */
using UnityEngine;

public class cCharacterState_Run : cState<cCharacter>
{
    public cCharacterState_Run(cCharacter inParent) : base(inParent)
    {
    }

    cCommonEffect _runEffect = null;

    public override void OnEnter()
    {
        _parent.PlayAnimation("cha_run");
        _runEffect = cEffectManager.Instance.CreateEffect<cCommonEffect>("Fx_run", _parent.Transform, Vector3.zero);
        _runEffect.Play(0, true);
    }

    public override void OnExit()
    {
        cEffectManager.Instance.RemoveEffect(_runEffect);
        _runEffect = null;
    }
}
