using UnityEngine;
using BelneLor;
using Facebook.Unity;

/// <summary>
/// The behaviour the main scene starts with: it sets up the native plugin, the managers and the
/// Facebook SDK, enters the logo state and hands Unity's loop on to cMainManager.
/// </summary>
public class cMain : MonoBehaviour
{
    #region LifeCycle

    private void Start()
    {
        NativePluginProxy.Instance.Initialize();
        cMainManager.Instance.Initialize();
        cCustomEventManager.Instance.Initialize();
        FB.Init();

        cMainManager.Instance.ChangeState(eMAIN_STATE.LOGO);
    }

    private void Update()
    {
        cMainManager.Instance.Update();
    }

    private void FixedUpdate()
    {
        cMainManager.Instance.FixedUpdate();
    }

    private void LateUpdate()
    {
        cMainManager.Instance.LateUpdate();
    }

    private void OnApplicationPause(bool inIsPause)
    {
        cMainManager.Instance.Pause(inIsPause);
    }

    private void OnDestroy()
    {
        cMainManager.Instance.Destroy();
    }

    #endregion
}
