/*
 * Sends a request body to the game server and hands the parsed answer back through a callback.
 * Send joins the stored server address to the URL when it is called and starts a coroutine. The
 * coroutine POSTs the body as UTF-8 JSON, waits for the answer and parses it with LitJson into the
 * response type. It then disposes the request and runs the callback once.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using LitJson;

/// <summary>
/// Posts request packets as JSON to the game server and reads the answer into the response type.
/// </summary>
public class cWebNetworkManager : cMonoSingleton<cWebNetworkManager>
{
    private string _serverAddress = string.Empty;

    #region Public

    public void SetServerAddress(string inServerAddress)
    {
        _serverAddress = inServerAddress;
    }

    /// <summary>
    /// The callback gets true and the read answer when the server answered with JSON; otherwise
    /// false and null.
    /// </summary>
    public void Send<T>(string inUrl, string inHttpData, Action<bool, T> inCallback) where T : cWebPacketResBase, new()
    {
        StartCoroutine(SendCoroutine<T>(_serverAddress + inUrl, inHttpData, inCallback));
    }

    #endregion

    #region Private

    private IEnumerator SendCoroutine<T>(string inUrl, string inHttpData, Action<bool, T> inCallback) where T : cWebPacketResBase, new()
    {
        UnityWebRequest request = new UnityWebRequest(inUrl, "POST");
        request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(inHttpData));
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");

        yield return request.SendWebRequest();

        while (request.isDone == false)
        {
            yield return null;
        }

        bool isSuccess = false;
        T response = null;
        // Only a Success result is parsed; a connection error or an HTTP error status goes to the
        // else branch, and the callback gets false and null.
        if (request.result == UnityWebRequest.Result.Success)
        {
            try
            {
                response = JsonMapper.ToObject<T>(request.downloadHandler.text);
                // resultCode is not checked here, so true means only that JSON was read; callers
                // check resultCode themselves.
                isSuccess = response != null;
            }
            catch (Exception e)
            {
                Debug.LogWarning("cWebNetworkManager: cannot read the answer of " + inUrl + ": " + e.Message);
            }
        }
        else
        {
            Debug.LogWarning("cWebNetworkManager: " + inUrl + " failed: " + request.error);
        }

        request.Dispose();

        if (inCallback != null)
        {
            inCallback(isSuccess, response);
        }
    }

    #endregion
}
