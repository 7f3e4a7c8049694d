/*
 * Idle state whose enter and exit do nothing, leaving the game untouched.
 */
using UnityEngine;

public class cGameState_None : cState<cGameManager>
{
    public cGameState_None(cGameManager inParent) : base(inParent)
    {

    }

    public override void OnEnter()
    {
        
    }

    public override void OnExit()
    {
        
    }
}
