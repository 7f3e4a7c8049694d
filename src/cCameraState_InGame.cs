/// <summary>
/// On entering, makes the camera follow the player's transform and applies the level-based view
/// through SetCameraView, leaving camera speeds unchanged.
/// </summary>
public class cCameraState_InGame : cState<cCameraAction> {
    public cCameraState_InGame(cCameraAction inParent) : base(inParent) {}

    public override void OnEnter() {
        cMonoSingleton<cCameraManager>.Instance.SetFollowTargetTransform(cSingleton<cPlayerManager>.Instance.Player.Transform, false);
        _parent.SetCameraView(cUserInfo.UserInfoData.PlayLevel, false);
    }

    public override void OnExit() {}
}
