// Stand-in for the Toast Gamebase SDK: initialisation that answers on the next frame with launching info.
using System;

namespace Toast.Gamebase
{
    /// <summary>
    /// Gamebase entry point.
    /// </summary>
    public static class Gamebase
    {
        public static void Initialize(Action<GamebaseResponse.Launching.LaunchingInfo> inCallback)
        {
            StandIn.Host.NextFrame(() =>
            {
                StandIn.Host.Print("[Gamebase] initialized");
                if (inCallback != null)
                {
                    inCallback(new GamebaseResponse.Launching.LaunchingInfo());
                }
            });
        }
    }

    /// <summary>
    /// Gamebase answers.
    /// </summary>
    public class GamebaseResponse
    {
        public class Launching
        {
            public class LaunchingInfo
            {
            }
        }
    }
}
