/*
 * Owns a camera state machine and sets the game camera's view for each play level. ChangeState and
 * the key queries pass through to the machine and do nothing after Destroy. SetCameraView
 * alternates between views. A call while no special view is active picks one from the level's last
 * digit. The next call restores the default view and clears the choice. View values come from the
 * camera data table, looked up by row index.
 */
using System;

public class cCameraAction {
    private cCameraStateMachine _stateMachine;

    /// <summary>
    /// 0 means the default view, row 2, is active; 3, 4 or 5 is the camera data row of the special
    /// view in use.
    /// </summary>
    private int _cameraDataIndex;

    private const int CAMERA_KEEP_LEVEL = 1;

    public cCameraAction() {
        if (_stateMachine == null) {
            _stateMachine = new cCameraStateMachine(this);
        }
    }

    public void InitCameraView() {
        _cameraDataIndex = 0;
    }

    public void SetCameraView(int inLevel, bool isChangeSpeed) {
        if (_cameraDataIndex == 0) {
            // Example: level 13 gives 3 and row 3, level 26 gives row 4, level 30 gives row 5, and
            // level 12 keeps 0 and uses default row 2.
            int mod = inLevel % 10;
            if (mod == 3) {
                _cameraDataIndex = 3;
            } else if (mod == 6) {
                _cameraDataIndex = 4;
            } else if (mod == 0) {
                _cameraDataIndex = 5;
            }

            cCameraData changeCameraData = null;
            if (_cameraDataIndex != 0) {
                // Distance and rotation speeds drop to 0.7 only when a special view starts and the
                // caller asks for it.
                if (isChangeSpeed) {
                    cMonoSingleton<cCameraManager>.Instance.SetCameraDistanceSpeed(0.7f);
                    cMonoSingleton<cCameraManager>.Instance.SetCameraRotationSpeed(0.7f);
                }
                changeCameraData = cExcelDataManager.GetCameraData(_cameraDataIndex);
            } else {
                changeCameraData = cExcelDataManager.GetCameraData(2);
            }

            cMonoSingleton<cCameraManager>.Instance.SetTargetForwardOffset(changeCameraData.targetForwardOffset);
            cMonoSingleton<cCameraManager>.Instance.SetCameraDistance(changeCameraData.cameraDistance, false);
            cMonoSingleton<cCameraManager>.Instance.SetCameraVerticalRotation(changeCameraData.cameraVerticalAngle, false);
            cMonoSingleton<cCameraManager>.Instance.SetCameraHorizentalRotation(changeCameraData.cameraHorizentalAngle, false);
        } else {
            // A call while a special view is active always returns to row 2 and resets the index,
            // so the call after it may choose a special view again.
            cCameraData changeCameraData = cExcelDataManager.GetCameraData(2);
            cMonoSingleton<cCameraManager>.Instance.SetCameraDistance(changeCameraData.cameraDistance, false);
            cMonoSingleton<cCameraManager>.Instance.SetCameraVerticalRotation(changeCameraData.cameraVerticalAngle, false);
            cMonoSingleton<cCameraManager>.Instance.SetCameraHorizentalRotation(changeCameraData.cameraHorizentalAngle, false);
            cMonoSingleton<cCameraManager>.Instance.SetTargetForwardOffset(changeCameraData.targetForwardOffset);
            _cameraDataIndex = 0;
        }
  }

    public void Destroy() {
        if (_stateMachine != null) {
            _stateMachine.Destroy();
            _stateMachine = null;
        }
    }

    /// <summary>
    /// Does nothing after Destroy has cleared the machine.
    /// </summary>
    public void ChangeState( eCAMERA_STATE inStateKey, Action inEndEventCallback = null ) {
        if (_stateMachine == null) {
            return;
        }

        _stateMachine.ChangeState((int)inStateKey, inEndEventCallback);
    }

    public cState<cCameraAction> GetCurState( eCAMERA_STATE inStateKey ) {
        if (_stateMachine == null) {
            return null;
        }

        return _stateMachine.GetCurState();
    }

    /// <summary>
    /// Returns NONE after Destroy, and so does GetPrevStateKey.
    /// </summary>
    public eCAMERA_STATE GetCurStateKey() {
        if (_stateMachine == null) {
            return eCAMERA_STATE.NONE;
        }

        return (eCAMERA_STATE)_stateMachine.GetCurStateKey(); ;
    }

    public eCAMERA_STATE GetPrevStateKey() {
        if (_stateMachine == null) {
            return eCAMERA_STATE.NONE;
        }

        return (eCAMERA_STATE)_stateMachine.GetPrevStateKey();
    }
}
