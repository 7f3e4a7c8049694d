// Stand-in for the Facebook SDK: Init, and app events kept and printed once initialised.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Facebook.Unity
{
    /// <summary>
    /// Facebook SDK entry point; events are kept as "name|valueToSum".
    /// </summary>
    public static class FB
    {
        public static readonly List<string> Events = new List<string>();

        public static bool IsInitialized { get; private set; }

        static FB()
        {
            StandIn.Host.Resetting += () =>
            {
                Events.Clear();
                IsInitialized = false;
            };
        }

        /// <summary>
        /// Here IsInitialized is set and the callback runs before Init returns; the Facebook SDK
        /// initialises asynchronously and calls onInitComplete later.
        /// </summary>
        public static void Init(Action onInitComplete = null)
        {
            IsInitialized = true;
            StandIn.Host.Print("[FB] initialized");
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            if (!IsInitialized)
            {
                return;
            }
            string line = logEvent + "|" + (valueToSum.HasValue ? valueToSum.Value.ToString(CultureInfo.InvariantCulture) : string.Empty);
            Events.Add(line);
            StandIn.Host.Print("[FB] event " + line);
        }
    }
}
