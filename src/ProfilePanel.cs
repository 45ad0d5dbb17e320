/*
 * Profile screen showing the player's name, avatar, equipped rocket, stats and Facebook link
 * state. Open and Close run as coroutines guarded by is_ready, so no toggle starts while an
 * animation is in progress. Open first closes the other top-bar panels and waits for them. A
 * Facebook link attempt subscribes to PlayFabController's link events, and a success subscribes
 * RefreshData to GotAccountInfo so the panel redraws once when account info arrives. OnDisable
 * drops all three subscriptions.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using DG.Tweening;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using SVGImporter;
using PlayFab;
using PlayFab.ClientModels;
using Lean.Localization;
using UnityEngine.SceneManagement;

public class ProfilePanel : MonoBehaviour
{
    public static ProfilePanel pp;
    public SVGImage backing;
    public RectTransform panel;
    public bool is_open;
    public bool is_ready = true;
    public AudioClip open_sfx;
    public AudioClip close_sfx;

    public RectTransform facebook_connect_button;
    public Text display_name;
    public GameObject facebook_reward;

    public RawImage profile_pic;
    public RectTransform f_icon;
    public AudioClip success_sfx;

    public GameObject custom_pic;
    public StatsPanel stats_panel;
    public SVGImage equipped_rocket;


    void OnDisable()
    {
        PlayFabController.GotAccountInfo -= RefreshData;
        PlayFabController.linkedFacebook -= SuccessfullyLinkedFacebook;
        PlayFabController.failedFacebookLink -= FailedFacebookLink;
    }

    // Start is called before the first frame update
    void Start()
    {
        pp = this;
    }


    /// <summary>
    /// Toggle is the only path that checks is_open, so calling Close directly runs the close
    /// animation even when the panel is already shut.
    /// </summary>
    public void Toggle()
    {
        if (is_ready)
        {
            if (is_open)
            {
                Close();
            }
            else
            {
                Open();
            }
        }
    }

    public void Open()
    {
        if(is_ready && TopBarMenu.tbm.Ready())
        {
            StartCoroutine(OpenCO());
        }
    }

    public IEnumerator OpenCO()
    {
        is_ready = false;

        TopBar.tb.ToggleProfileFront();
        TopBarMenu.tbm.CloseAllPanels();

        // Polls once per frame until the other panels have finished closing, so they don't animate
        // over this one.
        while (TopBarMenu.tbm.Waiting())
        {
            yield return null;
        }

        stats_panel.SetStats();

        this.RefreshData();

        backing.enabled = true;
        backing.DOFade(1, 0.2f);
        // Scale Y is restored instantly because CloseCO leaves it at 0.
        panel.DOScaleY(1, 0f);
        panel.DOSizeDelta(new Vector2(492, -161), 0.2f);
        SoundFXController.s.PlaySound(open_sfx);

        if (SceneManager.GetActiveScene().name == "Shop")
        {
            ShopController.sc.HideRocket();
        }

        // A real-time wait, so it runs at timeScale 0, and is_ready stays false until it ends.
        yield return new WaitForSecondsRealtime(0.3f);
        is_ready = true;
        is_open = true;
    }

    public void Close()
    {
        if (is_ready)
        {
            StartCoroutine(CloseCO());
        }
    }

    public IEnumerator CloseCO()
    {
        is_ready = false;

        backing.DOFade(0f, 0.2f);
        panel.DOSizeDelta(new Vector2(492, -947), 0.2f);
        SoundFXController.s.PlaySound(close_sfx);

        if (SceneManager.GetActiveScene().name == "Shop")
        {
            ShopController.sc.PreviewLoop();
        }

        // Closing takes 0.4 s of real time: the resize runs 0.1 s before the 0.1 s flatten to
        // scale 0 starts, then is_ready returns after 0.3 s more.
        yield return new WaitForSecondsRealtime(0.1f);
        panel.DOScaleY(0, 0.1f);
        yield return new WaitForSecondsRealtime(0.3f);
        is_ready = true;
        is_open = false;
        this.backing.enabled = false;
    }

    public void ConnectFacebookAccount()
    {
        GameAnalyticsController.ga_control.DesignEvent("Challenge:Connect:Accept");

        // collected is set locally as soon as the request is sent, so a second attempt doesn't
        // request the reward again, whether or not the link succeeds.
        var reward = PlayFabController.playfab_control.p_rewards_list.Find(t => t.name == "FBConnect");
        if(reward != null)
        {
            if (!reward.collected)
            {
                PlayFabController.playfab_control.RequestPlayerReward(reward.id);
                reward.collected = true;
            }
        }

        FindObjectOfType<SquadPanel>().has_setup = false;

        // The button stays locked and the icon spins until one of the two link callbacks below
        // fires.
        this.facebook_connect_button.GetComponent<EventTrigger>().enabled = false;
        this.f_icon.DORotate(new Vector3(0, 0, 360), 1, RotateMode.LocalAxisAdd).SetLoops(-1);

        PlayFabController.linkedFacebook += SuccessfullyLinkedFacebook;
        PlayFabController.failedFacebookLink += FailedFacebookLink;

        FacebookController.fbc.Login(FacebookController.fbc.LinkPlayFabCallback);
    }

    public void SuccessfullyLinkedFacebook()
    {
        PlayFabController.linkedFacebook -= SuccessfullyLinkedFacebook;
        PlayFabController.failedFacebookLink -= FailedFacebookLink;
        this.f_icon.DOKill();
        this.f_icon.rotation = new Quaternion(0, 0, 0, 0);
        SoundFXController.s.PlaySound(success_sfx);
        // Read by RateBox.Checks, which can then open the rate box without waiting for its time
        // limit.
        Controller.c.triggerReview = true;
        // This runs once, because RefreshData removes itself from GotAccountInfo when it runs.
        PlayFabController.GotAccountInfo += RefreshData;
    }

    public void FailedFacebookLink()
    {
        PlayFabController.linkedFacebook -= SuccessfullyLinkedFacebook;
        PlayFabController.failedFacebookLink -= FailedFacebookLink;
        this.facebook_connect_button.GetComponent<EventTrigger>().enabled = true;
        this.facebook_connect_button.GetComponentInChildren<TextMeshProUGUI>().text = "Try Again";
        this.f_icon.DOKill();
        this.f_icon.rotation = new Quaternion(0, 0, 0, 0);
    }

    public IEnumerator GetFBProfilePicture(string s)
    {
        // An empty url leaves custom_pic showing and the texture unset, so RefreshData tries again
        // on its next run.
        if(s.Length == 0)
        {
            yield break;
        }

        custom_pic.SetActive(false);

        var url = new WWW(System.Uri.EscapeUriString(s));
        yield return url;
        Texture2D texture = new Texture2D(180, 180, TextureFormat.DXT1, false);
        url.LoadImageIntoTexture(texture);
        url.Dispose();
        profile_pic.texture = texture;
    }

    public void RefreshData()
    {
        PlayFabController.GotAccountInfo -= RefreshData;

        // The picture is downloaded only while no texture is set, so later refreshes reuse it.
        if (profile_pic.texture == null)
        {
            StartCoroutine(GetFBProfilePicture(PlayFabController.playfab_control.avatar_url));
        }

        // A non-blank Facebook id means the account is linked: the button stops taking input and
        // the link reward is hidden. Otherwise both are restored.
        if (PlayFabController.playfab_control.fb_id.Trim() != string.Empty)
        {
            facebook_connect_button.GetComponent<Shadow>().enabled = false;
            facebook_connect_button.GetComponent<SVGImage>().raycastTarget = false;
            facebook_connect_button.GetComponent<EventTrigger>().enabled = false;

            LocalizationController.loc.SetText(facebook_connect_button.GetComponentInChildren<TextMeshProUGUI>(), LeanLocalization.GetTranslationText("Connected"));

            facebook_reward.SetActive(false);
        }
        else
        {
            facebook_connect_button.GetComponent<Shadow>().enabled = true;
            facebook_connect_button.GetComponent<SVGImage>().raycastTarget = true;
            facebook_connect_button.GetComponent<EventTrigger>().enabled = true;

            LocalizationController.loc.SetText(facebook_connect_button.GetComponentInChildren<TextMeshProUGUI>(), LeanLocalization.GetTranslationText("Connect"));

            facebook_reward.SetActive(true);
        }

        if (PlayFabController.playfab_control.display_name.Trim() != string.Empty)
        {
            display_name.text = PlayFabController.playfab_control.display_name;
        }
        else
        {
            LocalizationController.loc.SetText(display_name, LeanLocalization.GetTranslationText("Unknown Pilot"));
        }

        // The icon is looked up among Controller's icons by the equipped skin's item id.
        if (Storage.st.pd.equippedSkin != null)
        {
            this.equipped_rocket.vectorGraphics = Controller.c.icons.Find(i => i.name == Storage.st.pd.equippedSkin.pf_item_id);
        }
        FindObjectOfType<SquadPanel>().Setup(false);
    }
}
