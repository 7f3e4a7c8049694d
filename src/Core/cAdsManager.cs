using UnityEngine.Advertisements;

/// <summary>
/// Shows the full-screen ads.
/// </summary>
public class cAdsManager : cMonoSingleton<cAdsManager>
{
    #region Public

    public void ShowInterstitial()
    {
        Advertisement.Show();
    }

    #endregion
}
