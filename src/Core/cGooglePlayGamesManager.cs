using System;
using UnityEngine;

/// <summary>
/// Sign-in and leaderboard scores through Unity's Social API, which the Google Play Games plugin
/// serves on the phone.
/// </summary>
public class cGooglePlayGamesManager : cSingleton<cGooglePlayGamesManager>
{
    #region Public

    public void Login(Action<bool> inCallback)
    {
        Social.localUser.Authenticate(delegate (bool inIsSuccess)
        {
            if (inCallback != null)
            {
                inCallback(inIsSuccess);
            }
        });
    }

    public void ReportScore(long inScore, string inLeaderboardID, Action<bool> inCallback)
    {
        Social.ReportScore(inScore, inLeaderboardID, delegate (bool inIsSuccess)
        {
            if (inCallback != null)
            {
                inCallback(inIsSuccess);
            }
        });
    }

    #endregion
}
