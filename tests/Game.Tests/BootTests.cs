/*
 * Checks a cold boot from the logo to the lobby, that the first-launch analytics events are sent
 * only once per data folder, and that the effect manager's load callback runs only after its
 * effects are loaded.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void FirstStartBootsToTheLobbyAndSendsTheFirstEventsOnce()
    {
        // Start(false) returns after a single frame, while the game is still on the logo, instead
        // of waiting for the lobby.
        Start(false);
        Assert.Equal(eMAIN_STATE.LOGO, MainState);
        Assert.NotNull(Ui<cUI_Logo>(eUIKey.LOGO));

        RunUntil(() => MainState == eMAIN_STATE.LOBBY, 5f);
        Run(0.1f);
        cUI_Lobby lobby = Ui<cUI_Lobby>(eUIKey.LOBBY);
        Assert.Equal("400", Labels(lobby)["_coinLabel"]);
        Assert.Equal("LEVEL 1", Labels(lobby)["_levelLabel"]);
        Assert.Null(Ui<cUI_Logo>(eUIKey.LOGO));
        Assert.True(AudioController.IsPlaying("BGM_Game_1"));
        Assert.Equal("Lobby", UnityEngine.Resources.Load<UnityEngine.Audio.AudioMixer>("Sound/AudioMixer").CurrentSnapshot.name);
        Assert.Single(Analytics("1st_App Start"));
        Assert.Single(Analytics("1st_InLobby"));
        Assert.Contains("1st_InLobby|0", Facebook.Unity.FB.Events);

        // The second Start keeps the same DataPath, so it is not a first launch and the 1st_
        // events are not sent again.
        Start();
        Assert.Equal(eMAIN_STATE.LOBBY, MainState);
        Assert.Empty(Analytics("1st_App Start"));
        Assert.Empty(Analytics("1st_InLobby"));

        // The effect load reports back only once all nine effects are in.
        cResourceManager.Destroy();
        int loaded = 0;
        // The callback reads the size of cResourceManager's private resource dictionary, so a
        // count of 9 shows every effect was in before it ran.
        cEffectManager.Instance.Load(() => loaded = ((IDictionary)typeof(cResourceManager).GetField("_resourceDic", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Count);
        Run(0.1f);
        Assert.Equal(9, loaded);
    }
}
