/*
 * Placeholder state whose enter and exit do nothing.
 */
using UnityEngine;

public class cMainState_None : cState<cMainManager>
{
    public cMainState_None(cMainManager inParent) : base(inParent)
    { }

    public override void OnEnter()
    {
        
    }

    public override void OnExit()
    {
        
    }
}
