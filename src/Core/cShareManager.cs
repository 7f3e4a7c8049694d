using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UniRx;
using BelneLor;
using Object = UnityEngine.Object;

/// <summary>
/// Takes a screenshot of the game camera at the end of a frame into a texture, and shares the held
/// picture as a PNG file through the native plugin.
/// </summary>
public class cShareManager : cSingleton<cShareManager>
{
    private const string SHARE_FILE_NAME = "ScreenShot.png";
    private const string SHARE_TITLE = "Run and Brake";
    private const string SHARE_MESSAGE = "I reached LEVEL {0}! Can you go further?";

    private Texture2D _screenShotTexture = null;

    #region Public

    /// <summary>
    /// The picture is taken at the end of the current frame; the callback runs after it. Without
    /// inIsKeepTexture the texture is dropped once the callback returns.
    /// </summary>
    public void TakeScreenShot(Camera inCamera, UIRoot inUIRoot, Rect inRect, Action inCallback, bool inIsIncludeUI, bool inIsKeepTexture)
    {
        MainThreadDispatcher.StartCoroutine(TakeScreenShotCoroutine(inCamera, inUIRoot, inRect, inCallback, inIsIncludeUI, inIsKeepTexture));
    }

    public Texture2D GetGameScreenShotTexture()
    {
        return _screenShotTexture;
    }

    /// <summary>
    /// Writes the held picture to persistentDataPath and shares it; false when there is no
    /// picture or the share failed.
    /// </summary>
    public void Share(Action<bool> inCallback)
    {
        bool result = false;
        if (_screenShotTexture != null)
        {
            try
            {
                string path = Path.Combine(Application.persistentDataPath, SHARE_FILE_NAME);
                File.WriteAllBytes(path, _screenShotTexture.EncodeToPNG());
                string message = string.Format(SHARE_MESSAGE, cUserInfo.UserInfoData.BestLevel);
                result = NativePluginProxy.Instance.ShareInfo(SHARE_TITLE, message, path);
            }
            catch (Exception e)
            {
                Debug.LogError("cShareManager: share failed: " + e.Message);
                result = false;
            }
        }

        if (inCallback != null)
        {
            inCallback(result);
        }
    }

    public void Destroy()
    {
        if (_screenShotTexture != null)
        {
            Object.Destroy(_screenShotTexture);
            _screenShotTexture = null;
        }
    }

    #endregion

    #region Private

    private IEnumerator TakeScreenShotCoroutine(Camera inCamera, UIRoot inUIRoot, Rect inRect, Action inCallback, bool inIsIncludeUI, bool inIsKeepTexture)
    {
        yield return new WaitForEndOfFrame();

        int width = (int)inRect.width;
        int height = (int)inRect.height;
        RenderTexture renderTexture = new RenderTexture(width, height, 24);
        RenderTexture prevActiveTexture = RenderTexture.active;

        RenderCamera(inCamera, renderTexture);
        if (inIsIncludeUI && inUIRoot != null)
        {
            RenderCamera(inUIRoot.GetComponentInChildren<Camera>(), renderTexture);
        }

        RenderTexture.active = renderTexture;
        Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        texture.Apply();
        RenderTexture.active = prevActiveTexture;
        Object.Destroy(renderTexture);

        Destroy();
        _screenShotTexture = texture;

        if (inCallback != null)
        {
            inCallback();
        }

        if (inIsKeepTexture == false)
        {
            Destroy();
        }
    }

    private void RenderCamera(Camera inCamera, RenderTexture inTargetTexture)
    {
        if (inCamera == null)
        {
            return;
        }

        RenderTexture prevTargetTexture = inCamera.targetTexture;
        inCamera.targetTexture = inTargetTexture;
        inCamera.Render();
        inCamera.targetTexture = prevTargetTexture;
    }

    #endregion
}
