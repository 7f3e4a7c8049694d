/*
 * Yes/no popup. InitPopup stores two callbacks, and each button runs its own callback before
 * asking cUIManager to remove the popup. A separate remove callback, set through
 * SetRemoveCallback, runs in OnRemove however the popup closes. That includes Click_Close, which
 * runs neither the yes nor the no callback. OnInit clears yes and no but leaves the remove
 * callback alone.
 */
using UnityEngine;

public class cUI_CommonSelectPopup : cUIBase
{
    [Space(5f)]
    [Header("--- Property ---")]
    [SerializeField] private Animator _animator;
    [SerializeField] private UILabel _contentLabel;

    private System.Action _yesCallback;
    private System.Action _noCallback;
    private System.Action _removeCallback;

    public override void OnCreate()
    {
        base.OnCreate();

        _uiKey = eUIKey.COMMON_SELECT_POPUP;
        _uiType = eUI_TYPE.SUB;
    }

    public override void OnInit()
    {
        base.OnInit();

        _yesCallback = null;
        _noCallback = null;
    }

    public void InitPopup(string inText, System.Action inYesCallback, System.Action inNoCallback, bool inIsOpenAni = true)
    {
        _contentLabel.text = inText;
        _yesCallback = inYesCallback;
        _noCallback = inNoCallback;
        // Passing false disables the animator, so the popup appears without its opening animation.
        _animator.enabled = inIsOpenAni;
    }

    public void SetRemoveCallback(System.Action inRemoveCallback)
    {
        _removeCallback = inRemoveCallback;
    }

    public void Click_Yes()
    {
        AudioController.Play("SFX_UI_Button_Common");

        if (_yesCallback != null)
        {
            _yesCallback();
            // Each callback is cleared after it runs, so a repeated click cannot fire it twice.
            _yesCallback = null;
        }

        cUIManager.Instance.RemoveUI(this);
    }

    public void Click_No()
    {
        AudioController.Play("SFX_UI_Button_Common");

        if (_noCallback != null)
        {
            _noCallback();
            _noCallback = null;
        }

        cUIManager.Instance.RemoveUI(this);
    }

    public void Click_Close()
    {
        cUIManager.Instance.RemoveUI(this);
    }

    public override void OnRemove()
    {
        base.OnRemove();

        // The remove callback runs once and then clears itself, so a later showing without a new
        // SetRemoveCallback fires nothing.
        if (_removeCallback != null)
        {
            _removeCallback();
            _removeCallback = null;
        }

        _yesCallback = null;
        _noCallback = null;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        _yesCallback = null;
        _noCallback = null;
    }
}
