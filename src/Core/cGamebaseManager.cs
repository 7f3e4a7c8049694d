using System;
using Toast.Gamebase;

/// <summary>
/// Starts the Gamebase SDK and hands its launching info on; the result is true when launching info
/// came back.
/// </summary>
public class cGamebaseManager : cSingleton<cGamebaseManager>
{
    #region Public

    public void Initialize(Action<bool, GamebaseResponse.Launching.LaunchingInfo> inCallback)
    {
        Gamebase.Initialize(delegate (GamebaseResponse.Launching.LaunchingInfo inLaunchingInfo)
        {
            if (inCallback != null)
            {
                inCallback(inLaunchingInfo != null, inLaunchingInfo);
            }
        });
    }

    #endregion
}
