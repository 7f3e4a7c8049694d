/*
 * Abstract base for effects: OnCreate stores the key, OnInit clears play time and loop flag, and
 * subclasses implement OnUpdate using the protected _playTime and _isLoop.
 */
using UnityEngine;

public abstract class cEffectBase : cMonoBehaviourBase
{
    /// <summary>
    /// Effect Key
    /// </summary>
    private string      _key = string.Empty;
    /// <summary>
    /// 재생시간
    /// </summary>
    protected float     _playTime;
    /// <summary>
    /// 루프 재생인 경우
    /// </summary>
    protected bool      _isLoop;

    /// <summary>
    /// Key given at OnCreate; empty until then.
    /// </summary>
    public string Key { get { return _key; } }

    #region Main

    public abstract void OnUpdate();

    public virtual void OnCreate( string inKey )
    {
        _key = inKey;
    }

    public virtual void OnInit()
    {
        _playTime = 0;
        _isLoop = false;
    }

    public virtual void OnRemove()
    {
        
    }

    #endregion
}
