using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts the game as the Player does (a fresh engine, an object with cMain) in a data folder of
/// the test's own, and steps it.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    protected readonly List<string> Printed = new List<string>();

    protected GameTest()
    {
        Host.Log += Printed.Add;
        // The play log goes to loopback, where nothing listens unless a test starts the server stand-in.
        Settings.ServerMap = "https://game-server.example:10002=http://127.0.0.1:9";
    }

    public void Dispose()
    {
        Host.Log -= Printed.Add;
        Host.Reset();
    }

    /// <summary>Resets the engine and every game singleton, then starts cMain and waits for the lobby.</summary>
    protected void Start(bool inWaitLobby = true)
    {
        Host.Reset();
        foreach (Type type in typeof(cMain).Assembly.GetTypes())
        {
            for (Type t = type.BaseType; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(cSingleton<>) || t.GetGenericTypeDefinition() == typeof(cMonoSingleton<>)))
                {
                    t.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
                }
            }
        }
        Settings.DataPath = DataPath;
        Printed.Clear();
        new GameObject("Main").AddComponent<cMain>();
        Run(Host.FrameTime);
        if (inWaitLobby)
        {
            RunUntil(() => MainState == eMAIN_STATE.LOBBY && Ui<cUI_Lobby>(eUIKey.LOBBY) != null, 10f);
            Run(0.1f);
        }
    }

    protected static eMAIN_STATE MainState { get { return cMainManager.Instance.GetCurStateKey(); } }
    protected static eGAME_STATE GameState { get { return cGameManager.Instance.GetCurStateKey(); } }
    protected static cCharacter Runner { get { return cPlayerManager.Instance.Player; } }

    protected static void Run(float inSeconds)
    {
        Host.Run(inSeconds);
        Assert.Empty(Host.Exceptions);
    }

    protected static void RunUntil(Func<bool> inCondition, float inMaxSeconds)
    {
        for (float t = 0f; !inCondition(); t += Host.FrameTime)
        {
            Assert.True(t < inMaxSeconds, "condition not met in time");
            Host.Frame();
        }
        Assert.Empty(Host.Exceptions);
    }

    protected static T Ui<T>(eUIKey inKey) where T : cUIBase
    {
        return cUIManager.Instance.GetUI<T>(inKey);
    }

    /// <summary>The text of every active label under the component, by the label object's name.</summary>
    protected static Dictionary<string, string> Labels(Component inUi)
    {
        Dictionary<string, string> labels = new Dictionary<string, string>();
        foreach (UILabel label in inUi.GetComponentsInChildren<UILabel>())
        {
            labels[label.name] = label.text;
        }
        return labels;
    }

    /// <summary>Calls a UI's button method, as the Player's click does, then runs one frame.</summary>
    protected static void Click(cUIBase inUi, string inMethod)
    {
        inUi.GetType().GetMethod(inMethod).Invoke(inUi, null);
        Run(Host.FrameTime);
    }

    protected static void Touch(bool inDown)
    {
        if (inDown)
        {
            Host.TouchDown(0, new Vector2(360, 640));
        }
        else
        {
            Host.TouchUp(0);
        }
        Run(Host.FrameTime * 2);
    }

    protected List<string> Analytics(string inParam)
    {
        return Toast.Analytics.GameAnalytics.Events.Where(e => e.Split('|')[2] == inParam).ToList();
    }

    /// <summary>From the lobby: the first (or only) game start, tutorial closed, up to PLAY.</summary>
    protected void StartRun()
    {
        Click(Ui<cUI_Lobby>(eUIKey.LOBBY), "Click_Start");
        RunUntil(() => GameState == eGAME_STATE.TUTORIAL || GameState == eGAME_STATE.START, 5f);
        if (GameState == eGAME_STATE.TUTORIAL)
        {
            Click(Ui<cUI_Tutorial>(eUIKey.TUTORIAL), "Click_Close");
        }
        RunUntil(() => GameState == eGAME_STATE.PLAY, 3f);
    }
}
