/*
 * Checks the main menu. MenuScene builds the Menu scene, reloads it from itself and reads the
 * saved sd.json. MenuTests registers the builder for each test and removes it afterwards, also
 * setting the app version back because one test changes it. The tests cover the news popup, when
 * the menu buttons start taking taps, scene loads to the modes, the version gate on Challenge, the
 * settings panel and language, and when the rate box asks, including its Never choice surviving a
 * restart.
 */
using System;
using System.IO;
using PlayFab;
using PlayFab.ClientModels;
using SVGImporter;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

static class MenuScene
{
    // The Menu scene: the main menu, its panels, the rate box and the top bar with the profile.
    public static void Build()
    {
        MainMenu m = Scene.Make<MainMenu>();
        foreach (RectTransform r in new[] { m.trackselect_rect, m.arcade_rect, m.challenge_rect, m.shop_rect, m.gift_rect, m.leaderboards_rect, m.achievements_rect, m.rate_rect, m.settings_rect, m.facebook_rect })
            r.gameObject.AddComponent<SVGImage>().raycastTarget = false;
        Scene.Make<WarningPanel>();
        SettingsPanel s = Scene.Make<SettingsPanel>(x => x.popup = Scene.Make<LangPopup>().gameObject);
        Scene.Make<RateBox>();
        Scene.Make<TopBarMenu>(x => x.settings_panel = s);
        Scene.Make<TopBar>();
        Scene.Make<SquadPanel>();
        GameObject b = Scene.Make<ProfilePanel>().facebook_connect_button.gameObject;
        b.AddComponent<Shadow>();
        b.AddComponent<SVGImage>();
        b.AddComponent<EventTrigger>();
        // The Spanish test reads the button's "Conectar" from this child label.
        new GameObject("label", typeof(RectTransform), typeof(TextMeshProUGUI)).transform.SetParent(b.transform);
    }

    public static void Reload()
    {
        Controller.c.LoadScene("Menu", "Menu");
        Host.Frame();
    }

    public static string Save() => File.ReadAllText(Path.Combine(Application.persistentDataPath, "sd.json"));
}

public class MenuTests : IDisposable
{
    public MenuTests() => Host.scenes["Menu"] = MenuScene.Build;
    public void Dispose()
    {
        Host.scenes.Remove("Menu");
        Application.version = "1.0.0";
    }

    static string Active => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Each call runs 0.6 s more of simulated time before reading whether the box is open.
    /// </summary>
    static bool RateBoxAsks()
    {
        Host.Run(0.6f);
        return RateBox.rb.is_open;
    }

    [Fact]
    public void MenuOpensTheNewsTakesTapsAfterTheSlideInAndLoadsTheModes()
    {
        Scene.Start();
        Host.Frame();
        MainMenu m = MainMenu.mm;
        Assert.True(m.np.is_open);
        Assert.Equal("Portals are open!", m.np.body.text);
        // Opened on the first frame and marked seen, so the reload from Shop below leaves it
        // closed.
        Assert.True(PlayFabController.playfab_control.news_seen);
        Host.Run(1.2f);
        Assert.False(m.settings_rect.GetComponent<SVGImage>().raycastTarget);
        Host.Run(0.2f);
        Assert.True(m.shop_rect.GetComponent<SVGImage>().raycastTarget && m.settings_rect.GetComponent<SVGImage>().raycastTarget);

        m.RateGame();
        m.OpenFacebook();
        m.LoginWithFacebook();
        // Opened in call order: the store page for RateGame, then the Facebook page.
        Assert.Contains("play.google.com", Host.openedUrls[0]);
        Assert.Contains("facebook.com", Host.openedUrls[1]);
        Assert.Contains(Host.log, l => l.Contains("login cancelled"));
        Assert.Equal("", m.facebook_name.text);

        m.LoadShop();
        Assert.Equal(("Shop", "Menu"), (Active, Controller.c.previous_scene));
        Controller.c.LoadScene("Menu", "Shop");
        Host.Frame();
        Assert.False(MainMenu.mm.np.is_open);
        MainMenu.mm.LoadLevelSelect();
        Assert.Equal(("LevelSelect", "Menu"), (Active, Controller.c.previous_scene));
        Assert.DoesNotContain(Host.log, l => l.Contains("Exception"));
    }

    [Fact]
    public void NewsPostedAfterTheLoginOpensWhenTheMenuFetchesIt()
    {
        // No news exists at login; the item added below is fetched only when the menu reloads.
        Scene.Start(() => PlayFabTitle.News.Clear());
        Host.Frame();
        Assert.False(MainMenu.mm.np.is_open);
        PlayFabTitle.News.Add(new TitleNewsItem { Body = "New levels", Timestamp = DateTime.Now });
        MenuScene.Reload();
        Assert.True(MainMenu.mm.np.is_open);
        Assert.Equal("New levels", MainMenu.mm.np.body.text);
        Assert.DoesNotContain(Host.log, l => l.Contains("Exception"));
    }

    [Fact]
    public void ChallengeLoadsWhenTheAppIsAtLeastTheServerVersionElseTheWarningOpens()
    {
        Scene.Start();
        Host.Frame();
        MainMenu.mm.LoadChallenge();
        Assert.Equal(("ChallengeSelect", "Menu"), (Active, Controller.c.previous_scene));

        // 1.0.10 is older than 1.1.0: the first parts match and 0 is below 1, so the 10 does not
        // count, and the warning opens instead of Challenge.
        Scene.Start(() => { Application.version = "1.0.10"; PlayFabTitle.TitleData["VersionNumber"] = "1.1.0"; });
        Host.Frame();
        MainMenu.mm.LoadChallenge();
        Assert.Equal("Menu", Active);
        Assert.True(UnityEngine.Object.FindObjectOfType<WarningPanel>().is_open);
    }

    [Fact]
    public void SettingsShowTheIdAndVersionSaveOnCloseAndSwitchTheLanguage()
    {
        Scene.Start();
        Host.Frame();
        SettingsPanel s = SettingsPanel.sp;
        Assert.StartsWith("ID: " + PlayFabTitle.FindPlayer(SystemInfo.deviceUniqueIdentifier).PlayFabId + " ", s.info_text.text);
        Assert.EndsWith(" V" + Application.version, s.info_text.text);
        s.Open();
        s.OpenLanguages();
        Assert.True(s.is_open && s.popup.GetComponent<LangPopup>().is_open);
        Storage.st.pd.sound_on = false;
        s.Close();
        Host.Run(0.3f);
        Assert.False(s.gameObject.activeSelf);
        // Closing the panel saves, so the sound setting changed while it was open is in sd.json.
        Assert.Contains("\"sound_on\": false", MenuScene.Save());
        s.Open();
        Host.Run(0.3f);
        Assert.Equal(0f, s.restore.anchoredPosition.x);

        // Switching to Spanish and reopening the profile relabels the Facebook button.
        s.ChangeLanguage("Spanish");
        Host.Frame();
        ProfilePanel.pp.Open();
        Host.Run(0.5f);
        Assert.Equal("Conectar", ProfilePanel.pp.facebook_connect_button.GetComponentInChildren<TextMeshProUGUI>().text);
    }

    [Fact]
    public void RateBoxOpensAfterTwelveMinutesLaterLastsTheRunAndYesOpensTheStore()
    {
        Scene.Start();
        Assert.False(RateBoxAsks());
        // 720 s is the twelve minutes of play, run in 1 s steps; the box asks only on the next
        // menu load.
        Host.Run(720f, 1f);
        MenuScene.Reload();
        Assert.True(RateBoxAsks());
        RateBox.rb.OnLaterClicked();
        Host.Run(0.4f);
        // Later closes the box but keeps it ready; for the rest of this run even a review trigger
        // does not reopen it.
        Assert.True(RateBox.rb.ready && !RateBox.rb.is_open);
        Controller.c.triggerReview = true;
        MenuScene.Reload();
        Assert.False(RateBoxAsks());

        // A new start begins a fresh run, where the review trigger opens the box again.
        Scene.Start();
        Controller.c.triggerReview = true;
        Assert.True(RateBoxAsks());
        RateBox.rb.OnYesClicked();
        Assert.Contains("play.google.com", Assert.Single(Host.openedUrls));
        Assert.Contains("\"askForReviews\": false", MenuScene.Save());

        // The title data switch turns the box off even with a review trigger.
        Scene.Start(() => PlayFabTitle.TitleData["ShowRateBox"] = "false");
        Controller.c.triggerReview = true;
        Assert.False(RateBoxAsks());
    }

    [Fact]
    public void RateBoxNeverIsKeptAfterARestart()
    {
        // A temporary folder serves as the data path for both starts, so the second start reads
        // what the first saved.
        string dir = Directory.CreateTempSubdirectory().FullName;
        Scene.Start(() => Application.persistentDataPath = dir);
        Controller.c.triggerReview = true;
        Assert.True(RateBoxAsks());
        RateBox.rb.OnNeverClicked();

        Scene.Start(() => Application.persistentDataPath = dir);
        Controller.c.triggerReview = true;
        Assert.False(RateBoxAsks());
        Directory.Delete(dir, true);
    }
}
