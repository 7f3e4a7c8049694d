/// <summary>
/// Fills the state table with the idle state at 0, the game-start view at 1 and the in-game follow
/// view at 2, creating the array only if the base constructor left it null; cCameraAction passes
/// eCAMERA_STATE values cast to int as keys.
/// </summary>
public class cCameraStateMachine : cStateMachine<cCameraAction> {
    public cCameraStateMachine(cCameraAction inParent) : base(inParent) {
        if (_stateArray == null) {
            _stateArray = new cState<cCameraAction>[3];
        }

        _stateArray[0] = new cCameraState_None(inParent);
        _stateArray[1] = new cCameraState_InGameStart(inParent);
        _stateArray[2] = new cCameraState_InGame(inParent);
    }
}
