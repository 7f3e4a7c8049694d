/*
 * Builds the character's state table: one state object per eCHARACTER_STATE value, each bound to
 * the same cCharacter and stored in the base class's _stateArray at the index of its enum value.
 */
using UnityEngine;

public class cCharacterStateMachine : cStateMachine<cCharacter>
{
    public cCharacterStateMachine(cCharacter inParent) : base(inParent)
    {
        // The array is allocated only if the base constructor left it null; its length is
        // CHARACTER_STATE_MAX, so each enum value below it is a valid index.
        if( _stateArray == null)
        {
            _stateArray = new cState<cCharacter>[(int)eCHARACTER_STATE.CHARACTER_STATE_MAX];
        }

        _stateArray[(int)eCHARACTER_STATE.NONE] = new cCharacterState_None(inParent);
        _stateArray[(int)eCHARACTER_STATE.IDLE] = new cCharacterState_Idle(inParent);
        _stateArray[(int)eCHARACTER_STATE.RUN] = new cCharacterState_Run(inParent);
        _stateArray[(int)eCHARACTER_STATE.BRAKE] = new cCharacterState_Brake(inParent);
        _stateArray[(int)eCHARACTER_STATE.DIE] = new cCharacterState_Die(inParent);
        _stateArray[(int)eCHARACTER_STATE.LEVEL_UP] = new cCharacterState_LevelUp(inParent);
    }
}
