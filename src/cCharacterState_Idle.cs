/*
 * Idle state: entering only plays the idle animation, and leaving does nothing.
 */
using UnityEngine;

public class cCharacterState_Idle : cState<cCharacter>
{
    public cCharacterState_Idle(cCharacter inParent) : base(inParent)
    {
    }

    public override void OnEnter()
    {
        _parent.PlayAnimation("cha_idle");
    }

    public override void OnExit()
    {

    }
}
