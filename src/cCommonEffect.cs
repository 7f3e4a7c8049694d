/*
 * Particle effect wrapper. On creation it gathers every child ParticleSystem, starts them and
 * records the longest maximum start lifetime. Play restarts them and sets the base class's play
 * time and loop flag. OnUpdate counts non-looping effects down by game delta time and, when time
 * runs out, calls OnRemove and asks cEffectManager to remove this effect; looping effects stay
 * until their owner removes them.
 */
using UnityEngine;

public class cCommonEffect : cEffectBase
{
    private ParticleSystem[] _particleSystemArray = null;
    /// <summary>
    /// Longest startLifetime.constantMax among the child systems, used as the default play time;
    /// stays 0 if there are no systems.
    /// </summary>
    private float            _particlePlayTime = 0;

    #region Main

    public cCommonEffect()
    {

    }

    public override void OnCreate(string inKey)
    {
        base.OnCreate(inKey);
        _particleSystemArray = _gameObject.GetComponentsInChildren<ParticleSystem>();

        for( int i = 0; i < _particleSystemArray.Length; ++i)
        {
            _particleSystemArray[i].time = 0 ;
            _particleSystemArray[i].Play();
            // Only constantMax of each system's start lifetime is compared.
            if( _particlePlayTime < _particleSystemArray[i].main.startLifetime.constantMax)
            {
                _particlePlayTime = _particleSystemArray[i].main.startLifetime.constantMax;
            }
        }
    }

    /// <summary>
    /// 효과 크기 조절
    /// </summary>
    /// <param name="inScale"></param>
    public void SetEffectScale( float inScale )
    {
        if(_particleSystemArray == null)
        {
            return;
        }

        for (int i = 0; i < _particleSystemArray.Length; ++i)
        {
            // Scale is applied to each particle system's own transform, not to the effect root.
            _particleSystemArray[i].transform.localScale = Vector3.one * inScale;
        }
    }

    /// <summary>
    /// inPlayTime이 0인 경우 , 파티클 시스템의 재생시간만큼 재생 
    /// </summary>
    public void Play( float inPlayTime = 0, bool inIsLoop = true )
    {
        // _particleSystemArray is filled in OnCreate, so OnCreate must run before Play.
        for (int i = 0; i < _particleSystemArray.Length; ++i)
        {
            _particleSystemArray[i].time = 0;
            _particleSystemArray[i].Play();
        }
        
        // A nonzero inPlayTime overrides the lifetime; e.g. Play(0, false) with a longest lifetime
        // of 1.5 removes the effect about 1.5 seconds later.
        if( inPlayTime != 0)
        {
            _playTime = inPlayTime;
        }
        else
        {
            _playTime = _particlePlayTime;
        }
        _isLoop = inIsLoop;
    }

    public override void OnUpdate()
    {
        if( _isLoop )
        {
            return;
        }

        _playTime -= cTime.GameTime.DeltaTime;
        if ( _playTime < 0)
        {
            _playTime = 0;
            OnRemove();
            cEffectManager.Instance.RemoveEffect(this);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        _particleSystemArray = null;
    }
    #endregion
}
