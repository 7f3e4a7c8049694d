// Stand-in for UniRx's MainThreadDispatcher: runs coroutines on the game loop for code that is not a
// MonoBehaviour, through a hidden behaviour on an object made when first needed (and again after a reset).
using System.Collections;
using UnityEngine;

namespace UniRx
{
    /// <summary>
    /// Starts coroutines on a hidden, scene-surviving behaviour.
    /// </summary>
    public static class MainThreadDispatcher
    {
        private static MainThreadDispatcherRunner _runner;

        static MainThreadDispatcher()
        {
            StandIn.Host.Resetting += () => _runner = null;
        }

        public static Coroutine StartCoroutine(IEnumerator routine)
        {
            if (_runner == null)
            {
                GameObject go = new GameObject("MainThreadDispatcher");
                Object.DontDestroyOnLoad(go);
                _runner = go.AddComponent<MainThreadDispatcherRunner>();
            }
            return _runner.StartCoroutine(routine);
        }
    }

    /// <summary>
    /// The hidden behaviour that owns the dispatcher's coroutines.
    /// </summary>
    public sealed class MainThreadDispatcherRunner : MonoBehaviour
    {
    }
}
