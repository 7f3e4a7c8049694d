using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// List-backed pool of scene objects: Push hides an object and keeps it, Pop shows the first kept
/// one again, or gives null when the pool is empty. An object is kept only once.
/// </summary>
public class cGameObjectPoolList<T> where T : cMonoBehaviourBase
{
    private List<T> _poolList = new List<T>();

    #region Public

    public void Push(T inObject)
    {
        if (inObject == null || _poolList.Contains(inObject))
        {
            return;
        }

        inObject.SetActive(false);
        _poolList.Add(inObject);
    }

    public T Pop()
    {
        while (_poolList.Count > 0)
        {
            T poolObject = _poolList[0];
            _poolList.RemoveAt(0);
            // An object destroyed while pooled is skipped.
            if (poolObject == null)
            {
                continue;
            }

            poolObject.SetActive(true);
            return poolObject;
        }

        return null;
    }

    public int GetCount()
    {
        return _poolList.Count;
    }

    /// <summary>
    /// Destroys every pooled object; objects handed out by Pop are left to their owners.
    /// </summary>
    public void Destroy()
    {
        for (int i = 0; i < _poolList.Count; ++i)
        {
            if (_poolList[i] != null)
            {
                Object.Destroy(_poolList[i].gameObject);
            }
        }

        _poolList.Clear();
    }

    #endregion
}
