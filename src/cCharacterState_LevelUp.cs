/*
 * Level-up state: plays the next-level animation, counts its length down in fixed steps, then
 * calls Run on the character to move on.
 */
using UnityEngine;

public class cCharacterState_LevelUp : cState<cCharacter>
{
    public cCharacterState_LevelUp(cCharacter inParent) : base(inParent)
    {
    }

    private float _time;

    public override void OnEnter()
    {
        _parent.PlayAnimation("cha_next_level");
        _time = _parent.GetAnimationLenth("cha_next_level");
    }

    public override void OnFixedUpdate()
    {
        _time -= cTime.GameTime.FixedDeltaTime;

        // Strict less-than, so a timer that lands exactly on zero waits one more fixed step.
        if( _time < 0)
        {
            _parent.Run();
        }
    }

    public override void OnExit()
    {
        
    }
}
