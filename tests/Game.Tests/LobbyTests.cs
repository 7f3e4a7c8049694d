/*
 * Exercises the lobby screen: the character scroll list with its stat bars and buy slot, buying a
 * character, the timed free reward, the level selector, and the rate-us, Facebook, ranking and
 * settings buttons. The helpers find lobby children by object name and read their active state,
 * slider values and label text. StartWithSave writes a UserInfoData.json into the test's data
 * folder before booting, so a test can begin from a chosen save. Each test checks what the screen
 * shows and also what was saved to the file or sent to the analytics.
 */
using System;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class LobbyTests : GameTest
{
    /// <summary>
    /// Looked up afresh on every use, so it follows the new lobby built by a second Start.
    /// </summary>
    private cUI_Lobby Lobby { get { return Ui<cUI_Lobby>(eUIKey.LOBBY); } }

    // Centres the list on an item, as the Player's swipe does.
    private Transform Swipe(int inIndex)
    {
        // Single asserts the lobby has exactly one grid; the item is the grid's child at inIndex,
        // in list order.
        Transform item = Lobby.GetComponentsInChildren<UIGrid>().Single().transform.GetChild(inIndex);
        Lobby.GetComponentsInChildren<UICenterOnChild>().Single().CenterOn(item);
        // The lobby updates its stat panel for the newly centred item within this frame.
        Run(Host.FrameTime);
        return item;
    }

    /// <summary>
    /// Counts every child of the grid, owned characters and the buy slot alike.
    /// </summary>
    private int ItemCount { get { return Lobby.GetComponentsInChildren<UIGrid>().Single().transform.childCount; } }

    private GameObject Child(Component inRoot, string inName)
    {
        // Includes inactive objects, so a hidden button is still found and reads as not shown; the
        // first object with the name wins.
        return inRoot.GetComponentsInChildren<Transform>(true).First(t => t.name == inName).gameObject;
    }

    private bool Shown(string inName)
    {
        return Child(Lobby, inName).activeSelf;
    }

    private int DisabledBars()
    {
        // Counts the stat bars whose disabled overlay is on; the buy slot turns it on for all
        // three bars.
        return Lobby.GetComponentsInChildren<UISprite>(true).Count(s => s.name == "_disableSprite" && s.gameObject.activeSelf);
    }

    private float Bar(string inStat)
    {
        // Reads the slider under the named stat object, inactive sliders included.
        return Child(Lobby, inStat).GetComponentInChildren<UISlider>(true).value;
    }

    private string SavedUserInfo()
    {
        // The file the game writes into DataPath on each save, read raw so tests can match JSON
        // fragments.
        return File.ReadAllText(Path.Combine(DataPath, "UserInfoData.json"));
    }

    private void StartWithSave(string inUserInfoJson)
    {
        // The data folder may not exist before the first Start, so it is created first.
        Directory.CreateDirectory(DataPath);
        File.WriteAllText(Path.Combine(DataPath, "UserInfoData.json"), inUserInfoJson);
        // Start resets every singleton and boots, so the game loads this file instead of starting
        // a new user.
        Start();
    }

    [Fact]
    public void CharacterListCentringShowsStatsOrTheBuySlot()
    {
        Start();
        // A new user owns one character, so the list holds that character plus one buy slot.
        Assert.Equal(2, ItemCount);

        cUI_CharacterScrollItem owned = Swipe(0).GetComponent<cUI_CharacterScrollItem>();
        Assert.Equal(1, owned.CharacterData.id);
        Assert.Equal(0, DisabledBars());
        // The expected bar fractions for character 1, compared to three decimal places.
        Assert.Equal(10f / 15f, Bar("_accelerationStatUI"), 3);
        Assert.Equal(9f / 15f, Bar("_topSpeedStatUI"), 3);
        Assert.Equal(25f / 35f, Bar("_brakingStatUI"), 3);
        Assert.False(Shown("_buyCharacterOnBtnObject"));
        Assert.False(Shown("_buyCharacterOffBtnObject"));

        // Centring the slot switches the panel to the buy state: all three bars disabled, the
        // enabled buy button shown, and the 300 price.
        Assert.False(Swipe(1).GetComponent<cUI_CharacterScrollItem>().IsCharacter());
        Assert.Equal(3, DisabledBars());
        Assert.True(Shown("_buyCharacterOnBtnObject"));
        Assert.False(Shown("_buyCharacterOffBtnObject"));
        Assert.Equal("300", Labels(Lobby)["_buyOnPriceLabel"]);

        // Start with the buy slot centred runs with the selected character.
        Click(Lobby, "Click_Start");
        // Start with the slot centred still enters INGAME with character 1 selected.
        Assert.Equal((eMAIN_STATE.INGAME, 1), (MainState, cUserInfo.UserInfoData.SelectCharacterID));
    }

    [Fact]
    public void BuyingTakesThePriceAndTurnsTheSlotIntoACharacterAfterTheAnimation()
    {
        Start();
        // A best level of 3 would let LevelPlus move, so the blocked click below proves something.
        cUserInfo.UserInfoData.BestLevel = 3;
        cUI_CharacterScrollItem slot = Swipe(1).GetComponent<cUI_CharacterScrollItem>();

        // 400 coins minus the 300 price leaves 100, which is saved at once and reported once.
        Click(Lobby, "Click_BuyCharacter");
        Assert.Equal(100, cUserInfo.UserInfoData.Coin);
        Assert.Equal(2, cUserInfo.UserInfoData.CharacterList.Count);
        Assert.Contains("\"Coin\":100", SavedUserInfo());
        Assert.Single(Analytics("Character_Purchase"));
        Assert.False(slot.IsCharacter());
        // While the purchase animation plays, the level selector ignores clicks even though the
        // best level is 3.
        Click(Lobby, "Click_LevelPlus");
        Assert.Equal("LEVEL 1", Labels(Lobby)["_levelLabel"]);

        // After 1.1 s the slot holds the second owned id, the gacha effect has spawned, and a new
        // buy slot is appended, giving three items.
        Run(1.1f);
        int bought = cUserInfo.UserInfoData.CharacterList[1];
        Assert.Equal(bought, slot.CharacterData.id);
        Assert.Equal("100", Labels(Lobby)["_coinLabel"]);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<cEffectBase>(), e => e.Key == "Effect/Fx_gacha");
        Assert.False(Shown("_buyCharacterOnBtnObject"));
        Assert.Equal(3, ItemCount);
        Assert.False(Swipe(2).GetComponent<cUI_CharacterScrollItem>().IsCharacter());
    }

    [Fact]
    public void BuyingWithTooFewCoinsDoesNothingAndTheLastBuyLeavesNoSlot()
    {
        Start();
        // 299 is one coin short of the 300 price.
        cUserInfo.UserInfoData.Coin = 299;
        Swipe(0);
        // Swiping away and back refreshes the panel, which now shows the disabled buy button.
        Swipe(1);
        Assert.True(Shown("_buyCharacterOffBtnObject"));
        Assert.False(Shown("_buyCharacterOnBtnObject"));
        // Neither the click nor the animation time changes anything: coins, owned list, analytics
        // and item count all stay the same.
        Click(Lobby, "Click_BuyCharacter");
        Run(1.1f);
        Assert.Equal(299, cUserInfo.UserInfoData.Coin);
        Assert.Single(cUserInfo.UserInfoData.CharacterList);
        Assert.Empty(Analytics("Character_Purchase"));
        Assert.Equal(2, ItemCount);

        // A save that owns four characters gives four items plus a buy slot.
        StartWithSave("{\"SelectCharacterID\":2,\"CharacterList\":[1,2,3,4],\"Coin\":1000,\"PlayLevel\":1,\"BestLevel\":1}");
        Assert.Equal(5, ItemCount);
        cUI_CharacterScrollItem slot = Swipe(4).GetComponent<cUI_CharacterScrollItem>();
        Click(Lobby, "Click_BuyCharacter");
        Run(1.1f);
        // Buying here fills the slot with id 5 and appends no new slot, so the count stays at 5.
        Assert.Equal(5, slot.CharacterData.id);
        Assert.Equal(5, ItemCount);
    }

    [Fact]
    public void TimedRewardClaimAddsCoinsSavesAndRestartsTheCountdown()
    {
        Start();
        // A fresh user starts with the reward ready to claim.
        Assert.Equal("TOUCH !", Labels(Lobby)["_rewardTimeLabel"]);
        Assert.True(Shown("_timeRewardOnObject"));

        // A claim adds 100 coins, taking 400 to 500, saves them, and stamps RewardTimeBinary with
        // the current time.
        Click(Lobby, "Click_TimeReward");
        Assert.Equal("500", Labels(Lobby)["_coinLabel"]);
        Assert.Contains("\"Coin\":500", SavedUserInfo());
        // The stamp is compared to now within a five-second margin.
        Assert.Equal(DateTime.Now.Ticks, DateTime.FromBinary((long)cUserInfo.UserInfoData.RewardTimeBinary).Ticks, TimeSpan.TicksPerSecond * 5);
        // The countdown restarts at just under ten minutes, and the ready object is swapped for
        // the waiting one.
        Assert.Equal("09:59", Labels(Lobby)["_rewardTimeLabel"]);
        Assert.True(Shown("_timeRewardOffObject"));
        Assert.False(Shown("_timeRewardOnObject"));
        Assert.Equal(new[] { "Game_Play|Get|FreeReward|US|100|1" }, Analytics("FreeReward"));
        // The +100 coin effect is parented to the UI root and removes itself within 1.1 s.
        cUI_CoinEffect coins = UnityEngine.Object.FindObjectOfType<cUI_CoinEffect>();
        Assert.Equal("+100", Labels(coins)["_countLabel"]);
        Assert.Equal(cUIManager.Instance.UIRoot.transform, coins.transform.parent);
        Run(1.1f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<cUI_CoinEffect>());
    }

    [Fact]
    public void RewardClaimBeforeTheCooldownEndsDoesNothing()
    {
        // A claim 595 s ago leaves about 5 s of the cooldown, so the label reads 00:0 followed by
        // the seconds left.
        double claimed = DateTime.Now.AddSeconds(-595).ToBinary();
        StartWithSave("{\"CharacterList\":[1],\"Coin\":400,\"RewardTimeBinary\":" + claimed.ToString("R", System.Globalization.CultureInfo.InvariantCulture) + "}");
        Assert.StartsWith("00:0", Labels(Lobby)["_rewardTimeLabel"]);
        // A claim during the cooldown changes nothing and spawns no coin effect.
        Click(Lobby, "Click_TimeReward");
        Assert.Equal(400, cUserInfo.UserInfoData.Coin);
        Assert.Empty(Analytics("FreeReward"));
        Assert.Null(UnityEngine.Object.FindObjectOfType<cUI_CoinEffect>());

        // 6 s more passes the end of the cooldown, so the label switches back and a claim adds
        // 100.
        Run(6f);
        Assert.Equal("TOUCH !", Labels(Lobby)["_rewardTimeLabel"]);
        Click(Lobby, "Click_TimeReward");
        Assert.Equal(500, cUserInfo.UserInfoData.Coin);
    }

    [Fact]
    public void LevelPlusAndMinusWrapWithinOneToBestLevel()
    {
        Start();
        // With a best level of 3, plus steps 1 to 2 to 3 and back to 1, and minus from 1 wraps to
        // 3.
        cUserInfo.UserInfoData.BestLevel = 3;
        Click(Lobby, "Click_LevelPlus");
        Assert.Equal("LEVEL 2", Labels(Lobby)["_levelLabel"]);
        Click(Lobby, "Click_LevelPlus");
        Click(Lobby, "Click_LevelPlus");
        Assert.Equal("LEVEL 1", Labels(Lobby)["_levelLabel"]);
        Click(Lobby, "Click_LevelMinus");
        Assert.Equal("LEVEL 3", Labels(Lobby)["_levelLabel"]);
    }

    [Fact]
    public void RateUsYesOpensTheStoreAndThanksAndNoShowsTheOtherPopup()
    {
        Start();
        // Each opening of the rate popup sends Rate Us; only Yes sends Rate Us_2 and opens a store
        // URL.
        Click(Lobby, "Click_RateUs");
        Assert.Single(Analytics("Rate Us"));
        Click(Ui<cUI_CommonSelectPopup>(eUIKey.COMMON_SELECT_POPUP), "Click_Yes");
        Assert.Contains(Host.OpenedUrls, u => u.StartsWith("https://play.google.com/store/apps/"));
        Assert.Single(Analytics("Rate Us_2"));
        Assert.Equal("Thank you for your valuable feedback.", Labels(Ui<cUI_CommonPopup>(eUIKey.COMMON_POPUP))["_contentLabel"]);
        // The thanks popup closes itself within 3.1 s.
        Run(3.1f);
        Assert.Null(Ui<cUI_CommonPopup>(eUIKey.COMMON_POPUP));

        Click(Lobby, "Click_RateUs");
        // No shows a different message, adds a second Rate Us, and sends no Rate Us_2 and opens no
        // URL.
        Click(Ui<cUI_CommonSelectPopup>(eUIKey.COMMON_SELECT_POPUP), "Click_No");
        Assert.Equal("We will keep improving our game. ", Labels(Ui<cUI_CommonPopup>(eUIKey.COMMON_POPUP))["_contentLabel"]);
        Assert.Equal(2, Analytics("Rate Us").Count);
        Assert.Single(Analytics("Rate Us_2"));
        Assert.Single(Host.OpenedUrls);
    }

    [Fact]
    public void FacebookOpensThePageAndSendsItsEvents()
    {
        Start();
        // One click opens exactly one URL and sends two analytics events.
        Click(Lobby, "Click_Facebook");
        Assert.Equal(new[] { "https://www.facebook.com/examplestudio/" }, Host.OpenedUrls);
        Assert.Single(Analytics("Facebook"));
        Assert.Single(Analytics("Viral_Best_Stage"));
    }

    [Fact]
    public void RankingSignsInFirstThenShowsTheLeaderboard()
    {
        Start();
        // The first click signs in, and the leaderboard is shown once the sign-in completes within
        // 0.1 s.
        Click(Lobby, "Click_Ranking");
        Run(0.1f);
        Assert.True(Social.localUser.authenticated);
        Assert.Single(Printed, "[Social] show leaderboard");
        // Already signed in, a second click shows the board again, and each showing sends Ranking.
        Click(Lobby, "Click_Ranking");
        Assert.Equal(2, Printed.Count(l => l == "[Social] show leaderboard"));
        Assert.Equal(2, Analytics("Ranking").Count);
    }

    [Fact]
    public void RankingWithSignInRefusedShowsNothing()
    {
        Start();
        // SignIn.Refuse makes the sign-in fail, so neither the leaderboard nor a Ranking event
        // follows.
        SignIn.Refuse = true;
        Click(Lobby, "Click_Ranking");
        Run(0.1f);
        Assert.Contains("[Social] sign-in refused", Printed);
        Assert.DoesNotContain("[Social] show leaderboard", Printed);
        Assert.Empty(Analytics("Ranking"));
    }

    [Fact]
    public void SettingsSwitchSoundAndVibrationSaveAndClose()
    {
        Start();
        Click(Lobby, "Click_Setting");
        cUI_Setting setting = Ui<cUI_Setting>(eUIKey.SETTING);
        Assert.Equal("ON", Labels(setting)["_soundLabel"]);

        // Each switch toggles and saves at once: sound off sets the global volume to 0, and both
        // values are written as 0 to the file.
        Click(setting, "Click_Sound");
        Click(setting, "Click_Vibration");
        Assert.Equal(0f, AudioController.GetGlobalVolume());
        Assert.Contains("\"SoundValue\":0", SavedUserInfo());
        Assert.Contains("\"IsVibrationValue\":0", SavedUserInfo());
        Assert.Equal("OFF", Labels(setting)["_vibrationLabel"]);

        // Toggling both again restores them to 1.
        Click(setting, "Click_Sound");
        Click(setting, "Click_Vibration");
        Assert.Equal(1f, AudioController.GetGlobalVolume());
        Assert.Contains("\"SoundValue\":1", SavedUserInfo());
        Assert.Equal(1, cUserInfo.UserInfoData.IsVibrationValue);
        Click(setting, "Click_Close");
        Assert.Null(Ui<cUI_Setting>(eUIKey.SETTING));

        Click(Lobby, "Click_Setting");
        // Escape also closes settings, the same as Click_Close.
        Host.KeyDown(KeyCode.Escape);
        Run(Host.FrameTime);
        Assert.Null(Ui<cUI_Setting>(eUIKey.SETTING));
    }
}
