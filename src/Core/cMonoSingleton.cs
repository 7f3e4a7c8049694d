using UnityEngine;

/// <summary>
/// MonoBehaviour singleton: finds the behaviour in the scene or makes an object for it, and keeps
/// that object across scene loads.
/// </summary>
public class cMonoSingleton<T> : cMonoBehaviourBase where T : cMonoBehaviourBase
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();

                if (_instance == null)
                {
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }

                DontDestroyOnLoad(_instance.gameObject);
            }

            return _instance;
        }
    }
}
