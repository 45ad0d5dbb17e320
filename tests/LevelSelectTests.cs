/*
 * Checks the level select screen. Build makes a tile prefab, the level overlay on its canvas, and
 * one sector button each for easy, medium, hard and bonus. Open registers Build, loads it from the
 * active scene and runs 1.9 s, checking that no tile exists yet at 0.4 s. Tests count active tiles
 * and read the sector's star count, the slide panel's x and the buttons' scale or alpha. They then
 * open a tile's overlay and read its five figures.
 */
using System.Collections.Generic;
using System.Linq;
using SVGImporter;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelSelectTests : System.IDisposable
{
    public void Dispose() => Host.scenes.Clear();

    // The LevelSelect scene: tile prefab, four sector buttons, the canvas and its level overlay.
    static void Build()
    {
        LevelUI tile = Scene.Prefab<LevelUI>();
        tile.svg_image = tile.gameObject.AddComponent<SVGImage>();
        tile.gameObject.AddComponent<EventTrigger>();
        // Starts hidden, so the check that the played level shows a third star proves the tile set
        // it.
        tile.star_3.localScale = Vector3.zero;
        new GameObject("number", typeof(TextMeshProUGUI)).transform.SetParent(tile.transform);
        LevelOverlay overlay = Scene.Make<LevelOverlay>(o => o.gameObject.AddComponent<Image>());
        Scene.Make<LSCanvas>(c => c.levelOverlay = overlay.gameObject);
        Scene.Make<LevelSelect>(ls =>
        {
            ls.level_prefab = tile.gameObject;
            // Slide positions are 0, -1000, -2000 and -3000; the slide panel later stands at the
            // selected sector's value.
            ls.difficulty_buttons = new[] { Difficulty.EASY, Difficulty.MEDIUM, Difficulty.HARD, Difficulty.BONUS }
                .Select((d, i) => Scene.Make<DifficultyButton>(b => { b.difficulty = d; b.slide_pos_x = -1000 * i; })).ToList();
        });
    }

    static LevelSelect Open()
    {
        Host.scenes["LevelSelect"] = Build;
        Controller.c.LoadScene("LevelSelect", SceneManager.GetActiveScene().name);
        Host.Run(0.4f);
        Assert.Empty(LevelSelect.ls.levelUIS);
        Host.Run(1.5f);
        return LevelSelect.ls;
    }

    static int Shown(LevelSelect ls) => ls.levelUIS.Count(t => t.gameObject.activeSelf);

    /// <summary>
    /// In order: title, attempts, best time, rank and percentage.
    /// </summary>
    static string[] Figures(LevelOverlay o) => new[] { o.level_title.text, o.attempts.text, o.best_time.text, o.rank.text, o.percentage.text };

    [Fact]
    public void Classic13UnderThreeStarsShowsInTheMediumSectorAndItsOverlayAndPlayLoadsIt()
    {
        Scene.Start();
        Level m1 = Storage.st.pd.FindLvl("M1");
        Social.TestUser("me");
        // The expected #2 and Top 67% fit a rank of 2 among three entries, with 2/3 rounding to
        // 67%.
        Social.TestScore(m1.leaderboard_id, "ace", 5000);
        Social.TestScore(m1.leaderboard_id, "rookie", 20000);
        PlayTests.Play("M1");
        Host.Run(8f, 0.5f);
        PlayTests.ReachGoal();

        LevelSelect ls = Open();

        // The 48 tiles are four sectors of 12; "3/36" counts 3 stars out of 12 levels × 3.
        Assert.Equal(48, ls.levelUIS.Count);
        Assert.Equal(12, Shown(ls));
        Assert.Equal("3/36", ls.start_sector_count.text);
        Assert.Equal(-1000f, ls.slide_panel.anchoredPosition.x);
        // Rounded to four places so a near-exact scale still matches 1.2.
        Assert.Equal(new[] { 1f, 1.2f, 1f, 1f }, ls.difficulty_buttons.Select(b => (float)System.Math.Round(b.transform.localScale.x, 4)));
        LevelUI tile = ls.levelUIS.Find(t => t.level == m1);
        Assert.Equal(tile.purple_hex, tile.svg_image.vectorGraphics);
        Assert.Equal(Vector3.one, tile.star_3.localScale);

        tile.OpenOverlay();
        Assert.Equal(new[] { "Classic 13", "1", "08.0000", "#2", "Top 67%" }, Figures(LevelOverlay.lo));
        LevelOverlay.lo.PlaySelectedLevel();
        Host.Run(0.5f);
        Assert.Equal("M1", SceneManager.GetActiveScene().name);
        Assert.Same(m1, Controller.c.current_level);
    }

    [Fact]
    public void SectorButtonsSwitchTheTilesAndTheOverlayCloses()
    {
        Scene.Start();
        LevelSelect ls = Open();
        Assert.Equal(0, Shown(ls));
        Assert.Equal("0/0", ls.start_sector_count.text);

        // "insane" brings the bonus tiles: 12 shown, 0 of 36 stars, the panel at -3000 and only
        // the bonus label at full alpha.
        ls.DisplayLevels("insane");
        Host.Run(0.3f);

        Assert.Equal(12, Shown(ls));
        Assert.All(ls.levelUIS.Where(t => t.gameObject.activeSelf), t => Assert.Equal(Difficulty.BONUS, t.level.difficulty));
        Assert.Equal("0/36", ls.start_sector_count.text);
        Assert.Equal(-3000f, ls.slide_panel.anchoredPosition.x);
        Assert.Equal(new[] { 0.5f, 0.5f, 0.5f, 1f }, ls.difficulty_buttons.Select(b => b.label.color.a));
        ls.levelUIS.Find(t => t.gameObject.activeSelf).OpenOverlay();
        Assert.Equal(new[] { "Classic 37", "0", "00.0000", "-", "-" }, Figures(LevelOverlay.lo));
        LevelOverlay.lo.Close();
        Host.Run(0.3f);
        Assert.False(LevelOverlay.lo.gameObject.activeSelf);

        // An arcade level hides the rank label; the classic tile opened next must turn all four
        // rank and percentage parts back on.
        LevelOverlay.lo.current_level = Storage.st.ArcadeLevels[0];
        LevelOverlay.lo.Open();
        Assert.False(LevelOverlay.lo.rank_label.enabled);
        LevelOverlay.lo.Close();
        Host.Run(0.3f);
        ls.levelUIS.Find(t => t.gameObject.activeSelf).OpenOverlay();
        Host.Run(0.3f);
        Assert.True(LevelOverlay.lo.rank.enabled && LevelOverlay.lo.percentage.enabled && LevelOverlay.lo.rank_label.enabled && LevelOverlay.lo.percentage_label.enabled);
        Assert.Equal(-320f, LevelOverlay.lo.leaderboards.anchoredPosition.y);
    }

    [Fact]
    public void StoreScreensReviewPanelAndMenuOpenFromTheLevelSelect()
    {
        Scene.Start();
        LevelSelect ls = Open();
        ls.levelUIS[0].OpenOverlay();

        LevelOverlay.lo.OpenLeaderboard();
        ls.OpenLeaderboards();
        ls.OpenAchievements();
        ls.OpenReviewPanel();

        // The overlay and the level select each open the leaderboard view once, so two in all;
        // achievements open once.
        Assert.Equal((2, 1), (Social.leaderboardUIShown, Social.achievementsUIShown));
        Assert.True(ls.reviewPanel.is_open && ls.reviewPanel.gameObject.activeSelf);
        ls.reviewPanel.Close();
        Host.Run(0.3f);
        Assert.False(ls.reviewPanel.gameObject.activeSelf);
        ls.OpenMenu();
        Assert.Equal(("Menu", "LevelSelect"), (SceneManager.GetActiveScene().name, Controller.c.previous_scene));
    }
}
