// Stand-in for Unity Ads: each Show is counted (StandIn.Ads.ShownCount) and printed.
namespace UnityEngine.Advertisements
{
    /// <summary>
    /// Ads entry point.
    /// </summary>
    public static class Advertisement
    {
        public static void Show()
        {
            StandIn.Ads.ShownCount++;
            StandIn.Host.Print("[Ads] show default");
        }
    }
}

namespace StandIn
{
    /// <summary>
    /// Stand-in control of the ads service.
    /// </summary>
    public static class Ads
    {
        /// <summary>How many ads were shown since the last reset.</summary>
        public static int ShownCount;

        static Ads()
        {
            Host.Resetting += () => ShownCount = 0;
        }
    }
}
