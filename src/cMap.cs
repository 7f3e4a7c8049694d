/*
 * Map segment component that the map manager pools and positions; Awake and OnDestroy only defer
 * to the base class.
 */
using UnityEngine;

public class cMap : cMonoBehaviourBase
{
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
