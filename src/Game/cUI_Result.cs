using UnityEngine;

/// <summary>
/// Result screen: shows the level reached and the run's coins, credits the coins to the wallet and
/// records the best level; restart, home and share buttons.
/// </summary>
public class cUI_Result : cUIBase
{
    [Space(5f)]
    [Header("--- Property ---")]
    [SerializeField] private UILabel _levelLabel;
    [SerializeField] private UILabel _coinLabel;

    private System.Text.StringBuilder _stringBuilder;

    /// <summary>
    /// Cleared once restart or home is chosen, so a second click does not fade again.
    /// </summary>
    private bool _isBtnClick = true;

    public override void OnCreate()
    {
        base.OnCreate();

        _uiKey = eUIKey.RESULT;
        _uiType = eUI_TYPE.MAIN;

        if (_stringBuilder == null)
        {
            _stringBuilder = new System.Text.StringBuilder();
        }
    }

    /// <summary>
    /// The run's coins are credited and saved each time the result is shown.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();

        _isBtnClick = true;

        int level = cUserInfo.UserInfoData.PlayLevel;
        int coin = cGameInfoData.GetGameCoin();

        _stringBuilder.Length = 0;
        _stringBuilder.Append("LEVEL ");
        _stringBuilder.Append(level);
        _levelLabel.text = _stringBuilder.ToString();
        _coinLabel.text = coin.ToString();

        cUserInfo.UserInfoData.SetAddCoin(coin);
        cSaveDataManager.Instance.SaveUserInfoDataFile();
        cCustomEventManager.Instance.OnToast_GetGold(coin);

        cGameManager.Instance.SetBestLevel(level);
    }

    public void Click_Restart()
    {
        FadeInLoading(RestartFadeInCallback);
    }

    private void RestartFadeInCallback()
    {
        cGameManager.Instance.ChangeState(eGAME_STATE.RESTART);
    }

    public void Click_Home()
    {
        FadeInLoading(HomeFadeInCallback);
    }

    /// <summary>
    /// Restart and Home both fade the loading UI in first; only the first click counts.
    /// </summary>
    private void FadeInLoading(System.Action inFadeInCallback)
    {
        AudioController.Play("SFX_UI_Button_Common");

        if (_isBtnClick == false)
        {
            return;
        }
        _isBtnClick = false;

        cUI_Loading loadingUI = cUIManager.Instance.CreateUI<cUI_Loading>(eUIKey.LOADING, "UI_Loading");
        loadingUI.FadeIn(inFadeInCallback);
    }

    private void HomeFadeInCallback()
    {
        cCustomEventManager.Instance.OnCommon_Home();
        cMainManager.Instance.ChangeState(eMAIN_STATE.LOBBY);
    }

    public void Click_Share()
    {
        AudioController.Play("SFX_UI_Button_Common");

        cShareManager.Instance.Share(inResult => cCustomEventManager.Instance.OnToast_ShareClick(inResult));
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        _stringBuilder = null;
    }
}
