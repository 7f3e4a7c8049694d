// Stand-in for the Toast Analytics SDK: keeps and prints each traced event; 0 means success.
using System.Collections.Generic;
using System.Globalization;

namespace Toast.Analytics
{
    /// <summary>
    /// Analytics calls; events are kept as "category|name|param1|param2|value|level".
    /// </summary>
    public static class GameAnalytics
    {
        public static readonly List<string> Events = new List<string>();

        /// <summary>Stand-in control: true between traceActivation and traceDeactivation.</summary>
        public static bool Active { get; private set; }

        static GameAnalytics()
        {
            StandIn.Host.Resetting += () =>
            {
                Events.Clear();
                Active = false;
            };
        }

        public static int setDebugMode(bool enable)
        {
            return 0;
        }

        public static int initializeSdk(string appKey, string companyId, string version, bool useLoggingUserId)
        {
            StandIn.Host.Print("[GameAnalytics] initializeSdk " + version);
            return 0;
        }

        public static int setUserId(string userId, bool useCampaignOrPromotion)
        {
            return 0;
        }

        public static int traceActivation()
        {
            Active = true;
            StandIn.Host.Print("[GameAnalytics] activation");
            return 0;
        }

        public static int traceDeactivation()
        {
            Active = false;
            StandIn.Host.Print("[GameAnalytics] deactivation");
            return 0;
        }

        public static int traceEvent(string category, string name, string param1, string param2, double value, int level)
        {
            string line = category + "|" + name + "|" + param1 + "|" + param2 + "|"
                + value.ToString(CultureInfo.InvariantCulture) + "|" + level.ToString(CultureInfo.InvariantCulture);
            Events.Add(line);
            StandIn.Host.Print("[GameAnalytics] event " + line);
            return 0;
        }
    }
}
