// Stand-in for Unity's Java class com.unity3d.player.UnityPlayer: the current activity, and
// UnitySendMessage, which queues a message for the next frame and then hands it to
// GameObject.Find(obj).SendMessage(method, msg), in the order sent.
using UnityEngine;

namespace com.unity3d.player
{
    /// <summary>
    /// The Java side's way back into the game.
    /// </summary>
    public class UnityPlayer
    {
        private static readonly object _activity = new object();

        public static object currentActivity { get { return _activity; } }

        public static void UnitySendMessage(string obj, string method, string msg)
        {
            StandIn.Host.NextFrame(() =>
            {
                GameObject go = GameObject.Find(obj);
                if (go == null)
                {
                    StandIn.Host.Print("[Java] UnitySendMessage: no object " + obj);
                    return;
                }
                go.SendMessage(method, msg);
            });
        }
    }
}
