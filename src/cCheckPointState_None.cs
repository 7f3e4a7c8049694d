/*
 * On entry, hides the checkpoint and disables its animator; InitMap resets the checkpoint to this
 * state.
 */
using UnityEngine;

public class cCheckPointState_None : cState<cCheckPointMapObject>
{
    public cCheckPointState_None(cCheckPointMapObject inParent) : base(inParent)
    { }

    public override void OnEnter()
    {
        _parent.SetActive(false);
        _parent.StopAnimation();
    }

    public override void OnExit()
    { }
}
