/*
 * Shows a message popup with an optional OK button and a callback that runs at most once.
 * InitPopup sets the text, the callback and whether the buttons show. With the buttons hidden,
 * Update counts down three seconds and removes the popup by itself. OK runs the callback and then
 * removes the popup; Close only removes it.
 */
using UnityEngine;

public class cUI_CommonPopup : cUIBase
{
    [Space(5f)]
    [Header("--- Property ---")]
    [SerializeField] private UILabel _contentLabel;
    [SerializeField] private GameObject _closeBtnObject;
    [SerializeField] private GameObject _okBtnObject;

    private System.Action _callback;
    private float _time;

    public override void OnCreate()
    {
        base.OnCreate();

        _uiKey = eUIKey.COMMON_POPUP;
        _uiType = eUI_TYPE.SUB;
    }

    public override void OnInit()
    {
        base.OnInit();

        _callback = null;
    }

    public void InitPopup(string inText, System.Action inCallback, bool inIsOkBtn = true)
    {
        _contentLabel.text = inText;
        _callback = inCallback;
        // Both buttons follow the same flag, so a popup either has OK and close buttons or has
        // neither and closes on its timer.
        _okBtnObject.SetActive(inIsOkBtn);
        _closeBtnObject.SetActive(inIsOkBtn);

        // The countdown restarts on every InitPopup, so a reused popup always gets the full three
        // seconds.
        _time = 3.0f;
    }

    public void Click_OK()
    {
        AudioController.Play("SFX_UI_Button_Common");

        if (_callback != null)
        {
            _callback();
            _callback = null;
        }

        cUIManager.Instance.RemoveUI(this);
    }

    public void Click_Close()
    {
        AudioController.Play("SFX_UI_Button_Common");

        cUIManager.Instance.RemoveUI(this);
    }

    void Update()
    {
        // The timer is frozen while OK is shown, so a popup with buttons stays until it is
        // clicked.
        if (_okBtnObject.activeSelf)
        {
            return;
        }

        _time -= cTime.GameTime.DeltaTime;
        if (_time < 0.0f)
        {
            cUIManager.Instance.RemoveUI(this);
        }
    }

    public override void OnRemove()
    {
        base.OnRemove();

        _callback = null;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        _callback = null;
    }
}
