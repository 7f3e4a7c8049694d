/// <summary>
/// Fills a six-slot table indexed by eMAIN_STATE with one state object per game phase, each holding
/// the cMainManager parent. Every enum value used as an index must lie in 0 to 5.
/// </summary>
public class cMainStateMachine : cStateMachine<cMainManager>
{
    public cMainStateMachine(cMainManager inParent) : base(inParent)
    {
        if (_stateArray == null)
        {
            _stateArray = new cState<cMainManager>[6];
        }

        _stateArray[(int)eMAIN_STATE.NONE] = new cMainState_None(inParent);
        _stateArray[(int)eMAIN_STATE.LOGO] = new cMainState_Logo(inParent);
        _stateArray[(int)eMAIN_STATE.START_LOADING] = new cMainState_StartLoading(inParent);
        _stateArray[(int)eMAIN_STATE.LOBBY] = new cMainState_Lobby(inParent);
        _stateArray[(int)eMAIN_STATE.INGAME] = new cMainState_InGame(inParent);
        _stateArray[(int)eMAIN_STATE.GAME_LOADING] = new cMainState_GameLoading(inParent);
    }
}
