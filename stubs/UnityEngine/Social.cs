// Stand-in for UnityEngine.Social with the Google Play Games sign-in behind it: a plain sign-in that
// answers on the next frame (refused when StandIn.SignIn.Refuse is set) and a leaderboard that keeps
// the best reported score per board (StandIn.SignIn.Scores).
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    /// <summary>
    /// Social platform entry point.
    /// </summary>
    public static class Social
    {
        public static ILocalUser localUser { get { return StandIn.SignIn.User; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = StandIn.SignIn.User.authenticated;
            if (ok)
            {
                long best;
                if (!StandIn.SignIn.Scores.TryGetValue(board, out best) || score > best)
                {
                    StandIn.SignIn.Scores[board] = score;
                }
            }
            StandIn.Host.Print("[Social] report score " + score + " to " + board + (ok ? "" : " refused: not signed in"));
            if (callback != null)
            {
                StandIn.Host.NextFrame(() => callback(ok));
            }
        }

        public static void ShowLeaderboardUI()
        {
            StandIn.Host.Print("[Social] show leaderboard");
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// The signed-in player.
    /// </summary>
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace StandIn
{
    /// <summary>
    /// Stand-in control of the sign-in and leaderboard service.
    /// </summary>
    public static class SignIn
    {
        /// <summary>When true, Authenticate answers false.</summary>
        public static bool Refuse;

        /// <summary>Best reported score per leaderboard id (only while signed in).</summary>
        public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

        internal static readonly LocalUser User = new LocalUser();

        static SignIn()
        {
            Host.Resetting += () =>
            {
                Refuse = false;
                Scores.Clear();
                User.authenticated = false;
            };
        }

        internal sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                Host.NextFrame(() =>
                {
                    authenticated = !Refuse;
                    Host.Print("[Social] sign-in " + (authenticated ? "ok" : "refused"));
                    if (callback != null)
                    {
                        callback(authenticated);
                    }
                });
            }
        }
    }
}
