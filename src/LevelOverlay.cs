/*
 * Shows and hides the detail overlay for one level. Open slides the title, buttons, details and
 * star-time panels onto the screen, fades in the backing and gradient, and fills in the title,
 * attempts, best time and, for classic difficulties, the rank. Callers must set current_level
 * before Open, because every value shown is read from it. Close and PlaySelectedLevelCO slide the
 * same parts off screen: Close also fades out and deactivates the object once the gradient fade
 * ends, while PlaySelectedLevelCO waits and then loads the level's scene. Awake sets the static lo
 * so level buttons can reach this overlay.
 */
using DG.Tweening;
using Lean.Localization;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelOverlay : UnityEngine.MonoBehaviour {
    public static LevelOverlay lo;

    public Level current_level;

    public TMPro.TextMeshProUGUI level_title;
    public TMPro.TextMeshProUGUI best_time;
    public TMPro.TextMeshProUGUI attempts;
    public TMPro.TextMeshProUGUI rank;
    public TMPro.TextMeshProUGUI percentage;
    public TMPro.TextMeshProUGUI rank_label;
    public TMPro.TextMeshProUGUI percentage_label;

    public RectTransform title;
    public RectTransform exit;
    public RectTransform play;
    public RectTransform leaderboards;
    public RectTransform details_panel;
    public RectTransform star_times;

    public bool is_open;

    public AudioClip openSFX;
    public AudioClip closeSFX;
    public AudioClip switchSFX;

    private Image backing;
    public Image gradient;

    private void Awake()
    {
        lo = this;
        // The backing Image is on this same object; Open and Close fade it.
        backing = GetComponent<Image>();
    }

    public void Open()
    {
        is_open = true;
        gameObject.SetActive(true);
        SoundFXController.s.PlaySound(openSFX);
        backing.DOFade(0.99f, 0.2f);
        gradient.DOFade(1f, 0.2f);
        title.DOAnchorPosY(240f,0.2f);
        exit.DOAnchorPosY(-240, 0.2f);
        play.DOAnchorPosY(-240, 0.2f);
        leaderboards.DOAnchorPosY(-320, 0.2f);

        // Only classic difficulties fetch a rank and show the rank and percentage fields and their
        // labels; NONE, PORTALS and MAGNETS hide them.
        if (current_level.difficulty != Difficulty.NONE && current_level.difficulty != Difficulty.PORTALS && current_level.difficulty != Difficulty.MAGNETS) {
            rank.enabled = percentage.enabled = rank_label.enabled = percentage_label.enabled = true;
            StoreController.sc.GetRank(current_level, rank, percentage);
        }
        else {
            rank.enabled = false;
            percentage.enabled = false;
            rank_label.enabled = false;
            percentage_label.enabled = false;
        }

        details_panel.DOAnchorPosX(0, 0.3f);
        star_times.DOAnchorPosX(0, 0.3f);

        exit.DOScale(1f, 0.1f);
        play.DOScale(1f, 0.1f);
        leaderboards.DOScale(1f, 0.1f);

        // Every difficulty other than PORTALS and MAGNETS, NONE included, uses the "Classic" title
        // key.
        string difficulty = "Classic";

        if(current_level.difficulty == Difficulty.PORTALS)
        {
            difficulty = "Portals";
        }

        if(current_level.difficulty == Difficulty.MAGNETS)
        {
            difficulty = "Magnets";
        }

        // The key is translated first and the level number is added after it, so a Portals level 4
        // shows the translated word followed by " 4".
        LocalizationController.loc.SetText(level_title, LeanLocalization.GetTranslationText(difficulty) + " " + current_level.number);
        attempts.text = current_level.attempts.ToString();

        // The format rounds to five decimals with at least two integer digits, and Remove then
        // drops the last digit to leave four: 7.123456 gives "07.12346" and then "07.1234".
        string formattedTime = string.Format("{0,2:00.00000}", current_level.best_time);
        best_time.text = formattedTime.Remove(formattedTime.Length-1);
    }

    public void Close()
    {
        is_open = false;

        SoundFXController.s.PlaySound(closeSFX);

        title.DOAnchorPosY(700f, 0.2f);
        exit.DOAnchorPosY(-700, 0.2f);
        play.DOAnchorPosY(-700, 0.2f);
        leaderboards.DOAnchorPosY(-780, 0.2f);
        details_panel.DOAnchorPosX(700, 0.3f);
        star_times.DOAnchorPosX(700, 0.3f);

        backing.DOFade(0f, 0.2f);
        // TurnOff runs when this 0.2 s fade finishes, so the object stays active until the
        // slide-out and fade have played.
        gradient.DOFade(0f, 0.2f).OnComplete(TurnOff);

        StoreController.sc.got_rank = true;

    }

    public void TurnOff()
    {
        gameObject.SetActive(false);
    }

    public void PlaySelectedLevel()
    {
        StartCoroutine(PlaySelectedLevelCO());
    }

    public IEnumerator PlaySelectedLevelCO()
    {
        SoundFXController.s.PlaySound(closeSFX);
        title.DOAnchorPosY(700f, 0.2f);
        exit.DOAnchorPosY(-700, 0.2f);
        play.DOAnchorPosY(-700, 0.2f);
        leaderboards.DOAnchorPosY(-780, 0.2f);
        details_panel.DOAnchorPosX(700, 0.3f);
        star_times.DOAnchorPosX(700, 0.3f);

        // This real-time wait ignores Time.timeScale and outlasts the 0.3 s slides before the
        // scene changes.
        yield return new WaitForSecondsRealtime(0.4f);

        Controller.c.LoadLevel(current_level.scene_name);

    }

    public void OpenLeaderboard()
    {
        SoundFXController.s.PlaySound(switchSFX);
        StoreController.sc.OpenLeaderBoard(current_level);
    }

}
