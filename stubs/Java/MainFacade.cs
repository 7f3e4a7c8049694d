// Stand-in for the device side of the BelneLor plugin (Java class com.belnelor.library.MainFacade):
// country code from StandIn.Settings.Region, permissions granted on request and kept, sharing printed,
// network on WIFI. Answers go back as "{method}:{key}:{length}:{json}" through
// UnityPlayer.UnitySendMessage("BelneLorPlugin", "OnEvent", piece): the json is cut into pieces of at
// most 16 characters, the first sent with the header in front (the reader needs the whole header first).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using com.unity3d.player;

namespace com.belnelor.library
{
    /// <summary>
    /// The plugin's facade, called through AndroidJavaObject.
    /// </summary>
    public class MainFacade
    {
        private const int PIECE_LENGTH = 16;

        /// <summary>Stand-in control: permissions granted since the last reset.</summary>
        public static readonly HashSet<string> Granted = new HashSet<string>();

        static MainFacade()
        {
            StandIn.Host.Resetting += () => Granted.Clear();
        }

        public void initialize(object activity)
        {
            StandIn.Host.Print("[Java] MainFacade initialize");
        }

        public void dispose()
        {
            StandIn.Host.Print("[Java] MainFacade dispose");
        }

        public double networkSignalStrength()
        {
            return 1.0;
        }

        public string getCountryCode()
        {
            return StandIn.Settings.Region;
        }

        public void grantPermissions(string key, string permissions)
        {
            foreach (string permission in permissions.Split(':'))
            {
                if (permission.Length > 0)
                {
                    Granted.Add(permission);
                }
            }
            Send("onGrantPermissions", key, "{\"responseCode\":0}");
        }

        public bool hasPermission(string permission)
        {
            return Granted.Contains(permission);
        }

        public bool shareInfo(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                string title = Read(doc, "title");
                string message = Read(doc, "message");
                string imagePath = Read(doc, "imagePath");
                StandIn.Host.Print("[Share] title=" + title + " message=" + message + " image=" + imagePath);
                return !string.IsNullOrEmpty(imagePath) && File.Exists(imagePath);
            }
        }

        public int checkNetworkState()
        {
            return 1;
        }

        private static string Read(JsonDocument inDoc, string inName)
        {
            JsonElement value;
            if (inDoc.RootElement.TryGetProperty(inName, out value) && value.ValueKind == JsonValueKind.String)
            {
                return value.GetString();
            }
            return null;
        }

        private static void Send(string inMethod, string inKey, string inJson)
        {
            string header = inMethod + ":" + inKey + ":" + inJson.Length + ":";
            int i = 0;
            do
            {
                int length = System.Math.Min(PIECE_LENGTH, inJson.Length - i);
                string piece = inJson.Substring(i, length);
                UnityPlayer.UnitySendMessage("BelneLorPlugin", "OnEvent", i == 0 ? header + piece : piece);
                i += length;
            }
            while (i < inJson.Length);
        }
    }
}
