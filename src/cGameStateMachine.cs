/*
 * Builds the game state table: an array sized by eGAME_STATE.MAX where each state object sits at
 * the index of its enum value, so the integer key cGameManager passes maps to that slot. Any index
 * without an entry below stays null.
 */
using UnityEngine;

public class cGameStateMachine : cStateMachine<cGameManager>
{
    public cGameStateMachine(cGameManager inParent) : base(inParent)
    {
        if (_stateArray == null)
        {
            _stateArray = new cState<cGameManager>[(int)eGAME_STATE.MAX];
        }

        _stateArray[(int) eGAME_STATE.NONE] = new cGameState_None(inParent);
        _stateArray[(int) eGAME_STATE.START] = new cGameState_Start(inParent);
        _stateArray[(int) eGAME_STATE.PLAY] = new cGameState_Play(inParent);
        _stateArray[(int) eGAME_STATE.RESULT] = new cGameState_Result(inParent);
        _stateArray[(int) eGAME_STATE.TUTORIAL] = new cGameState_Tutorial(inParent);
        _stateArray[(int) eGAME_STATE.RESTART] = new cGameState_ReStart(inParent);
    }
}
