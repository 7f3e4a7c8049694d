/*
 * Plays the clear clip and counts its length down by game delta time. Once the time drops below
 * zero it switches to NONE, and leaving this state hides the object.
 */
using UnityEngine;

public class cCheckPointState_Clear : cState<cCheckPointMapObject>
{
    private float _time;

    public cCheckPointState_Clear(cCheckPointMapObject inParent) : base(inParent)
    { }

    public override void OnEnter()
    {
        _parent.PlayAnimation("next_level_clear");
        _time = _parent.GetAnimationLenth("next_level_clear");
    }

    public override void OnUpdate()
    {
        // If no clip matched, the length is 0, so the first update already moves to NONE.
        _time -= cTime.GameTime.DeltaTime;

        if (_time < 0f)
        {
            _parent.ChangeState(eCHECK_POINT_STATE.NONE);
        }
    }

    public override void OnExit()
    {
        _parent.SetActive(false);
    }
}
