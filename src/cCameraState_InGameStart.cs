/*
 * On entering, sets the camera's move, rotation and distance speeds and clears its follow target.
 * It then places the camera around the player's current position using the values in camera data
 * row 1.
 */
using UnityEngine;

public class cCameraState_InGameStart : cState<cCameraAction> {
    public cCameraState_InGameStart(cCameraAction inParent) : base(inParent) {}

    public override void OnEnter() {
        // Speeds set here are not restored on exit. SetCameraView with isChangeSpeed true later
        // sets the distance and rotation speeds to 0.7.
        cMonoSingleton<cCameraManager>.Instance.SetCameraMoveSpeed(7);
        cMonoSingleton<cCameraManager>.Instance.SetCameraRotationSpeed(2.5f);
        cMonoSingleton<cCameraManager>.Instance.SetCameraDistanceSpeed(2f);

        cCameraData changeCameraData = cExcelDataManager.GetCameraData(1);
        cMonoSingleton<cCameraManager>.Instance.SetTargetForwardOffset(changeCameraData.targetForwardOffset);
        cMonoSingleton<cCameraManager>.Instance.SetFollowTargetTransform(null, false);

        Vector3 playerPosition = cSingleton<cPlayerManager>.Instance.Player.GetPosition();
        cMonoSingleton<cCameraManager>.Instance.InitMainCamera(playerPosition, changeCameraData.cameraDistance, changeCameraData.cameraVerticalAngle, changeCameraData.cameraHorizentalAngle);
    }

    public override void OnExit() {}
}
