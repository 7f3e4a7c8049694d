// Stand-in for the Unity player itself (outside UnityEngine's API): settings, and the host's control of the loop,
// input and printing, used by stubs/Player and the tests.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace StandIn
{
    /// <summary>The stand-ins' settings, read from the environment and settable by tests.</summary>
    public static class Settings
    {
        public static string DataPath { get; set; } = Environment.GetEnvironmentVariable("STANDIN_DATA_PATH") ?? Path.Combine(Directory.GetCurrentDirectory(), "PlayerData");
        public static string ServerMap { get; set; } = Environment.GetEnvironmentVariable("STANDIN_SERVER_MAP") ?? "";
        public static string Region { get; set; } = Environment.GetEnvironmentVariable("STANDIN_REGION") ?? "US";
    }

    /// <summary>Steps the engine loop, feeds input and keeps what the stand-ins report.</summary>
    public static class Host
    {
        public static float FrameTime = 1f / 60f;
        public static int FrameCount;
        public static bool QuitRequested;
        public static int VibrateCount;
        public static readonly List<string> OpenedUrls = new List<string>();
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static event Action<string> Log;
        public static event Action Resetting;
        private static readonly object _printLock = new object();

        public static void Print(string line)
        {
            lock (_printLock)
            {
                Console.WriteLine(line);
                Action<string> log = Log;
                if (log != null) { log(line); }
            }
        }

        public static void NextFrame(Action action) { if (action != null) { Loop.NextFrame(action); } }

        public static void Frame() { Loop.Frame(); }

        public static void Run(float inSeconds)
        {
            for (float t = 0f; t < inSeconds - 1e-5f && !QuitRequested; t += FrameTime) { Frame(); }
        }

        public static void TouchDown(int inFingerId, Vector2 inPos) { Input.TouchDown(inFingerId, inPos); }
        public static void TouchUp(int inFingerId) { Input.TouchUp(inFingerId); }
        public static void KeyDown(KeyCode inKey) { Input.KeyDown(inKey); }
        public static void ApplicationPause(bool inPause) { Loop.ApplicationPause(inPause); }

        public static void Reset()
        {
            Action resetting = Resetting;
            if (resetting != null) { resetting(); }
            Loop.Reset();
            Physics.Reset();
            Resources.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            RenderTexture.active = null;
            FrameCount = 0;
            QuitRequested = false;
            VibrateCount = 0;
            OpenedUrls.Clear();
            Exceptions.Clear();
        }

        internal static void ReportException(Exception e)
        {
            Exceptions.Add(e);
            Print("[Exception] " + e);
        }
    }
}
