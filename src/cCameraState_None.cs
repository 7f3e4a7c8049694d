/// <summary>
/// Does nothing on enter or exit, leaving the camera as it is.
/// </summary>
public class cCameraState_None : cState<cCameraAction> {
    public cCameraState_None(cCameraAction inParent) : base(inParent) {}

    public override void OnEnter() {}

    public override void OnExit() {}
}
