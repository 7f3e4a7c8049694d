/*
 * Pools and drives visual effects loaded from the "Effect/" resource folder. Load requests a fixed
 * set of effect prefabs and counts completions to fire a single callback. CreateEffect reuses a
 * pooled instance for the same resource key or instantiates a new one, then tracks it in the
 * active list that Update ticks. RemoveEffect moves an effect back under the shared root and into
 * its key's pool; Clear sends every live effect through RemoveEffect, and Destroy destroys pools
 * and live effects. Load, CreateEffect, RemoveEffect and Clear use the fields Initialize creates,
 * so it must run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class cEffectManager : cSingleton<cEffectManager>
{
    /// <summary>
    /// 문자열 조합 변수
    /// </summary>
    private System.Text.StringBuilder _stringBuilder;

    /// <summary> 이펙트 풀 </summary>
    private Dictionary<string, cGameObjectPoolQueue<cEffectBase>> _effectPoolDic;

    /// <summary>
    /// 이펙트 리스트 
    /// </summary>
    private List<cEffectBase> _effectList;

    /// <summary>
    /// 이펙트 부모 트랜스폼
    /// </summary>
    private Transform _parentTransform;

    /// <summary>
    /// 로딩 완료 후 호출 콜백
    /// </summary>
    private Action _loadCompleteCallback;

    /// <summary>
    /// 로딩해야하는 총 갯수
    /// </summary>
    private int _loadTotalCount;

    /// <summary>
    /// 로딩이 끝난 갯수
    /// </summary>
    private int _loadCount;
    
    #region Public 

    /// <summary>
    /// Each field is created only when missing, so a repeated call keeps the existing pools, live
    /// effects and root object.
    /// </summary>
    public void Initialize()
    {
        if (_stringBuilder == null)
        {
            _stringBuilder = new System.Text.StringBuilder();
        }

        if (_effectPoolDic == null)
        {
            _effectPoolDic = new Dictionary<string, cGameObjectPoolQueue<cEffectBase>>();
        }

        if (_effectList == null)
        {
            _effectList = new List<cEffectBase>();
        }

        if (_parentTransform == null)
        {
            // A new empty GameObject serves as the root that unparented and returned effects hang
            // under.
            _parentTransform = new GameObject().transform;
            _parentTransform.name = "Effect";
        }
    }

    /// <summary>이펙트 리소스 로딩</summary>
    public void Load(Action inCompleteCallback)
    {
        _loadCompleteCallback = inCompleteCallback;

        // Both counters restart at zero; the nine requests below raise the total to 9, and the
        // callback fires once the completion count matches it.
        _loadTotalCount = 0;
        _loadCount = 0;

        this.LoadResource("Fx_brake");
        this.LoadResource("Fx_coineat");
        this.LoadResource("Fx_crash");
        this.LoadResource("Fx_gacha");
        this.LoadResource("Fx_obstacle3");
        this.LoadResource("Fx_run");
        this.LoadResource("Fx_snow");
        this.LoadResource("Fx_thrustfan");
        this.LoadResource("Fx_twirling");
    }

    private void LoadResource(string inEffectResourceName)
    {
        // Resetting Length reuses the one builder for every path, e.g. "Fx_run" becomes
        // "Effect/Fx_run".
        _stringBuilder.Length = 0;
        _stringBuilder.Append("Effect/");
        _stringBuilder.Append(inEffectResourceName);
        cResourceManager.LoadResource(_stringBuilder.ToString(), LoadComplete);

        // The total counts requests issued, not completions.
        _loadTotalCount++;
    }

    private void LoadComplete(UnityEngine.Object inObject)
    {
        _loadCount++;
        // The callback runs when the finished count reaches the total, then it is cleared so it
        // fires only once per Load.
        if (_loadTotalCount == _loadCount && _loadCompleteCallback != null)
        {
            _loadCompleteCallback();
            _loadCompleteCallback = null;
        }
    }

    /// <summary>
    /// 이펙트 생성
    /// </summary>
    public T CreateEffect<T>(string inEffectName, Transform inParent,
        Vector3 inPosition) where T : cEffectBase
    {
        // The key is the resource path, e.g. "Fx_crash" gives "Effect/Fx_crash"; it names both the
        // pool and the prefab to instantiate.
        _stringBuilder.Length = 0;
        _stringBuilder.Append("Effect/");
        _stringBuilder.Append(inEffectName);

        string refKey = _stringBuilder.ToString();

        cGameObjectPoolQueue<cEffectBase> poolQueue = null;
        // The first request for a key creates its empty pool, so RemoveEffect later finds a queue
        // for that key.
        if (false == _effectPoolDic.TryGetValue(refKey, out poolQueue))
        {
            poolQueue = new cGameObjectPoolQueue<cEffectBase>();
            _effectPoolDic.Add(refKey, poolQueue);
        }

        cEffectBase effect = poolQueue.Pop();

        // A new instance is made only when the pool gives back none; OnCreate receives the key,
        // while OnInit below runs on both new and reused effects.
        if (effect == null)
        {
            effect = cResourceManager.Instantiate<T>(refKey);
            effect.OnCreate(refKey);
        }

        // With an explicit parent, inPosition is not applied; only effects placed under the
        // manager root get it.
        if (inParent != null)
        {
            effect.SetParent(inParent, true);
        }
        else
        {
            effect.SetParent(_parentTransform, true);
            effect.SetPosition(inPosition);
        }
        
        effect.OnInit();
        _effectList.Add(effect);

        // Pooled instances are stored as cEffectBase, so the as cast yields null when the instance
        // is not a T.
        return effect as T;
    }

    public void Update()
    {
        if (_effectList != null)
        {
            // Walking from the end lets an effect be removed from the list during its own OnUpdate
            // without skipping effects not yet visited.
            for (int i = _effectList.Count - 1; i >= 0; i--)
            {
                _effectList[i].OnUpdate();
            }
        }
    }

    /// <summary>
    /// Returns an effect to the pool filed under its Key, creating that pool if the key has none
    /// yet; the effect object stays alive, parented under the manager root.
    /// </summary>
    public void RemoveEffect(cEffectBase inEffect)
    {
        inEffect.SetParent(_parentTransform, true);
        _effectList.Remove(inEffect);

        cGameObjectPoolQueue<cEffectBase> poolQueue = null;
        if (true == _effectPoolDic.TryGetValue(inEffect.Key, out poolQueue))
        {
            poolQueue.Push(inEffect);
        }
        else
        {
            poolQueue = new cGameObjectPoolQueue<cEffectBase>();
            poolQueue.Push(inEffect);
            _effectPoolDic.Add(inEffect.Key, poolQueue);
        }
    }

    public void Clear()
    {
        cEffectBase effect = null;
        // Each pass takes the first live effect, lets it run OnRemove, and RemoveEffect then drops
        // it from the list, so the loop ends when the list is empty.
        while (_effectList.Count > 0)
        {
            effect = _effectList[0];
            effect.OnRemove();
            this.RemoveEffect(effect);
        }
    }

    public void Destroy()
    {
        // Pooled instances are destroyed through each pool and live ones through their GameObject;
        // both collections are then nulled, so Initialize must run again before reuse, while
        // _parentTransform is kept and reused.
        if (_effectPoolDic != null)
        {
            var clenum = _effectPoolDic.GetEnumerator();
            while (clenum.MoveNext())
            {
                clenum.Current.Value.Destroy();
            }
            
            _effectPoolDic.Clear();
            
            _effectPoolDic = null;
        }

        if (_effectList != null)
        {
            for (int i = 0; i < _effectList.Count; i++)
            {
                UnityEngine.Object.Destroy(_effectList[i].GameObject);
            }
            
            _effectList.Clear();
            _effectList = null;
        }

        _stringBuilder = null;
        _loadCompleteCallback = null;
    }
    #endregion
}
