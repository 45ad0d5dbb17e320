/*
 * Runs the main menu. On start it slides the menu buttons in one after another and only then lets
 * them respond to presses, and it shows the news panel if the player is logged in and has not seen
 * the news. Most buttons load another scene through Controller.c and pass the current scene name;
 * the challenge button first checks the app version against the version reported by
 * PlayFabController. News that arrives later reaches OpenNewsPanel through the static PlayFabNews
 * event, which this object subscribes to while enabled.
 */
using DG.Tweening;
using Facebook.Unity;
using SVGImporter;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : UnityEngine.MonoBehaviour {
    public static MainMenu mm;

    public RectTransform trackselect_rect;
    public RectTransform arcade_rect;
    public RectTransform challenge_rect;
    public RectTransform shop_rect;
    public RectTransform leaderboards_rect;
    public RectTransform achievements_rect;
    public RectTransform rate_rect;
    public RectTransform settings_rect;
    public RectTransform facebook_rect;
    public RectTransform gift_rect;

    public GameObject settingsPanel;

    public GameObject giftPopup;

    public Image background;

    public TextMeshProUGUI facebook_name;

    public NewsPanel np;

    private void Start()
    {
        mm = this;
        StartCoroutine(StartAnimation());
        if (PlayFabController.playfab_control.logged_in && PlayFabController.playfab_control.news_seen == false) {
            try {
                // If the news body has already been fetched, the panel opens now; otherwise
                // GetNews is requested, and the PlayFabNews handler added in OnEnable, which runs
                // before Start, opens the panel when that event is raised.
                if (PlayFabController.playfab_control.news_body != string.Empty) {
                    OpenNewsPanel();
                }
                else {
                    PlayFabController.playfab_control.GetNews();
                }
            }catch(System.Exception) {
                print("Error getting news");
            }
        }
    }

    private void OnEnable() {
        PlayFabController.PlayFabNews += OpenNewsPanel;
    }

    private void OnDisable() {
        // The event is static and holds a reference to this handler, so the handler must be
        // removed when the menu is disabled.
        PlayFabController.PlayFabNews -= OpenNewsPanel;
    }

    public IEnumerator StartAnimation()
    {

        // Each tween starts 0.1 s after the one before and runs 0.4 s, so the ninth starts at 0.8
        // s and ends at 1.2 s.
        trackselect_rect.DOAnchorPosY(173f, 0.4f).SetEase(Ease.OutCirc);
        yield return new WaitForSecondsRealtime(0.1f);
        arcade_rect.DOAnchorPosY(173f, 0.4f).SetEase(Ease.OutCirc);
        yield return new WaitForSecondsRealtime(0.1f);
        challenge_rect.DOAnchorPosX(-132f, 0.4f).SetEase(Ease.OutCirc);
        yield return new WaitForSecondsRealtime(0.1f);
        shop_rect.DOAnchorPosX(89f, 0.4f).SetEase(Ease.OutCirc);
        yield return new WaitForSecondsRealtime(0.1f);
        gift_rect.DOAnchorPosX(89, 0.4f).SetEase(Ease.OutCirc);
        yield return new WaitForSecondsRealtime(0.1f);
        leaderboards_rect.DOAnchorPosY(-205f, 0.4f).SetEase(Ease.OutCirc);
        yield return new WaitForSecondsRealtime(0.1f);
        achievements_rect.DOAnchorPosY(-205f, 0.4f).SetEase(Ease.OutCirc);
        yield return new WaitForSecondsRealtime(0.1f);
        rate_rect.DOAnchorPosY(-205f, 0.4f).SetEase(Ease.OutCirc);
        yield return new WaitForSecondsRealtime(0.1f);
        settings_rect.DOAnchorPosY(-205f, 0.4f).SetEase(Ease.OutCirc);

        // This 0.5 s wait ends at 1.3 s, after the last slide, so the listed buttons accept
        // presses only once they are in place.
        yield return new WaitForSecondsRealtime(0.5f);

        trackselect_rect.GetComponent<SVGImage>().raycastTarget = true;
        arcade_rect.GetComponent<SVGImage>().raycastTarget = true;
        shop_rect.GetComponent<SVGImage>().raycastTarget = true;
        gift_rect.GetComponent<SVGImage>().raycastTarget = true;
        leaderboards_rect.GetComponent<SVGImage>().raycastTarget = true;
        achievements_rect.GetComponent<SVGImage>().raycastTarget = true;
        rate_rect.GetComponent<SVGImage>().raycastTarget = true;
        settings_rect.GetComponent<SVGImage>().raycastTarget = true;
    }

    public void OpenNewsPanel() {
        np.Open();
    }

    public void LoadShop()
    {
        Controller.c.LoadScene("Shop", SceneManager.GetActiveScene().name);
    }

    public void LoadArcade()
    {
        Controller.c.LoadScene("ArcadeMode", SceneManager.GetActiveScene().name);
    }

    public void LoadExplore()
    {
        Controller.c.LoadScene("Explore", SceneManager.GetActiveScene().name);
    }

    public void LoadLevelSelect()
    {
        Controller.c.LoadScene("LevelSelect", SceneManager.GetActiveScene().name);   
    }

    public void LoadChallenge()
    {
        // Versions are compared part by part, so "1.0.10" is older than "1.1.0". A string that
        // is not a version of numbers and dots makes System.Version throw.
        System.Version myVersionNumber = new System.Version(Application.version);

        System.Version serverVersionNumber = new System.Version(PlayFabController.playfab_control.playfab_version_number);

        // Equal versions pass; an app older than the server's version shows the warning panel
        // instead, so 1.2.0 against 1.3 opens the warning.
        if(myVersionNumber >= serverVersionNumber) {
            Controller.c.LoadScene("ChallengeSelect", SceneManager.GetActiveScene().name);
        }
        else {
            try {
                // If no WarningPanel exists, FindObjectOfType returns null and the resulting
                // exception is swallowed, so nothing happens.
                FindObjectOfType<WarningPanel>().Open();
            }catch(System.Exception) {

            }
        }
    }

    public void LoadEndess()
    {
        Controller.c.LoadScene("Endless", SceneManager.GetActiveScene().name);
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

    public void LoginWithFacebook()
    {
        // InviteCallback is handed to Login as the callback to run after login.
        FacebookController.fbc.Login(FacebookController.fbc.InviteCallback);
    }

    public void LinkFacebookAccount()
    {
    }

    public void LoadMultiplayer()
    {
        Controller.c.LoadScene("HeadToHead", SceneManager.GetActiveScene().name);
    }

    public void InviteFacebookFriends()
    {

    }

    public void AdjustFacebookButton()
    {
        facebook_name.text = FacebookController.fbc.name;
    }

    public void DarkenBkg()
    {

        // The background tweens to black at 25% alpha over 0.2 s; LightenBkg restores opaque
        // white.
        Color newColor = new Color(0f, 0f, 0f, 0.25f);

        background.DOColor(newColor, 0.2f);


    }

    public void LightenBkg()
    {
        Color newColor = new Color(1f, 1f, 1f, 1f);

        background.DOColor(newColor, 0.2f);
    }
}
