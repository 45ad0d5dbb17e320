/*
 * Builds and drives the level-select grid. After a half-second delay, GenerateLevelSelect creates
 * one LevelUI per classic level and then shows the difficulty of the level played last, or BASIC
 * if none matches. DisplayLevels switches difficulty: it deactivates the level buttons, activates
 * those of the chosen difficulty, moves the slide panel to the matching difficulty button's
 * position, updates the star count and tints the counter and border. The remaining methods pass
 * button presses on to the store, the browser and the scene controller.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelect : UnityEngine.MonoBehaviour {
    public static LevelSelect ls;

    public GameObject level_prefab;

    public Difficulty difficulty;

    public ReviewPanel reviewPanel;

    public RectTransform slide_panel;
    public RectTransform coming_soon;

    public List<DifficultyButton> difficulty_buttons;

    public SVGImporter.SVGImage border;

    public Color32 basic_color;
    public Color32 easy_color;
    public Color32 medium_color;
    public Color32 hard_color;
    public Color32 bonus_color;

    public int basic_level_count;

    public TMPro.TextMeshProUGUI start_sector_count;
    public SVGImporter.SVGImage star_border;

    // Generate When the level Select is loaded
    public List<LevelUI> levelUIS = new List<LevelUI>();

    private void Start()
    {
        ls = this;
        // NONE matches no real difficulty, so the first DisplayLevels call with a real difficulty
        // is not skipped as a repeat.
        difficulty = Difficulty.NONE;
        Invoke(nameof(GenerateLevelSelect), 0.5f);
    }

    public void OpenReviewPanel() {
        reviewPanel.Open();
    }

    public void GenerateLevelSelect()
    {
        // This is the tab shown when no generated level matches Controller.c.previous_level.
        Difficulty current_difficulty = Difficulty.BASIC;

        foreach(Level level in Storage.st.ClassicLevels)
        {
            GameObject level_ui = Instantiate(level_prefab, transform);

            LevelUI levelui = level_ui.GetComponent<LevelUI>();

            levelui.level = level;
            levelui.scene_name = level.scene_name;

            // This runs after level is assigned, because it reads the level's difficulty and
            // stars.
            levelui.AdjustVisuals();

            level_ui.GetComponentInChildren<TextMeshProUGUI>().text = level.number.ToString();

            levelUIS.Add(levelui);

            // Should we set the difficulty panel to the previous levels difficulty?
            if(level == Controller.c.previous_level)
            {
                current_difficulty = level.difficulty;
            }
        }

        DisplayLevels(current_difficulty);

    }

    public void RemoveCurrentLevels()
    {
        foreach(LevelUI l in levelUIS)
        {
            // Deactivating the object fires LevelUI.OnDisable, which starts a scale-down tween.
            if (l.enabled)
                l.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// This string overload serves UI buttons: "insane" maps to BONUS, and any other string not
    /// listed, "magnets" included, falls back to BASIC.
    /// </summary>
    public void DisplayLevels(string d)
    {
        switch (d)
        {
            case "basic": DisplayLevels(Difficulty.BASIC); break;
            case "easy": DisplayLevels(Difficulty.EASY); break;
            case "medium": DisplayLevels(Difficulty.MEDIUM); break;
            case "hard": DisplayLevels(Difficulty.HARD); break;
            case "insane": DisplayLevels(Difficulty.BONUS); break;
            case "portals": DisplayLevels(Difficulty.PORTALS); break;
            default: DisplayLevels(Difficulty.BASIC); break;
        }
    }

    public void DisplayLevels(Difficulty d)
    {
        // Asking for the difficulty already shown does nothing, so repeated presses do not hide
        // and re-show the grid.
        if (d != difficulty)
        {
            this.RemoveCurrentLevels();

            difficulty = d;

            foreach (DifficultyButton db in difficulty_buttons)
            {
                if (db.difficulty == d)
                {
                    // Only the matching button moves the panel; if no button matches, the panel
                    // stays where it was.
                    slide_panel.DOAnchorPosX(db.slide_pos_x, 0.2f);
                    db.Activate();  
                }
                else
                {
                    db.Deactivate();
                }
            }

            int level_count = 0;

            foreach (LevelUI lu in levelUIS)
            {
                if (lu.level.difficulty == d)
                {
                    lu.gameObject.SetActive(true);
                    level_count++;
                }
            }

            // Each level is worth three stars, so ten levels shown give a total of 30 and the text
            // reads, for example, "12/30".
            start_sector_count.text = Storage.st.pd.CalculateSectorStars(d) + "/" + (level_count * 3); 

            ChangeColours(d);

        }
    }

    public void ChangeColours(Difficulty d)
    {

        switch (d)
        {
            case Difficulty.BASIC:
                start_sector_count.DOColor(this.basic_color, 0.4f);
                star_border.DOColor(this.basic_color, 0.4f);
                break;

            case Difficulty.EASY:
                start_sector_count.DOColor(this.easy_color, 0.4f);
                star_border.DOColor(this.easy_color, 0.4f);
                break;

            case Difficulty.MEDIUM:
                start_sector_count.DOColor(this.medium_color, 0.4f);
                star_border.DOColor(this.medium_color, 0.4f);
                break;

            case Difficulty.HARD:
                start_sector_count.DOColor(this.hard_color, 0.4f);
                star_border.DOColor(this.hard_color, 0.4f);
                break;

            case Difficulty.BONUS:
                start_sector_count.DOColor(this.bonus_color, 0.4f);
                star_border.DOColor(this.bonus_color, 0.4f);
                break;

            case Difficulty.PORTALS:
                // PORTALS shares the medium colour; MAGNETS and NONE fall to the default basic
                // colour.
                start_sector_count.DOColor(this.medium_color, 0.4f);
                star_border.DOColor(this.medium_color, 0.4f);
                break;

            default:
                start_sector_count.DOColor(this.basic_color, 0.4f);
                star_border.DOColor(this.basic_color, 0.4f);
                break;
        }

    }

    public void OpenLeaderboards()
    {
        StoreController.sc.OpenLeaderboardUI();
    }

    public void OpenAchievements()
    {
        StoreController.sc.OpenAcheievementUI();
    }

    public void RateGame()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
    }

    public void OpenFacebook()
    {
        Application.OpenURL("https://www.facebook.com/examplegame/");
    }

    public void OpenMenu()
    {
        // The current scene's name is passed to the controller along with the target scene.
        Controller.c.LoadScene("Menu", SceneManager.GetActiveScene().name);
    }

    public void LoadPreviousScene()
    {
        Controller.c.LoadScene("Menu", SceneManager.GetActiveScene().name);
    }
}
