using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// First-in first-out pool of scene objects: Push hides an object and keeps it, Pop shows the
/// oldest one again, or gives null when the pool is empty.
/// </summary>
public class cGameObjectPoolQueue<T> where T : cMonoBehaviourBase
{
    private Queue<T> _poolQueue = new Queue<T>();

    #region Public

    public void Push(T inObject)
    {
        if (inObject == null)
        {
            return;
        }

        inObject.SetActive(false);
        _poolQueue.Enqueue(inObject);
    }

    public T Pop()
    {
        while (_poolQueue.Count > 0)
        {
            T poolObject = _poolQueue.Dequeue();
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
        return _poolQueue.Count;
    }

    /// <summary>
    /// Destroys every pooled object; objects handed out by Pop are left to their owners.
    /// </summary>
    public void Destroy()
    {
        while (_poolQueue.Count > 0)
        {
            T poolObject = _poolQueue.Dequeue();
            if (poolObject != null)
            {
                Object.Destroy(poolObject.gameObject);
            }
        }
    }

    #endregion
}
