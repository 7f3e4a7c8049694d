/*
 * Drives the Escape key through the game's UI stack and checks what Back closes or opens, both in
 * the lobby and during a run, and how app pause and resume reach the analytics. Each test boots a
 * fresh game through GameTest.Start, presses Escape with Back, and then inspects the popup,
 * Time.timeScale, the runner's position and Host.QuitRequested. The quit question and the in-game
 * pause popup are both read through the Popup property, which is null whenever no common select
 * popup is open.
 */
using System;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;

public class BackKeyTests : GameTest
{
    /// <summary>
    /// The key is acted on only during a frame, so one frame runs right after the press; Run also
    /// fails the test if anything threw in that frame.
    /// </summary>
    private static void Back()
    {
        Host.KeyDown(KeyCode.Escape);
        Run(Host.FrameTime);
    }

    /// <summary>
    /// Looked up again on every read, so it turns null as soon as the popup closes.
    /// </summary>
    private static cUI_CommonSelectPopup Popup { get { return Ui<cUI_CommonSelectPopup>(eUIKey.COMMON_SELECT_POPUP); } }

    [Fact]
    public void BackClosesTheNewestSubUiFirst()
    {
        Start();
        cUI_Lobby lobby = Ui<cUI_Lobby>(eUIKey.LOBBY);
        Click(lobby, "Click_Setting");
        Click(lobby, "Click_RateUs");
        // The rate-us popup now sits on top of the settings UI, so two sub UIs are open before the
        // first Back.
        Assert.Equal("Did you have great time playing this game?", Labels(Popup)["_contentLabel"]);

        // The first Back removes only the newest sub UI, the popup, and leaves settings open.
        Back();
        Assert.Null(Popup);
        Assert.NotNull(Ui<cUI_Setting>(eUIKey.SETTING));

        // The second Back closes settings and leaves the lobby as the base, and nothing asks to
        // quit.
        Back();
        Assert.Null(Ui<cUI_Setting>(eUIKey.SETTING));
        Assert.Null(Popup);
        Assert.NotNull(Ui<cUI_Lobby>(eUIKey.LOBBY));
        Assert.False(Host.QuitRequested);
    }

    [Fact]
    public void BackWithNothingOpenAsksToQuitAndYesQuits()
    {
        Start();
        Back();
        // With nothing left to close, Back opens the quit question; in the lobby its Animator
        // stays off and time keeps running at 1.
        Assert.Equal("Are you sure you want to quit?", Labels(Popup)["_contentLabel"]);
        Assert.False(Popup.GetComponent<Animator>().enabled);
        Assert.Equal(1f, Time.timeScale);

        Click(Popup, "Click_No");
        Assert.Null(Popup);
        Assert.False(Host.QuitRequested);

        // Back opens the question again, and only Yes makes Host report a quit and log
        // Application.Quit.
        Back();
        Click(Popup, "Click_Yes");
        Assert.True(Host.QuitRequested);
        Assert.Contains("Application.Quit", Printed);
    }

    [Fact]
    public void BackInGameStopsTimeUntilNoCloseOrBackAgain()
    {
        Start();
        StartRun();
        // A null entry means the pause popup is closed by a second Back instead of a button, so
        // each pass pauses and resumes the same run.
        foreach (string close in new[] { "Click_No", "Click_Close", null })
        {
            Back();
            Assert.Equal(0f, Time.timeScale);
            // At time scale 0, a full second of frames must leave the runner's z unchanged.
            float z = Runner.transform.position.z;
            Run(1f);
            Assert.Equal(z, Runner.transform.position.z);

            if (close != null)
            {
                Click(Popup, close);
            }
            else
            {
                Back();
            }
            Assert.Null(Popup);
            Assert.Equal(1f, Time.timeScale);
            // At normal speed, 0.2 s must move the runner forward; the assert message names the
            // close path being tested.
            Run(0.2f);
            Assert.True(Runner.transform.position.z > z, close ?? "back");
        }
        Assert.Equal(eGAME_STATE.PLAY, GameState);
        Assert.False(Host.QuitRequested);
    }

    [Fact]
    public void AppPauseAndResumeTraceDeactivationAndActivationOnceAnalyticsAreSetUp()
    {
        // The app pauses before its first frame, before cMain.Start sets up the analytics: nothing is sent.
        Host.Reset();
        // Clears _instance on every type whose direct base is generic, but runs no frame yet, so
        // cMain exists without having started.
        foreach (Type type in typeof(cMain).Assembly.GetTypes().Where(t => t.BaseType != null && t.BaseType.IsGenericType))
        {
            FieldInfo field = type.BaseType.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic);
            if (field != null) { field.SetValue(null, null); }
        }
        Settings.DataPath = DataPath;
        new GameObject("Main").AddComponent<cMain>();
        // Pausing and resuming before the first frame must send nothing, because the analytics are
        // not set up yet.
        Host.ApplicationPause(true);
        Host.ApplicationPause(false);
        Assert.DoesNotContain("[GameAnalytics] deactivation", Printed);
        Assert.DoesNotContain("[GameAnalytics] activation", Printed);

        // One frame runs cMain.Start, which activates the analytics; Printed is then cleared so
        // the next asserts see only the pause traces.
        Run(Host.FrameTime);
        Assert.True(Toast.Analytics.GameAnalytics.Active);
        Printed.Clear();
        Host.ApplicationPause(true);
        // The pause prints only the deactivation line, and the analytics stay inactive until the
        // resume.
        Assert.Equal(new[] { "[GameAnalytics] deactivation" }, Printed);
        Assert.False(Toast.Analytics.GameAnalytics.Active);
        Host.ApplicationPause(false);
        Assert.Equal("[GameAnalytics] activation", Printed.Last());
        Assert.True(Toast.Analytics.GameAnalytics.Active);
    }
}
