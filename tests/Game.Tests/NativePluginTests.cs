/*
 * Tests NativePluginProxy and the native services behind it on their own, without booting the
 * game. Proxy resets Host and initialises the proxy singleton, so each test starts with a live
 * Java facade. Answers from the Java side arrive as OnEvent messages to the object named
 * Constants.UNITY_OBJECT, in the form method, key, body length and JSON body separated by colons,
 * and an answer may be split over several messages. Each answer reaches the handler stored under
 * its key in the service's handlerMap. The tests cover initialisation, the simple queries,
 * sharing, permissions, split and malformed answers, and the editor service's defaults.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BelneLor;
using com.belnelor.library;
using StandIn;
using UnityEngine;
using Xunit;
using Permission = BelneLor.Constants.Android.Permission;

/// <summary>
/// The plugin through its proxy, without the game. NativeService_Android keeps its Java facade in a
/// static field that survives Host.Reset, so each test initialises the fresh proxy first.
/// </summary>
public class NativePluginTests : GameTest
{
    private static NativePluginProxy Proxy()
    {
        // Host.Reset clears the engine, so Initialize must run on the new proxy before it is used.
        Host.Reset();
        NativePluginProxy proxy = NativePluginProxy.Instance;
        proxy.Initialize();
        return proxy;
    }

    private static void Answer(string inPiece)
    {
        // Delivers one piece of an answer the way the Java side does, through SendMessage to the
        // proxy's object.
        GameObject.Find(Constants.UNITY_OBJECT).SendMessage("OnEvent", inPiece);
    }

    // The key the one waiting handler was registered under, as the Java side receives it.
    private static string Key(NativePluginProxy inProxy)
    {
        // NativeService is a non-public property and handlerMap a private field of
        // AbstractNativeService; Single asserts that exactly one handler is waiting.
        object service = typeof(NativePluginProxy).GetProperty("NativeService", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(inProxy);
        return ((IDictionary)typeof(AbstractNativeService).GetField("handlerMap", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(service)).Keys.Cast<string>().Single();
    }

    [Fact]
    public void InitializeMakesTheJavaFacadeOnce()
    {
        // Creating and disposing a service first clears the facade held in the static field, so
        // the proxy below starts uninitialised.
        new NativeService_Android().Dispose();
        Host.Reset();
        Printed.Clear();
        NativePluginProxy proxy = NativePluginProxy.Instance;
        Assert.Equal(Constants.UNITY_OBJECT, proxy.gameObject.name);
        Assert.False(proxy.IsInitialized());

        // Two Initialize calls build the facade only once, seen as a single print.
        proxy.Initialize();
        proxy.Initialize();
        Assert.True(proxy.IsInitialized());
        Assert.Equal(new[] { "[Java] MainFacade initialize" }, Printed);
    }

    [Fact]
    public void GetCountryCodeGivesTheDeviceRegion()
    {
        // Settings.Region is process-wide, so the finally block restores it even when the assert
        // fails.
        string region = Settings.Region;
        try
        {
            Settings.Region = "KR";
            Assert.Equal("KR", Proxy().GetCountryCode());
        }
        finally
        {
            Settings.Region = region;
        }
    }

    [Fact]
    public void NetworkSignalAndStateComeFromTheJavaSide()
    {
        NativePluginProxy proxy = Proxy();
        Assert.Equal(1.0, proxy.NetworkSignalStrength());
        Assert.Equal((int)Constants.NetworkState.WIFI, proxy.CheckNetworkState());
    }

    [Fact]
    public void AppReviewOpensTheStorePage()
    {
        // The package id is turned into a market details link.
        Proxy().AppReview("com.example.runandbrake");
        Assert.Equal(new[] { "market://details?id=com.example.runandbrake" }, Host.OpenedUrls);
    }

    [Fact]
    public void ShareInfoHandsTitleMessageAndImageToTheJavaSide()
    {
        NativePluginProxy proxy = Proxy();
        Directory.CreateDirectory(DataPath);
        string image = Path.Combine(DataPath, "shot.png");
        // A one-byte file is enough, because ShareInfo returns false only when the image path does
        // not exist.
        File.WriteAllBytes(image, new byte[] { 1 });

        Assert.True(proxy.ShareInfo("Run", "Level 3!", image));
        Assert.Contains("[Share] title=Run message=Level 3! image=" + image, Printed);
        Assert.False(proxy.ShareInfo("Run", "Level 3!", Path.Combine(DataPath, "none.png")));
    }

    [Fact]
    public void LocalPushIsLeftToTheBaseAndDoesNothing()
    {
        NativePluginProxy proxy = Proxy();
        Printed.Clear();
        // LocalPush prints nothing here, even after a frame has run.
        proxy.LocalPush("title", "message", 1);
        Run(Host.FrameTime);
        Assert.Empty(Printed);
    }

    [Fact]
    public void HasPermissionsReturnsThoseNotGranted()
    {
        NativePluginProxy proxy = Proxy();
        List<Permission> asked = new List<Permission> { Permission.CAMERA, Permission.RECORD_AUDIO };
        // With nothing granted, every asked permission is returned as missing; once CAMERA is
        // granted, only RECORD_AUDIO remains.
        Assert.Equal(asked, proxy.HasPermissions(asked));

        MainFacade.Granted.Add("android.permission.CAMERA");
        Assert.Equal(new[] { Permission.RECORD_AUDIO }, proxy.HasPermissions(asked));
    }

    [Fact]
    public void GrantRuntimePermissionsAnswersLaterWithSuccess()
    {
        NativePluginProxy proxy = Proxy();
        List<int> codes = new List<int>();
        proxy.GrantRuntimePermissions(new List<Permission> { Permission.CAMERA, Permission.RECORD_AUDIO },
            new BelneLor.EventHandler(r => codes.Add(r.responseCode)));
        // The handler runs on a later frame, not during the request.
        Assert.Empty(codes);

        Run(Host.FrameTime);
        // Response code 0 is the success answer, and both permissions are recorded as granted in
        // the order asked.
        Assert.Equal(new[] { 0 }, codes);
        Assert.Equal(new[] { "android.permission.CAMERA", "android.permission.RECORD_AUDIO" }, MainFacade.Granted);

        // Two requests before the first answer: each handler gets its own answer.
        List<string> answered = new List<string>();
        // Two requests get separate keys, so each handler gets its own answer, in request order,
        // within one frame.
        proxy.GrantRuntimePermissions(new List<Permission> { Permission.CAMERA }, new BelneLor.EventHandler(r => answered.Add("first")));
        proxy.GrantRuntimePermissions(new List<Permission> { Permission.CAMERA }, new BelneLor.EventHandler(r => answered.Add("second")));
        Run(Host.FrameTime);
        Assert.Equal(new[] { "first", "second" }, answered);
    }

    [Fact]
    public void AnAnswerSplitOverSeveralMessagesIsJoinedAndReadOnce()
    {
        NativePluginProxy proxy = Proxy();
        List<int> codes = new List<int>();
        proxy.GrantRuntimePermissions(new List<Permission> { Permission.CAMERA }, new BelneLor.EventHandler(r => codes.Add(r.responseCode)));

        // 18 is the character count of the JSON body {"responseCode":7}, so the handler waits
        // until that many characters have arrived across the three messages.
        Answer("onGrantPermissions:" + Key(proxy) + ":18:{\"re");
        Answer("sponseCo");
        Assert.Empty(codes);
        // This piece completes the 18 characters, so the body is parsed and the handler runs with
        // 7.
        Answer("de\":7}");
        Assert.Equal(new[] { 7 }, codes);

        // The Java side's own answer comes next frame; the handler has fired and is gone.
        Run(Host.FrameTime);
        Assert.Equal(new[] { 7 }, codes);
    }

    [Fact]
    public void AMalformedFirstPieceIsDroppedAndTheNextAnswerStillWorks()
    {
        NativePluginProxy proxy = Proxy();
        List<int> codes = new List<int>();
        proxy.GrantRuntimePermissions(new List<Permission> { Permission.CAMERA }, new BelneLor.EventHandler(r => codes.Add(r.responseCode)));

        string key = Key(proxy);
        // A piece with no colon-separated head, one with no length, and one with a non-numeric
        // length are each dropped before reaching the handler.
        Answer("garbage");
        Answer("onGrantPermissions:" + key);
        Answer("onGrantPermissions:" + key + ":x:{}");
        Assert.Empty(codes);

        // An unknown method name or a body that is not JSON throws, and the next answer is still read.
        Answer("onUnknown:" + key + ":2:{}");
        Answer("onGrantPermissions:" + key + ":3:{x}");
        Assert.Equal(2, Host.Exceptions.Count);
        Host.Exceptions.Clear();
        Assert.Empty(codes);

        // The handler is still registered, so the facade's own answer on the next frame reaches it
        // with 0.
        Run(Host.FrameTime);
        Assert.Equal(new[] { 0 }, codes);
    }

    [Fact]
    public void TheEditorServiceGivesTheBaseDefaults()
    {
        // The editor service is used directly, not through the proxy.
        NativeService_Editor editor = new NativeService_Editor();
        INativeService service = editor;
        List<Permission> asked = new List<Permission> { Permission.CAMERA };
        bool called = false;

        Assert.False(service.IsInitialized());
        service.Initialize();
        Assert.True(service.IsInitialized());
        // It gives fixed answers: full signal, an empty country code and no network; review, push
        // and permission requests open nothing, grant nothing and never call the handler.
        Assert.Equal(1.0, service.NetworkSignalStrength());
        Assert.Equal(string.Empty, service.GetCountryCode());
        Assert.Equal((int)Constants.NetworkState.NONE, service.CheckNetworkState());
        Assert.Empty(service.HasPermissions(asked));
        Assert.False(service.ShareInfo("t", "m", "p"));
        service.AppReview("id");
        service.LocalPush(new LocalPushRequest());
        service.GrantRuntimePermissions(asked, new BelneLor.EventHandler(r => called = true));
        Assert.False(called);
        Assert.Empty(Host.OpenedUrls);
        Assert.Empty(MainFacade.Granted);
        // Dispose returns the service to uninitialised.
        editor.Dispose();
        Assert.False(service.IsInitialized());
    }
}
