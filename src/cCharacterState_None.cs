/*
 * Empty state stored at the NONE slot; entering and exiting it do nothing.
 */
using UnityEngine;

public class cCharacterState_None : cState<cCharacter>
{
    public cCharacterState_None(cCharacter inParent) : base(inParent)
    {
    }

    public override void OnEnter()
    {

    }

    public override void OnExit()
    {

    }
}
