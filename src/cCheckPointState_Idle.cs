/*
 * On entry, shows the checkpoint and starts its idle clip; leaving the state does nothing.
 */
using UnityEngine;

public class cCheckPointState_Idle : cState<cCheckPointMapObject>
{
    public cCheckPointState_Idle(cCheckPointMapObject inParent) : base(inParent)
    { }

    public override void OnEnter()
    {
        _parent.SetActive(true);
        _parent.PlayAnimation("next_level_idle");
    }

    public override void OnExit()
    { }
}
