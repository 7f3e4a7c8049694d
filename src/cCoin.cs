/*
 * Coin item: executing it plays a sound, adds a fixed 10 game coins, returns the coin to the item
 * manager's pool, spawns a one-shot pickup effect at its position and vibrates if the user enabled
 * vibration.
 */
using BelneLor.Util;
using UnityEngine;

/// <summary>
/// 코인 아이템
/// </summary>
public class cCoin : cItemBase
{
    public cCoin()
    {
        
    }

    protected override void Awake()
    {
        base.Awake();
    }

    public override void OnExcute()
    {
        // 코인 획득
        AudioController.Play("SFX_Coin");
        cGameInfoData.SetAddGameCoin(10);
        
        cItemManager.Instance.RemoveItem(this);

        var effect = cEffectManager.Instance.CreateEffect<cCommonEffect>("Fx_coineat", null , _transform.position);
        effect.Play(0,false);
        
        if (cUserInfo.UserInfoData.IsVibration())
        {
            AndroidManager.HapticFeedback();
        }
    }

    public void UpdateMove()
    {
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
