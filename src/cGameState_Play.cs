/*
 * Active play state: entering sets the player running, and each fixed step advances the player,
 * then obstacles, then items, in that order.
 */
using UnityEngine;

public class cGameState_Play : cState<cGameManager>
{
    public cGameState_Play(cGameManager inParent) : base(inParent)
    {

    }

    public override void OnEnter()
    {
        cSingleton<cPlayerManager>.Instance.Player.ChangeState(eCHARACTER_STATE.RUN);
    }

    public override void OnFixedUpdate()
    {
        cSingleton<cPlayerManager>.Instance.FixedUpdate();
        cObstacleManager.Instance.FixedUpdate();
        cSingleton<cItemManager>.Instance.FixedUpdate();
    }

    public override void OnExit()
    {
        
    }
}
