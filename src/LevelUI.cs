/*
 * One level button in the level-select grid. Each time it is enabled it scales up and refreshes
 * its hex graphic and stars from its level, and a press opens the level overlay for that level.
 * The star animation plays only once per button, guarded by stars_shown.
 */
using DG.Tweening;
using SVGImporter;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LevelUI : UnityEngine.MonoBehaviour {
    // The level corresponding to the svg that will be played when it is selected on level selecct
    public Level level;
    public string scene_name;
    public bool stars_shown;

    public SVGImage svg_image;

    public RectTransform star_1;
    public RectTransform star_2;
    public RectTransform star_3;

    public SVGAsset white_hex;
    public SVGAsset blue_hex;
    public SVGAsset red_hex;
    public SVGAsset orange_hex;
    public SVGAsset purple_hex;

    public SVGAsset portals_hex;
    public SVGAsset magnets_hex;

    public EventTrigger leveltrigger;

    private void Start()
    {
        svg_image = GetComponent<SVGImage>();
        leveltrigger = GetComponent<EventTrigger>();
    }

    private void OnEnable()
    {
        transform.DOScale(1f, 0.3f);
        AdjustVisuals();
    }

    private void OnDisable()
    {
        transform.DOScale(0f, 0.3f);
    }

    public void Lock()
    {
        svg_image.DOFade(0.3f, 0.2f);
        // With raycastTarget off, presses pass through, so a locked level cannot be opened.
        svg_image.raycastTarget = false;
    }

    public void OpenOverlay()
    {
        // The overlay object is activated before use, and current_level is set before Open because
        // Open reads every displayed value from it.
        LSCanvas.ls.levelOverlay.SetActive(true);
        LevelOverlay.lo.current_level = level;
        LevelOverlay.lo.Open();
    }

    public void LoadLevel()
    {
        Controller.c.LoadLevel(scene_name);
    }

    public void AdjustVisuals()
    {
        SetHex(svg_image, level.difficulty);

        int stars = level.CalculateStars();

        // stars_shown keeps a re-enabled button from replaying the animation; zero stars shows
        // nothing.
        if (stars > 0 && !stars_shown)
        {
            StartCoroutine(ShowStars(stars));
        }
    }

    public void SetHex(SVGImage img, Difficulty d)
    {

        switch (d)
        {
            case Difficulty.BASIC:
                img.vectorGraphics = white_hex;
                break;

            case Difficulty.EASY:
                img.vectorGraphics = blue_hex;
                break;

            case Difficulty.MEDIUM:
                img.vectorGraphics = purple_hex;
                break;

            case Difficulty.HARD:
                img.vectorGraphics = red_hex;
                break;

            case Difficulty.BONUS:
                img.vectorGraphics = orange_hex;
                break;

            case Difficulty.PORTALS:
                img.vectorGraphics = portals_hex;
                break;
            case Difficulty.MAGNETS:
                img.vectorGraphics = magnets_hex;
                break;
            // Any difficulty not listed, such as NONE, gets the white hex.
            default:
                img.vectorGraphics = white_hex;
                break;
        }
    }

    public IEnumerator ShowStars(int stars)
    {
        // Stars appear 0.4 s after the call and then 0.2 s apart: with 2 stars, star_1 starts at
        // 0.4 s and star_2 at 0.6 s. A count outside 1 to 3 shows no star but still marks the
        // stars as shown.
        yield return new WaitForSecondsRealtime(0.4f);

        if (stars == 1)
        {
            star_1.DOScale(1f, 0.2f);
        }

        else if (stars == 2)
        {
            star_1.DOScale(1f, 0.2f);
            yield return new WaitForSecondsRealtime(0.2f);
            star_2.DOScale(1f, 0.2f);
        }

        else if (stars == 3)
        {
            star_1.DOScale(1f, 0.2f);
            yield return new WaitForSecondsRealtime(0.2f);
            star_2.DOScale(1f, 0.2f);
            yield return new WaitForSecondsRealtime(0.2f);
            star_3.DOScale(1f, 0.2f);
        }

        stars_shown = true;
    }
}
