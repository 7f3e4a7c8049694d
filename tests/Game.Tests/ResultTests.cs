/*
 * Plays runs until the runner dies and checks the result flow: the death effects, the play log
 * sent to the game server, the delayed result UI, restart and home, sharing the screenshot, how
 * often the interstitial shows, and the best-level bookkeeping. StartServer launches the built
 * GameServer project with dotnet on a free loopback port and maps the game's server address onto
 * it through Settings.ServerMap; AwaitLog then reads what that process wrote to its log file. The
 * class implements IDisposable again so the server process is stopped before the base Dispose
 * resets Host. HTTP answers arrive in real time, so RunRealTime steps frames with sleeps instead
 * of counting fixed frame times.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using StandIn;
using UnityEngine;
using Xunit;

public class ResultTests : GameTest, IDisposable
{
    private const string GameServer = "https://game-server.example:10002";
    private Process _server;

    /// <summary>
    /// xUnit calls this explicit implementation; it stops the server first and then runs
    /// GameTest.Dispose.
    /// </summary>
    void IDisposable.Dispose()
    {
        // WaitForExit makes sure the process has ended before Dispose releases it.
        if (_server != null) { _server.Kill(); _server.WaitForExit(); _server.Dispose(); }
        Dispose();
    }

    [Fact]
    public void AHitKillsTheRunnerSendsThePlayLogAndOpensTheResult()
    {
        // The server is started before the game, so the game's log send goes to it.
        string log = StartServer();
        Start();
        StartRun();
        // With no input, the runner hits an obstacle within 60 s of game time.
        RunUntil(() => GameState == eGAME_STATE.RESULT, 60f);
        Assert.Equal(eCHARACTER_STATE.DIE, Runner.GetCurStateKey());
        Assert.True(AudioController.IsPlaying("SFX_Dead"));
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<cCommonEffect>(), e => e.name.StartsWith("Fx_crash") && e.gameObject.activeSelf);
        // The obstacle that was hit is recorded, and its Index must appear in the log as hurdleId.
        cObstacleDisposeInfo info = cGameInfoData.ObstacleDisposeInfo;
        Assert.NotNull(info);
        Assert.Single(Analytics("Play_Stage"));
        Run(0.1f);
        Assert.NotNull(cShareManager.Instance.GetGameScreenShotTexture());

        // Single asserts there is one log line, so the play log was sent exactly once.
        string line = AwaitLog(log).Single();
        Assert.Contains("\"hurdleId\":\"" + info.Index + "\"", line);
        Assert.Contains("\"playEndLevel\":\"" + cUserInfo.UserInfoData.PlayLevel + "\"", line);
        Assert.Contains("\"userID\":\"" + SystemInfo.deviceUniqueIdentifier + "\"", line);

        // The result UI is not yet up 0.1 + 1.2 s after the RESULT state, and it is up after 0.3 s
        // more.
        Run(1.2f);
        Assert.Null(Ui<cUI_Result>(eUIKey.RESULT));
        Run(0.3f);
        Assert.NotNull(Ui<cUI_Result>(eUIKey.RESULT));
        // No interstitial is shown on the first result.
        Assert.Equal(0, Ads.ShownCount);
        List<Vector3> before = Obstacles();
        Run(2f);
        Assert.NotEqual(before, Obstacles()); // they keep moving behind the result
    }

    [Fact]
    public void TheResultShowsTheRunAndCreditsItsCoinsAndNewBestLevel()
    {
        Start();
        // The ranking click signs in, so the new best level can be reported as a score.
        Click(Ui<cUI_Lobby>(eUIKey.LOBBY), "Click_Ranking"); // signs in
        StartRun();
        // 30 coins and one level-up are injected, so the result must show at least those.
        cGameInfoData.SetAddGameCoin(30); // as three coins do
        cGameManager.Instance.SetLevelUp(); // as the checkpoint does
        RunUntil(() => Ui<cUI_Result>(eUIKey.RESULT) != null, 60f);

        // The run itself may add coins or levels, so the exact values are read back instead of
        // assumed.
        int gained = cGameInfoData.GetGameCoin();
        int level = cUserInfo.UserInfoData.PlayLevel;
        Assert.True(level >= 2);
        Assert.True(gained >= 30);
        var labels = Labels(Ui<cUI_Result>(eUIKey.RESULT));
        Assert.Equal(("LEVEL " + level, gained.ToString()), (labels["_levelLabel"], labels["_coinLabel"]));
        // The 400 starting coins plus the run's gain are credited.
        Assert.Equal(400 + gained, cUserInfo.UserInfoData.Coin);
        Assert.Contains("Gameplay|US|" + gained + "|" + level, Analytics("Gameplay").Select(e => e.Substring(e.IndexOf("Gameplay"))));
        Assert.Equal(level, cUserInfo.UserInfoData.BestLevel);
        Assert.Equal(level, SignIn.Scores["YOUR_LEADERBOARD_ID"]);
        // The saved JSON holds coin, play level and best level as consecutive fields in that
        // order.
        Assert.Contains("\"Coin\":" + (400 + gained) + ",\"PlayLevel\":" + level + ",\"BestLevel\":" + level, File.ReadAllText(Path.Combine(DataPath, "UserInfoData.json")));
    }

    [Fact]
    public void RestartFadesInRebuildsTheLevelAndFadesOutIntoStart()
    {
        Start();
        StartRun();
        cUI_Result result = HitToResult();
        Click(result, "Click_Restart");
        // Only the first choice counts, so Home after Restart does nothing.
        Click(result, "Click_Home"); // a second choice is ignored
        Assert.NotNull(Ui<cUI_Loading>(eUIKey.LOADING));
        // In RESTART the result is gone, the dispose info is cleared and the runner is back near
        // the start.
        RunUntil(() => GameState == eGAME_STATE.RESTART, 3f);
        Assert.Null(Ui<cUI_Result>(eUIKey.RESULT));
        Assert.Null(cGameInfoData.ObstacleDisposeInfo);
        Assert.True(Runner.GetPosition().z < 1f);
        Assert.Single(Analytics("1st_Restart"));
        // The loading UI is removed once START is reached.
        RunUntil(() => GameState == eGAME_STATE.START, 3f);
        Assert.Null(Ui<cUI_Loading>(eUIKey.LOADING));
        Assert.Equal(eMAIN_STATE.INGAME, MainState);
        RunUntil(() => GameState == eGAME_STATE.PLAY, 5f);
    }

    [Fact]
    public void HomeFadesInAndGoesToTheLobbyWhichRemovesTheLoading()
    {
        Start();
        StartRun();
        Click(HitToResult(), "Click_Home");
        // The lobby state is reached while the loading UI is still shown, and the lobby removes it
        // shortly afterwards.
        RunUntil(() => MainState == eMAIN_STATE.LOBBY, 3f);
        Assert.Contains("1st_Home|0", Facebook.Unity.FB.Events);
        Assert.NotNull(Ui<cUI_Loading>(eUIKey.LOADING));
        RunUntil(() => Ui<cUI_Loading>(eUIKey.LOADING) == null, 3f);
        Assert.NotNull(Ui<cUI_Lobby>(eUIKey.LOBBY));
    }

    [Fact]
    public void ShareSavesTheHeldScreenshotAndSharesIt()
    {
        Start();
        StartRun();
        Click(HitToResult(), "Click_Share");
        // Share writes the held screenshot to ScreenShot.png in DataPath and passes that path with
        // a message built from BestLevel.
        Assert.True(File.Exists(Path.Combine(DataPath, "ScreenShot.png")));
        Assert.Equal("[Share] title=Run and Brake message=I reached LEVEL " + cUserInfo.UserInfoData.BestLevel + "! Can you go further? image=" + Path.Combine(DataPath, "ScreenShot.png"),
            Printed.First(l => l.StartsWith("[Share]")));
        Assert.Single(Analytics("Share_2"));
    }

    [Fact]
    public void AHeldScreenshotIsKeptAndShareWithoutOneFails()
    {
        Start();
        StartRun();
        bool shared = true;
        // With no capture held, Share reports false.
        cShareManager.Instance.Share(r => shared = r);
        Assert.False(shared);
        // A capture with true returns true; with one held, a call with false returns false and
        // takes none, and the result later reuses the same texture.
        Assert.True(cGameManager.Instance.TakeGameScreenShot(true, null));
        Run(0.1f);
        Texture2D held = cShareManager.Instance.GetGameScreenShotTexture();
        Assert.NotNull(held);
        Assert.False(cGameManager.Instance.TakeGameScreenShot(false, null));
        HitToResult(); // the result still opens without a new capture
        Assert.Same(held, cShareManager.Instance.GetGameScreenShotTexture());
    }

    [Fact]
    public void ThePlayLogNeedsDisposeInfoAndReportsTheServersAnswer()
    {
        Start();
        List<bool> answers = new List<bool>();
        // Without dispose info nothing is sent, so no [Web] line is printed.
        cWebPacketHandler.Instance.Req_CustomLog(1, 10, 1, 1, 0, null, (ok, res) => answers.Add(ok));
        Run(0.5f);
        Assert.DoesNotContain(Printed, l => l.StartsWith("[Web]"));

        // The default map points the request at loopback port 9, where nothing listens, so the
        // callback reports failure.
        cWebPacketHandler.Instance.Req_CustomLog(1, 10, 1, 1, 0, new cObstacleDisposeInfo(), (ok, res) => answers.Add(ok && res.resultCode == 0));
        RunRealTime(() => answers.Count == 1);
        Assert.False(answers[0]); // nothing listens

        string log = StartServer();
        // The arguments map in order to userLevel, playTime, playStartLevel, playEndLevel,
        // gainCoinCount and hurdleId, as the asserted JSON shows: 3, 10, 2, 3, 20 and 7.
        cWebPacketHandler.Instance.Req_CustomLog(3, 10, 2, 3, 20, new cObstacleDisposeInfo { Index = 7 }, (ok, res) => answers.Add(ok && res.resultCode == 0));
        RunRealTime(() => answers.Count == 2);
        Assert.True(answers[1]);
        Assert.Contains("\"userLevel\":\"3\",\"playTime\":\"10\",\"playStartLevel\":\"2\",\"playEndLevel\":\"3\",\"gainCoinCount\":\"20\",\"hurdleId\":\"7\"", AwaitLog(log).Single());
    }

    [Fact]
    public void AnInterstitialIsShownOnEveryThirdResult()
    {
        Start();
        StartRun();
        // Results 1 and 2 show no ad and the third shows one; a restart between them starts the
        // next run.
        for (int i = 1; i <= 3; i++)
        {
            cUI_Result result = HitToResult();
            Assert.Equal(i == 3 ? 1 : 0, Ads.ShownCount);
            if (i < 3)
            {
                Click(result, "Click_Restart");
                RunUntil(() => GameState == eGAME_STATE.PLAY, 10f);
            }
        }
    }

    [Fact]
    public void SetBestLevelReportsOnlyANewRecordAndKeepsTodaysLevel()
    {
        Start();
        Click(Ui<cUI_Lobby>(eUIKey.LOBBY), "Click_Ranking"); // signs in
        cGameManager game = cGameManager.Instance;
        game.SetBestLevel(1); // the first call stores the day and today's level
        Assert.Equal(DateTime.Today.ToShortDateString(), PlayerPrefs.GetString("TodayBestStage"));
        // 3 is a new record and is reported; 2 is lower, so only one score report is printed and
        // both best and today's level stay 3.
        game.SetBestLevel(3);
        game.SetBestLevel(2);
        Run(0.1f);
        Assert.Single(Printed, l => l.StartsWith("[Social] report score"));
        Assert.Equal(3L, SignIn.Scores["YOUR_LEADERBOARD_ID"]);
        Assert.Equal(3, cUserInfo.UserInfoData.BestLevel);
        Assert.Equal(3, cUserInfo.UserInfoData.ToDayLevel);

        // A different stored day makes the next call start the day's level again, at 2, while
        // BestLevel stays 3.
        PlayerPrefs.SetString("TodayBestStage", "old day");
        game.SetBestLevel(2); // a new day starts again from this run's level
        Assert.Equal(2, cUserInfo.UserInfoData.ToDayLevel);
        // Only one Play_Best_Stage event was sent across all four calls.
        Assert.Single(Analytics("Play_Best_Stage"));
        Assert.Equal(3, cUserInfo.UserInfoData.BestLevel);
    }

    private cUI_Result HitToResult()
    {
        // Waits for the RESULT state, then up to 2 s more for the result UI, which opens after a
        // delay.
        RunUntil(() => GameState == eGAME_STATE.RESULT, 60f);
        RunUntil(() => Ui<cUI_Result>(eUIKey.RESULT) != null, 2f);
        return Ui<cUI_Result>(eUIKey.RESULT);
    }

    private static List<Vector3> Obstacles()
    {
        // Only active obstacles are taken, as positions, so two lists can be compared to show
        // movement.
        return UnityEngine.Object.FindObjectsOfType<cObstacleBase>().Where(o => o.gameObject.activeInHierarchy).Select(o => o.transform.position).ToList();
    }

    private static int FreePort()
    {
        // Port 0 lets the OS choose a free port, which is released again for the server to bind.
        var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    // stubs/GameServer's built dll on a free loopback port, with the game's address mapped onto it.
    private string StartServer()
    {
        int port = FreePort();
        string log = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N") + ".log");
        // The last two folder names of the test output path are reused to find the server dll
        // built under the same two names.
        string[] build = AppContext.BaseDirectory.TrimEnd('/', '\\').Split('/', '\\');
        string dll = Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/GameServer/bin", build[^2], build[^1], "GameServer.dll");
        _server = Process.Start(new ProcessStartInfo("dotnet", new[] { Path.GetFullPath(dll), port.ToString(), log }) { RedirectStandardOutput = true });
        // Reading the first stdout line makes the test wait until the server has printed its start
        // line.
        Assert.StartsWith("GameServer stand-in on", _server.StandardOutput.ReadLine());
        // From here on, requests to the game's server address go to this port.
        Settings.ServerMap = GameServer + "=http://127.0.0.1:" + port;
        return log;
    }

    private static string[] AwaitLog(string inLog)
    {
        Stopwatch watch = Stopwatch.StartNew();
        // The log is read only once it ends with a newline, so a half-written line is not taken.
        while (!File.Exists(inLog) || !File.ReadAllText(inLog).EndsWith("\n"))
        {
            Assert.True(watch.Elapsed.TotalSeconds < 10, "the server kept nothing");
            Thread.Sleep(10);
        }
        return File.ReadAllLines(inLog);
    }

    private static void RunRealTime(Func<bool> inCondition)
    {
        Stopwatch watch = Stopwatch.StartNew();
        // Sleeps between frames give the HTTP answer real time to arrive, with a 10 s limit.
        while (!inCondition())
        {
            Assert.True(watch.Elapsed.TotalSeconds < 10, "no answer in time");
            Host.Frame();
            Thread.Sleep(5);
        }
        Assert.Empty(Host.Exceptions);
    }
}
