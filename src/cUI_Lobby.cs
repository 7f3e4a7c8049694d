/*
 * Lobby screen built around a scroll view of character items. It holds one item per owned
 * character, plus one empty buy slot while some characters remain unowned. Centering an item
 * updates the current item, the buy buttons and the stat bars. Buying sets _isBtnClick to false so
 * every button is locked, charges coins and saves. It then animates the slot into the new
 * character and appends a fresh empty slot. The screen also runs a reward-box cooldown every
 * frame, cycles the play level between 1 and the best level, and opens settings, ranking and
 * external links.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class cUI_Lobby : cUIBase
{
    [Space(5f)]
    [Header("--- Property ---")]
    [SerializeField] private UIScrollView _scrollView;
    [SerializeField] private UIGrid _characterGrid;
    [SerializeField] private UICenterOnChild _centerOnChild;
    [SerializeField] private UILabel _coinLabel;
    [SerializeField] private UILabel _levelLabel;

    [Space(10f)]
    [SerializeField] private GameObject _timeRewardOnObject;
    [SerializeField] private GameObject _timeRewardOffObject;
    [SerializeField] private UILabel _rewardTimeLabel;

    [Space(10f)]
    [SerializeField] private GameObject _buyCharacterOnBtnObject;
    [SerializeField] private GameObject _buyCharacterOffBtnObject;
    [SerializeField] private UILabel _buyOnPriceLabel;
    [SerializeField] private UILabel _buyOffPriceLabel;

    [Space(10f)]
    [SerializeField] private cStatInfoUI _accelerationStatUI;
    [SerializeField] private cStatInfoUI _topSpeedStatUI;
    [SerializeField] private cStatInfoUI _brakingStatUI;

    private System.Text.StringBuilder _stringBuilder;
    private WaitForEndOfFrame _waitForEndOfFrame;
    /// <summary>
    /// Holds every scroll item in creation order. It is built once in OnCreate and reused on later
    /// OnInit calls.
    /// </summary>
    private List<cUI_CharacterScrollItem> _characterItemList;
    /// <summary>
    /// The item the center-on-child last reported, or the selected character's item at creation;
    /// Start and Buy act on it.
    /// </summary>
    private cUI_CharacterScrollItem _curCharacterItem;
    /// <summary>
    /// Seconds left before the reward box can be claimed. Exactly 0 means ready and stops the
    /// countdown.
    /// </summary>
    private float _remainRewardTime;

    /// <summary>
    /// False only while a purchase animation runs; each guarded click handler returns early while
    /// it is false.
    /// </summary>
    bool _isBtnClick = true;

    public override void OnCreate()
    {
        base.OnCreate();

        _uiKey = eUIKey.LOBBY;
        _uiType = eUI_TYPE.MAIN;

        if (_stringBuilder == null)
        {
            _stringBuilder = new System.Text.StringBuilder();
        }

        if (_waitForEndOfFrame == null)
        {
            _waitForEndOfFrame = new WaitForEndOfFrame();
        }

        if (_characterItemList == null)
        {
            _characterItemList = new List<cUI_CharacterScrollItem>();
        }

        CreateCharacterScrollView();

        // Both buy buttons stay hidden until the first centering calls SetCharacterBuyBtn.
        _buyCharacterOffBtnObject.SetActive(false);
        _buyCharacterOnBtnObject.SetActive(false);
    }

    void CreateCharacterScrollView()
    {
        // A non-empty list means the items already exist from an earlier OnCreate, so none are
        // duplicated.
        if (_characterItemList.Count > 0)
        {
            return;
        }

        int Id = 0;
        cCharacterData tmpCharacterData = null;
        cUI_CharacterScrollItem item = null;

        _stringBuilder.Length = 0;
        _stringBuilder.Append("UI/");
        _stringBuilder.Append("UI_CharacterScrollItem");

        // For example, owning ids 1 and 3 out of 5 characters creates two character items here and
        // one empty slot below.
        for (int i = 0; i < cUserInfo.UserInfoData.CharacterList.Count; ++i)
        {
            Id = cUserInfo.UserInfoData.CharacterList[i];
            tmpCharacterData = cExcelDataManager.GetCharacterData(Id);
            item = CreateCharacterItem(_stringBuilder.ToString(), tmpCharacterData);
            
            if (cUserInfo.UserInfoData.SelectCharacterID == Id)
            {
                _curCharacterItem = item;
            }
        }

        // At most one empty slot is added, and only while the owned count is below the total
        // character count.
        if (cUserInfo.UserInfoData.CharacterList.Count < cExcelDataManager.GetCharacterDataListCount())
        {
            CreateCharacterItem(_stringBuilder.ToString(), null);
        }

        // Reposition lays out the newly parented items; the onCenter handler is attached once they
        // are in place.
        _characterGrid.Reposition();
        _centerOnChild.onCenter = OnCenterCharacter;
    }

    cUI_CharacterScrollItem CreateCharacterItem(string inPath, cCharacterData inCharacterData)
    {
        cUI_CharacterScrollItem item = cResourceManager.Instantiate<cUI_CharacterScrollItem>(inPath);
        item.SetParent(_characterGrid.transform, true);
        item.Create(this, _characterGrid);
        item.Init();

        // Null data leaves the item as the empty buy slot.
        if (inCharacterData != null)
        {
            item.CreateNewCharacter(inCharacterData);
        }

        _characterItemList.Add(item);

        return item;
    }

    public override void OnInit()
    {
        base.OnInit();

        // Every existing item is re-initialised each time the lobby is shown.
        for (int i = 0; i < _characterItemList.Count; ++i)
        {
            _characterItemList[i].Init();
        }

        // The coroutine runs on UniRx's MainThreadDispatcher rather than on this component.
        MainThreadDispatcher.StartCoroutine(InitFocusCharacter());
        SetCoinLabel(cUserInfo.UserInfoData.Coin);
        SetLevelLabel(cUserInfo.UserInfoData.PlayLevel);
        SetRewardTime();
        _isBtnClick = true;
    }

    private IEnumerator InitFocusCharacter()
    {
        // Centering waits until the end of the frame, after this frame's updates and layout work
        // have run.
        yield return _waitForEndOfFrame;

        cUI_CharacterScrollItem item = GetCharacterItem(cUserInfo.UserInfoData.SelectCharacterID );
        _centerOnChild.CenterOn(item.Transform);
    }

    void OnCenterCharacter(GameObject inCenteredObject)
    {
        // Centered objects without a scroll item component are ignored.
        cUI_CharacterScrollItem item = inCenteredObject.GetComponent<cUI_CharacterScrollItem>();
        if (item == null)
        {
            return;
        }

        _curCharacterItem = item;

        bool isCharacter = item.IsCharacter();
        // The price comes from common data, and both price labels show the same value.
        SetCharacterBuyBtn(isCharacter, cExcelDataManager.CommonData.characterPrice);
        SetStatUI(isCharacter, item.CharacterData);
        _buyOnPriceLabel.text = cExcelDataManager.CommonData.characterPrice.ToString();
        _buyOffPriceLabel.text = cExcelDataManager.CommonData.characterPrice.ToString();
    }

    void SetStatUI(bool inIsHaveCharacter, cCharacterData inCharacterData)
    {
        // On the empty slot, the disable sprites cover all three bars and the slider values are
        // left as they were.
        if (inIsHaveCharacter == false)
        {
            _accelerationStatUI.EnableDisableSprite(true);
            _topSpeedStatUI.EnableDisableSprite(true);
            _brakingStatUI.EnableDisableSprite(true);
        }
        else
        {
            _accelerationStatUI.EnableDisableSprite(false);
            _topSpeedStatUI.EnableDisableSprite(false);
            _brakingStatUI.EnableDisableSprite(false);

            float rate = 0.0f;
            // Each bar shows the character's stat divided by its common maximum, so a stat equal
            // to that maximum fills the bar.
            rate = inCharacterData.uiAccSpeed / cExcelDataManager.CommonData.uiAccSpeedMax;
            _accelerationStatUI.SetSlider(rate);

            rate = inCharacterData.uiMaxSpeed / cExcelDataManager.CommonData.uiMaxSpeedMax;
            _topSpeedStatUI.SetSlider(rate);

            rate = inCharacterData.uiBrakeSpeed / cExcelDataManager.CommonData.uiBrakeSpeedMax;
            _brakingStatUI.SetSlider(rate);
        }
    }

    public void SetCharacterBuyBtn(bool inIsHaveCharacter, int inCharacterPrice)
    {
        // A buy slot shows one button by the coins and turns off the other.
        if (inIsHaveCharacter)
        {
            _buyCharacterOnBtnObject.SetActive(false);
            _buyCharacterOffBtnObject.SetActive(false);
        }
        else
        {
            if (cUserInfo.UserInfoData.Coin >= inCharacterPrice)
            {
                _buyCharacterOnBtnObject.SetActive(true);
                _buyCharacterOffBtnObject.SetActive(false);
            }
            else
            {
                _buyCharacterOffBtnObject.SetActive(true);
                _buyCharacterOnBtnObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Draws ids from 1 to the last id until it finds one the user doesn't own. Random.Range
    /// excludes its int maximum, so a last id of 5 gives Range(1, 6), which covers 1 to 5.
    /// </summary>
    int GetRandomCharacterID()
    {
        int id = 0;
        int CharacterLastID = cExcelDataManager.GetCharacterDataLastID();
        while (true)
        {
            id = Random.Range(1, CharacterLastID + 1);
            if (cUserInfo.UserInfoData.IsHaveCharacter(id) == false)
            {
                break;
            }
        }

        return id;
    }

    cUI_CharacterScrollItem GetCharacterItem(int inCharacterID)
    {
        for (int i = 0; i < _characterItemList.Count; ++i)
        {
            // The empty slot has no CharacterData, so it is skipped before the id check. The
            // method returns null when no item matches.
            if (!(_characterItemList[i].IsCharacter()))
            {
                continue;
            }

            if (inCharacterID == _characterItemList[i].CharacterData.id)
            {
                return _characterItemList[i];
            }
        }

        return null;
    }

    void SetCoinLabel(int inCoin)
    {
        _coinLabel.text = inCoin.ToString();
    }

    void SetLevelLabel(int inLevel)
    {
        _stringBuilder.Length = 0;
        _stringBuilder.Append("LEVEL ");
        _stringBuilder.Append(inLevel.ToString());
        _levelLabel.text = _stringBuilder.ToString();
    }

    void SetRewardTime()
    {
        // The last claim time is stored as DateTime binary; the gap is the time elapsed since
        // then.
        long binaryTime = (long)cUserInfo.UserInfoData.RewardTimeBinary;
        System.DateTime prevRewardTime = System.DateTime.FromBinary(binaryTime);
        System.DateTime currentRewardTime = System.DateTime.Now;
        System.TimeSpan gapTime = currentRewardTime - prevRewardTime;

        float cooldownTime = cExcelDataManager.CommonData.rewardBoxCooldownSec;
        // For example, a 600 second cooldown with 150 seconds elapsed leaves 450. With more than
        // 600 elapsed the value goes negative, and the next UpdateRewardTime clamps it to 0 and
        // shows the ready state.
        _remainRewardTime = cooldownTime - (float)gapTime.TotalSeconds;

        // The screen always starts in the waiting state; only UpdateRewardTime switches it to
        // ready.
        SetTimeReward(false);
    }

    void SetTimeReward(bool inIsFinish)
    {
        if (inIsFinish)
        {
            _timeRewardOnObject.SetActive(true);
            _timeRewardOffObject.SetActive(false);
        }
        else
        {
            _timeRewardOnObject.SetActive(false);
            _timeRewardOffObject.SetActive(true);
        }
    }

    void SetRewardTimeText(double inRemainTime)
    {
        if (_rewardTimeLabel == null)
        {
            return;
        }

        string timeStr = string.Empty;
        // The remaining time is truncated to whole seconds before formatting.
        cGameUtil.GetTimeToString_oms((int)inRemainTime, ref timeStr);

        _rewardTimeLabel.text = timeStr;
    }

    void UpdateRewardTime()
    {
        // At zero the countdown stops, so the label keeps "TOUCH !" until a claim restarts the
        // cooldown.
        if(_remainRewardTime == 0.0f)
        {
            return;
        }

        // This countdown uses Time.deltaTime, not the game time the common popup uses.
        _remainRewardTime -= Time.deltaTime;

        if (_remainRewardTime < 0.0f)
        {
            _remainRewardTime = 0.0f;
            // The formatted zero is replaced at once by the ready text.
            SetRewardTimeText(_remainRewardTime);
            _rewardTimeLabel.text = "TOUCH !";
            SetTimeReward(true);
        }
        else
        {
            SetRewardTimeText(_remainRewardTime);
        }
    }

    public void Click_Start()
    {
        AudioController.Play("SFX_UI_Button_Common");

        // The button sound plays before this check, so blocked clicks still make a sound.
        if(_isBtnClick == false)
        {
            return;
        }

        // The empty buy slot has no character data, so the selected character stays as it was.
        if (_curCharacterItem.IsCharacter())
        {
            // SelectCharacterID is set before the state change so the game loading state sees the
            // chosen character.
            cUserInfo.UserInfoData.SelectCharacterID = _curCharacterItem.CharacterData.id;
        }
        cMainManager.Instance.ChangeState(eMAIN_STATE.GAME_LOADING, null);
    }

    public void Click_BuyCharacter()
    {
        AudioController.Play("SFX_UI_Button_Common");

        if (_isBtnClick == false)
        {
            return;
        }

        int characterPrice = cExcelDataManager.CommonData.characterPrice;
        if(cUserInfo.UserInfoData.Coin < characterPrice)
        {
            return;
        }

        // The lock is released only at the end of StartCharacterBuy.
        _isBtnClick = false;

        AudioController.Play("SFX_UI_Gacha");
        // The character is added, the coins are deducted and the data is saved before any
        // animation plays.
        int characterID = GetRandomCharacterID();
        cCharacterData data = cExcelDataManager.GetCharacterData(characterID);
        cUserInfo.UserInfoData.AddCharacter(characterID);
        cUserInfo.UserInfoData.SetSubCoin(characterPrice);
        cSaveDataManager.Instance.SaveUserInfoDataFile();

        // The animation runs on the current item, which is the empty slot when the buy button is
        // reachable.
        StartCoroutine(StartCharacterBuy(_curCharacterItem, data));

        cCustomEventManager.Instance.OnToast_CharacterPurchase(characterPrice);
    }

    private IEnumerator StartCharacterBuy(cUI_CharacterScrollItem inScrollItem, cCharacterData inCharacterData)
    {
        // Scrolling is disabled so the slot cannot move away while it animates.
        _scrollView.enabled = false;

        inScrollItem.PlayAnimation("GachaTouch");
        float aniTime = inScrollItem.GetAnimationLenth("GachaTouch");
        // The wait matches the GachaTouch clip length, so the character appears as the clip ends.
        yield return new WaitForSeconds(aniTime);

        AudioController.Play("SFX_UI_Purchase");

        inScrollItem.CreateNewCharacter(inCharacterData);
        // The effect is placed one unit toward negative z from the slot.
        Vector3 effectPos = inScrollItem.GetPosition() + (Vector3.back * 1.0f);
        cCommonEffect effect = cEffectManager.Instance.CreateEffect<cCommonEffect>("Fx_gacha", null, effectPos);
        effect.Play(0.0f, false);

        SetCoinLabel(cUserInfo.UserInfoData.Coin);
        // Re-running the center logic hides the buy buttons and shows stats now that the slot
        // holds a character.
        OnCenterCharacter(inScrollItem.GameObject);

        // A new empty slot is appended only while unowned characters remain.
        if (cUserInfo.UserInfoData.CharacterList.Count < cExcelDataManager.GetCharacterDataListCount())
        {
            _stringBuilder.Length = 0;
            _stringBuilder.Append("UI/");
            _stringBuilder.Append("UI_CharacterScrollItem");
            CreateCharacterItem(_stringBuilder.ToString(), null);
            _characterGrid.Reposition();
        }

        _scrollView.enabled = true;
        _isBtnClick = true;
    }

    public void Click_LevelPlus()
    {
        AudioController.Play("SFX_UI_Button_Common");

        if (_isBtnClick == false)
        {
            return;
        }

        // The level wraps around: with a best level of 5, level 5 becomes 6 and then 1.
        cUserInfo.UserInfoData.PlayLevel++;
        if(cUserInfo.UserInfoData.PlayLevel > cUserInfo.UserInfoData.BestLevel)
        {
            cUserInfo.UserInfoData.PlayLevel = 1;
        }

        SetLevelLabel(cUserInfo.UserInfoData.PlayLevel);
    }

    public void Click_LevelMinus()
    {
        AudioController.Play("SFX_UI_Button_Common");

        if (_isBtnClick == false)
        {
            return;
        }

        // The level wraps the other way: 1 becomes 0 and then the best level.
        cUserInfo.UserInfoData.PlayLevel--;
        if(cUserInfo.UserInfoData.PlayLevel < 1)
        {
            cUserInfo.UserInfoData.PlayLevel = cUserInfo.UserInfoData.BestLevel;
        }

        SetLevelLabel(cUserInfo.UserInfoData.PlayLevel);
    }

    public void Click_TimeReward()
    {
        AudioController.Play("SFX_UI_Button_Common");

        if (_isBtnClick == false)
        {
            return;
        }

        // A claim is accepted only after the countdown has been clamped to exactly 0.
        if (_remainRewardTime != 0.0f)
        {
            return;
        }

        cUserInfo.UserInfoData.SetAddCoin(cExcelDataManager.CommonData.rewardBoxValue);

        // Stamping the current time restarts the cooldown, and SetRewardTime below recomputes the
        // full remaining time.
        cUserInfo.UserInfoData.RewardTimeBinary = System.DateTime.Now.ToBinary();

        cSaveDataManager.Instance.SaveUserInfoDataFile();

        SetCoinLabel(cUserInfo.UserInfoData.Coin);
        SetRewardTime();

        CreateCoinEffect();

        cCustomEventManager.Instance.OnToast_GetTimeRewardGold(cExcelDataManager.CommonData.rewardBoxValue);
    }

    void CreateCoinEffect()
    {
        cUI_CoinEffect coinEffect = cResourceManager.Instantiate<cUI_CoinEffect>("UI/UI_CoinEffect");
        // The effect is parented to the UI root with its local position and scale reset. Init gets
        // the root and coin label world positions plus the reward amount.
        coinEffect.transform.parent = cUIManager.Instance.UIRoot.transform;
        coinEffect.transform.localPosition = Vector3.zero;
        coinEffect.transform.localScale = Vector3.one;

        coinEffect.Init(cUIManager.Instance.UIRoot.transform.position, _coinLabel.transform.position, cExcelDataManager.CommonData.rewardBoxValue);
    }

    public void Click_Ranking()
    {
        AudioController.Play("SFX_UI_Button_Common");

        if (_isBtnClick == false)
        {
            return;
        }

        // If already signed in, the leaderboard opens directly. Otherwise a login is started, and
        // OnLogined does the same on success.
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
            cCustomEventManager.Instance.OnToast_RankingClick();
        }
        else
        {
            cGooglePlayGamesManager.Instance.Login(OnLogined);
        }
    }

    private void OnLogined(bool inIsSuccess)
    {
        if (inIsSuccess)
        {
            Social.ShowLeaderboardUI();
            cCustomEventManager.Instance.OnToast_RankingClick();
        }
    }

    public void Click_RateUs()
    {
        AudioController.Play("SFX_UI_Button_Common");

        if (_isBtnClick == false)
        {
            return;
        }

        cGameManager.Instance.ClickRateUsEvent();
    }

    public void Click_Facebook()
    {
        AudioController.Play("SFX_UI_Button_Common");

        if (_isBtnClick == false)
        {
            return;
        }

        cGameManager.Instance.ClickFacebookEvent();
    }

    public void Click_Setting()
    {
        AudioController.Play("SFX_UI_Button_Common");

        if (_isBtnClick == false)
        {
            return;
        }

        cUIManager.Instance.CreateUI<cUI_Setting>(eUIKey.SETTING, "UI_Setting");
    }

    void Update()
    {
        // Each frame ticks every item's OnUpdate first, then the reward countdown.
        if( _characterItemList != null )
        {
            for (int i = 0; i < _characterItemList.Count; ++i)
            {
                _characterItemList[i].OnUpdate();
            }
        }

        UpdateRewardTime();
    }

    public override void OnRemove()
    {
        base.OnRemove();

        StopAllCoroutines();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        _stringBuilder = null;
        _curCharacterItem = null;

        // Destroys each item's GameObject, then empties the list.
        if (_characterItemList != null)
        {
            for (int i = 0; i < _characterItemList.Count; ++i)
            {
                Destroy(_characterItemList[i].GameObject);
                _characterItemList[i] = null;
            }

            _characterItemList.Clear();
        }

        StopAllCoroutines();
    }

    /// <summary>
    /// Serializable so the inspector can assign a slider and a disable sprite for each stat.
    /// </summary>
    [System.Serializable]
    private class cStatInfoUI
    {
        [SerializeField] private UISlider _statSlider;
        [SerializeField] private UISprite _disableSprite;

        public void SetSlider(float inRate)
        {
            _statSlider.value = inRate;
        }

        public void EnableDisableSprite(bool inEnable)
        {
            _disableSprite.gameObject.SetActive(inEnable);
        }
    }
}
