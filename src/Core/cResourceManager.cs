using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using Object = UnityEngine.Object;

/// <summary>
/// Loads assets from Resources and keeps each loaded asset by its path, so a path is read once.
/// </summary>
public static class cResourceManager
{
    private static Dictionary<string, Object> _resourceDic = null;

    #region LifeCycle

    public static void Initialize()
    {
        if (_resourceDic == null)
        {
            _resourceDic = new Dictionary<string, Object>();
        }
    }

    public static void Destroy()
    {
        if (_resourceDic != null)
        {
            _resourceDic.Clear();
            _resourceDic = null;
        }
    }

    #endregion

    #region Public

    /// <summary>
    /// Loads at once, from the cache when the path was loaded before; null when nothing is there.
    /// </summary>
    public static T LoadResource<T>(string inPath) where T : Object
    {
        Initialize();

        Object resource = null;
        if (_resourceDic.TryGetValue(inPath, out resource) && resource != null)
        {
            return resource as T;
        }

        T loadResource = Resources.Load<T>(inPath);
        if (loadResource == null)
        {
            Debug.LogError("cResourceManager: no resource at " + inPath);
            return null;
        }

        _resourceDic[inPath] = loadResource;
        return loadResource;
    }

    /// <summary>
    /// Loads in the background; the callback always comes on a later frame, so a caller can count
    /// all its requests before the first answer arrives.
    /// </summary>
    public static void LoadResource(string inPath, Action<Object> inCallback)
    {
        Initialize();

        MainThreadDispatcher.StartCoroutine(LoadResourceCoroutine(inPath, inCallback));
    }

    /// <summary>
    /// Makes a scene copy of the prefab at the path and returns its component of type T.
    /// </summary>
    public static T Instantiate<T>(string inPath) where T : Component
    {
        GameObject prefab = LoadResource<GameObject>(inPath);
        if (prefab == null)
        {
            return null;
        }

        GameObject instance = Object.Instantiate(prefab) as GameObject;
        if (instance == null)
        {
            return null;
        }

        return instance.GetComponent<T>();
    }

    #endregion

    #region Private

    private static IEnumerator LoadResourceCoroutine(string inPath, Action<Object> inCallback)
    {
        yield return null;

        Object resource = null;
        if (_resourceDic == null || _resourceDic.TryGetValue(inPath, out resource) == false || resource == null)
        {
            ResourceRequest request = Resources.LoadAsync(inPath);
            yield return request;

            while (request.isDone == false)
            {
                yield return null;
            }

            resource = request.asset;
            if (resource == null)
            {
                Debug.LogError("cResourceManager: no resource at " + inPath);
            }
            else if (_resourceDic != null)
            {
                _resourceDic[inPath] = resource;
            }
        }

        if (inCallback != null)
        {
            inCallback(resource);
        }
    }

    #endregion
}
