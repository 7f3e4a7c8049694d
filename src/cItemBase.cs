/*
 * Abstract base for items; each subclass implements OnExcute to define what executing the item
 * does, as cCoin does for a coin pickup.
 */
using BelneLor.Util;
using UnityEngine;

public abstract class cItemBase : cMonoBehaviourBase
{
    public abstract void OnExcute();

    protected cItemBase()
    {

    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
