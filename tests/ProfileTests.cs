/*
 * Checks the profile panel and its Facebook connect flow in the Menu scene that MenuScene.Build
 * makes. The constructor registers that builder and Dispose removes it. Because xUnit creates a
 * new instance for each test, every test starts with the entry present. ButtonText reads the
 * connect button's label, which the tests use to follow each connect attempt.
 */
using System;
using System.IO;
using Facebook.Unity;
using GameAnalyticsSDK;
using PlayFab;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using SVGImporter;
using Xunit;

public class ProfileTests : IDisposable
{
    public ProfileTests() => Host.scenes["Menu"] = MenuScene.Build;
    public void Dispose() => Host.scenes.Remove("Menu");

    static string ButtonText => ProfilePanel.pp.facebook_connect_button.GetComponentInChildren<TextMeshProUGUI>().text;

    [Fact]
    public void ProfileOpensWithNameStatsAndRocketClosesAndACancelledConnectSaysTryAgainWithTheRewardUsed()
    {
        // One friend is added before start, and the squad panel later shows it as "1".
        Scene.Start(() => PlayFabTitle.FindPlayer(SystemInfo.deviceUniqueIdentifier).Friends.Add(new FriendInfo()));
        Storage.st.ClassicLevels[0].best_time = 1f;
        Storage.st.ClassicLevels[0].attempts = 4;
        Storage.st.ArcadeLevels[0].attempts = 2;
        Host.Frame();
        ProfilePanel p = ProfilePanel.pp;
        // Opening the profile closes settings. The top bar stays waiting until, 0.7 s later, the
        // panel is open.
        SettingsPanel.sp.Open();
        p.Toggle();
        Assert.False(SettingsPanel.sp.is_open);
        Assert.True(TopBarMenu.tbm.Waiting());
        Host.Run(0.7f);
        Assert.True(p.is_open);
        Assert.Equal("Pilot", p.display_name.text);
        // With best time 1 on the first classic level the stats show 3 stars and 1 level, and
        // attempts add up to 4 + 2 = 6 across both lists.
        Assert.Equal(("3", "1", "6"), (p.stats_panel.stars_text.text, p.stats_panel.levels_text.text, p.stats_panel.attempts_text.text));
        Assert.Equal("sk001", p.equipped_rocket.vectorGraphics.name);
        Assert.Equal("1", UnityEngine.Object.FindObjectOfType<SquadPanel>().squad_count.text);
        Assert.Equal("Connect", ButtonText);
        p.Toggle();
        Host.Run(0.5f);
        Assert.False(p.is_open || p.backing.enabled);

        // A connect with no Facebook user set up ends as cancelled, so the button says "Try Again"
        // and stays clickable. The FBConnect reward is still collected and credits reach 400, and
        // a second attempt pays nothing more.
        p.ConnectFacebookAccount();
        Assert.Equal("Try Again", ButtonText);
        Assert.True(p.facebook_connect_button.GetComponent<EventTrigger>().enabled);
        Assert.Contains("Challenge:Connect:Accept", GameAnalytics.designEvents);
        Assert.True(PlayFabController.playfab_control.p_rewards_list.Find(r => r.name == "FBConnect").collected);
        Assert.Equal(400, Storage.st.pd.GetTotalCurrency());
        p.ConnectFacebookAccount();
        Assert.Equal(400, PlayFabTitle.FindPlayer(SystemInfo.deviceUniqueIdentifier).Balance("CR"));
    }

    [Fact]
    public void OwnSignInRefusedByTheServerSaysTryAgainAndALinkedOneEndsConnected()
    {
        Scene.Start();
        Host.Frame();
        FB.TestUser("fb-7", "Ann", "token-7");
        ProfilePanel.pp.ConnectFacebookAccount();
        Assert.Equal("Try Again", ButtonText);

        // Mapping the token to the Facebook id lets the server accept the same sign-in it refused
        // above.
        PlayFabTitle.FacebookUsers["token-7"] = "fb-7";
        PlayFabTitle.FindPlayer(SystemInfo.deviceUniqueIdentifier).Friends.Add(new FriendInfo());
        ProfilePanel.pp.ConnectFacebookAccount();
        Assert.Equal("Connected", ButtonText);
        Assert.Equal("1", UnityEngine.Object.FindObjectOfType<SquadPanel>().squad_count.text);
        // Once connected, the button stops taking clicks and the facebook_reward object is hidden.
        Assert.False(ProfilePanel.pp.facebook_connect_button.GetComponent<SVGImage>().raycastTarget);
        Assert.False(ProfilePanel.pp.facebook_reward.activeSelf);
        Assert.Equal("fb-7", PlayFabTitle.FindPlayer(SystemInfo.deviceUniqueIdentifier).FacebookId);
        Assert.True(Controller.c.triggerReview);
        MainMenu.mm.LoginWithFacebook();
        Assert.Equal("Ann", MainMenu.mm.facebook_name.text);
    }

    [Fact]
    public void TheConnectRewardIsPaidOnceAcrossARestart()
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        Scene.Start(() => Application.persistentDataPath = dir);
        Host.Frame();
        TitlePlayer me = PlayFabTitle.FindPlayer(SystemInfo.deviceUniqueIdentifier);
        ProfilePanel.pp.ConnectFacebookAccount();

        // The same save folder and the same player object carry into the second start. Its 400
        // credits are therefore seen, and the repeated connect is logged as "rw001 not granted".
        Scene.Start(() => { Application.persistentDataPath = dir; PlayFabTitle.Players[me.CustomId] = me; });
        Host.Frame();
        ProfilePanel.pp.ConnectFacebookAccount();
        Assert.Equal((400, 400), (me.Balance("CR"), Storage.st.pd.GetTotalCurrency()));
        Assert.Contains(Host.log, l => l.Contains("rw001 not granted"));
        Directory.Delete(dir, true);
    }
}
