/*
 * Top-level driver: Initialize creates the main state machine, initializes time, resources, input,
 * sound, table data, save data, then the game and effect managers, and binds the input callbacks.
 * Update, FixedUpdate and LateUpdate pass each frame on to time, effects, the game manager, the
 * main state machine and input. Touch input brakes the player on press and runs on release, but
 * only outside UI while the main state is INGAME and the game state is PLAY. Escape closes an open
 * UI or offers to quit.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class cMainManager : cSingleton<cMainManager>
{
    /// <summary>
    /// 메인 상태 변경 관리
    /// </summary>
    private cMainStateMachine _stateMachine;

    public void Initialize()
    {
        if (_stateMachine == null)
        {
            _stateMachine = new cMainStateMachine(this);
        }


        cTime.Initialize();
        
        cResourceManager.Initialize();
        cInputManager.Instance.Initialize();
        cSoundManager.Instance.Initialize();
        cExcelDataManager.Initialize();
        cSingleton<cSaveDataManager>.Instance.Initialize();

        cSingleton<cGameManager>.Instance.Initialize();
        cSingleton<cEffectManager>.Instance.Initialize();

        this.SetInputEvent();
    }

    private void SetInputEvent()
    {
        cInputManager.Instance.OnTouchBegin = OnInputTouchBegin;
        cInputManager.Instance.OnTouchEnd = OnInputTouchEnd;
        cInputManager.Instance.OnTwoTouchBegin = OnInputTwoTouchBegin;
        cInputManager.Instance.OnTwoTouchEnd = OnInputTwoTouchEnd;
        cInputManager.Instance.OnEscapeEvent = OnEscapeEvent;
    }

    /// <summary>
    /// A press over UI is swallowed; otherwise, during play, it makes the player brake.
    /// </summary>
    private void OnInputTouchBegin(Vector3 inInputPosition)
    {
        if (cMonoSingleton<cUIManager>.Instance.IsUIRaycast(inInputPosition))
        {
            return;
        }

        if (this.GetCurStateKey() == eMAIN_STATE.INGAME && cSingleton<cGameManager>.Instance.
            GetCurStateKey() == eGAME_STATE.PLAY)
        {
            cSingleton<cPlayerManager>.Instance.Player.Brake();
        }
    }

    private void OnInputTouchEnd(Vector3 inInputPosition)
    {
        if (cMonoSingleton<cUIManager>.Instance.IsUIRaycast(inInputPosition))
        {
            return;
        }

        if (this.GetCurStateKey() == eMAIN_STATE.INGAME && cSingleton<cGameManager>.Instance.
            GetCurStateKey() == eGAME_STATE.PLAY)
        {
            // Releasing does not restart running while the player is dying or leveling up.
            if (cSingleton<cPlayerManager>.Instance.Player.GetCurStateKey() == eCHARACTER_STATE.DIE ||
                cSingleton<cPlayerManager>.Instance.Player.GetCurStateKey() == eCHARACTER_STATE.LEVEL_UP)
            {
                return;
            }
            cSingleton<cPlayerManager>.Instance.Player.Run();
        }
    }

    /// <summary>
    /// Two-finger version of the press handler; only the first finger is tested against UI.
    /// </summary>
    private void OnInputTwoTouchBegin(Vector3 inInputPosition_1, Vector3 inInputPosition_2, TouchPhase inTouchPhase_1, TouchPhase inTouchPhase_2)
    {
        if (cMonoSingleton<cUIManager>.Instance.IsUIRaycast(inInputPosition_1))
        {
            return;
        }

        // A pair passes only when neither finger is stationary or moving, such as both in Began,
        // so a held or dragging finger cancels the brake.
        if (inTouchPhase_1 == TouchPhase.Stationary || inTouchPhase_2 == TouchPhase.Stationary)
        {
            return;
        }

        if (inTouchPhase_1 == TouchPhase.Moved || inTouchPhase_2 == TouchPhase.Moved)
        {
            return;
        }

        if (this.GetCurStateKey() == eMAIN_STATE.INGAME && cSingleton<cGameManager>.Instance.
            GetCurStateKey() == eGAME_STATE.PLAY)
        {
            cSingleton<cPlayerManager>.Instance.Player.Brake();
        }
    }

    private void OnInputTwoTouchEnd(Vector3 inInputPosition_1, Vector3 inInputPosition_2, TouchPhase inTouchPhase_1, TouchPhase inTouchPhase_2)
    {
        if (cMonoSingleton<cUIManager>.Instance.IsUIRaycast(inInputPosition_1))
        {
            return;
        }

        // Same phase filter as the press, so a held or dragging finger keeps the release from
        // resuming the run.
        if (inTouchPhase_1 == TouchPhase.Stationary || inTouchPhase_2 == TouchPhase.Stationary)
        {
            return;
        }

        if (inTouchPhase_1 == TouchPhase.Moved || inTouchPhase_2 == TouchPhase.Moved)
        {
            return;
        }

        if (this.GetCurStateKey() == eMAIN_STATE.INGAME && cSingleton<cGameManager>.Instance.
            GetCurStateKey() == eGAME_STATE.PLAY)
        {
            if (cSingleton<cPlayerManager>.Instance.Player.GetCurStateKey() == eCHARACTER_STATE.DIE ||
               cSingleton<cPlayerManager>.Instance.Player.GetCurStateKey() == eCHARACTER_STATE.LEVEL_UP)
            {
                return;
            }
            cSingleton<cPlayerManager>.Instance.Player.Run();
        }
    }

    private void OnEscapeEvent()
    {
        // RemoveOrder reports whether an open UI was closed; only when none was does Escape offer
        // to quit.
        bool bIsRemoveCommonUI = cMonoSingleton<cUIManager>.Instance.RemoveOrder();

        if (!bIsRemoveCommonUI)
        {
            cUI_CommonSelectPopup ui = cMonoSingleton<cUIManager>.
            Instance.CreateUI<cUI_CommonSelectPopup>(eUIKey.COMMON_SELECT_POPUP, "UI_CommonSelectPopup");
            // Yes quits; No and closing the popup both restore time scale 1, undoing the pause set
            // below.
            ui.InitPopup("Are you sure you want to quit?", Application.Quit, () => { Time.timeScale = 1.0f; }, false);
            ui.SetRemoveCallback(() => { Time.timeScale = 1.0f; });
            // Time is stopped only in the in-game state, so the popup freezes play but not the
            // menus.
            if (cSingleton<cMainManager>.Instance.GetCurStateKey() == eMAIN_STATE.INGAME)
            {
                Time.timeScale = 0.0f;
            }
        }
    }

    public void Pause(bool inIsPause)
    {
        cSingleton<cCustomEventManager>.Instance.Pause(inIsPause);
    }



    #region Public

    public void LateUpdate()
    {
        cInputManager.Instance.LateUpdate();
    }

    public void Update()
    {
        cTime.Update();
        cSingleton<cEffectManager>.Instance.Update();
    }

    public void FixedUpdate()
    {
        // The clock advances first, then the game manager's camera and game state, then the main
        // state machine.
        cTime.FixedUpdate();
        cSingleton<cGameManager>.Instance.FixedUpdate();

        if (_stateMachine != null)
        {
            _stateMachine.FixedUpdate();
        }
    }

    public void Destroy()
    {
        if (_stateMachine != null)
        {
            _stateMachine.Destroy();
            _stateMachine = null;
        }
        
        // Effects and the game manager go first, then save data, table data, sound, input and
        // resources, roughly the reverse of Initialize.
        cSingleton<cEffectManager>.Instance.Destroy();
        cSingleton<cGameManager>.Instance.Destroy();

        cSingleton<cSaveDataManager>.Instance.Destroy();
        cExcelDataManager.Destroy();
        cSoundManager.Instance.Destroy();
        cInputManager.Instance.Destroy();
        cResourceManager.Destroy();
    }

    /// <summary>
    /// Does nothing before Initialize or after Destroy.
    /// </summary>
    public void ChangeState(eMAIN_STATE inStateKey, Action inEndEventCallback = null)
    {
        if (_stateMachine == null)
        {
            return;
        }

        _stateMachine.ChangeState((int) inStateKey, inEndEventCallback);
    }

    public cState<cMainManager> GetCurState(eMAIN_STATE inStateKey)
    {
        if (_stateMachine == null)
        {
            return null;
        }

        return _stateMachine.GetCurState();
    }

    public eMAIN_STATE GetCurStateKey()
    {
        if (_stateMachine == null)
        {
            return eMAIN_STATE.NONE;
        }

        return (eMAIN_STATE) _stateMachine.GetCurStateKey();
    }

    public eMAIN_STATE GetPrevStateKey()
    {
        if (_stateMachine == null)
        {
            return eMAIN_STATE.NONE;
        }

        return (eMAIN_STATE) _stateMachine.GetPrevStateKey();
    }
    #endregion
}
