/*
 * Drives the settings overlay. Open activates the panel, plays a sound and tweens the backing,
 * gradient and every row into view over 0.2 s. Close tweens them back off screen, saves storage
 * and deactivates the object once the gradient fade finishes. The remaining buttons hand off to
 * the purchase-restore, language-popup and localization controllers, and the static sp reference
 * lets other scripts reach the panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Lean.Localization;
using DG.Tweening;

public class SettingsPanel : MonoBehaviour
{
    //Get Information and instantiate this script for later referencing
    public static SettingsPanel sp;
    public AudioClip openSFX;
    public AudioClip closeSFX;
    public RectTransform title;
    public RectTransform sound;
    public RectTransform music;
    public RectTransform invert_con;
    public RectTransform notifications;
    public RectTransform language;
    public RectTransform credits;
    public RectTransform restore;
    public RectTransform exit;
    public RectTransform info;
    public GameObject popup;

    /// <summary>
    /// Flips at the start of Open and Close, not when their tweens finish, so it reads closed while
    /// the panel is still fading out.
    /// </summary>
    public bool is_open;

    public TextMeshProUGUI info_text;

    public Image backing;
    public Image gradient;

    // Use this for initialization
    void Awake()
    {
        // Assigned in Awake, so sp stays unset until this object has been active once.
        sp = this;
        // Built once, so it shows whatever player ID PlayFabController holds at Awake time and
        // does not update if the ID arrives later.
        this.info_text.text = "ID: " + PlayFabController.playfab_control.playfab_id + "           V" + Application.version;
    }

    public void Open()
    {
        this.is_open = true;
        print("Local Notifications are: " + Storage.st.pd.localNotifications);
        
        this.UpdateAdButton();
        // Activated before the tweens start so the slide-in is visible; Close reverses this only
        // through TurnOff.
        gameObject.SetActive(true);
        SoundFXController.s.PlaySound(this.openSFX);
        this.backing.DOFade(0.99f, 0.2f);
        this.gradient.DOFade(1f, 0.2f);
        this.title.DOAnchorPosY(340f, 0.2f);
        this.sound.DOAnchorPosX(0f, 0.2f);
        this.music.DOAnchorPosX(0f, 0.2f);
        this.invert_con.DOAnchorPosX(0f, 0.2f);
        this.notifications.DOAnchorPosX(0f, 0.2f);
        this.language.DOAnchorPosX(0f, 0.2f);
        this.credits.DOAnchorPosX(0f, 0.2f);
        this.restore.DOAnchorPosX(0f, 0.2f);
        this.exit.DOAnchorPosY(-275f, 0.2f);
        this.info.DOAnchorPosY(0f, 0.2f);

        this.UpdateAdButton();
    }

    public void Close()
    {
        this.is_open = false;
        SoundFXController.s.PlaySound(this.closeSFX);
        this.title.DOAnchorPosY(700f, 0.2f);
        this.sound.DOAnchorPosX(700f, 0.2f);
        this.music.DOAnchorPosX(700f, 0.2f);
        this.invert_con.DOAnchorPosX(700f, 0.2f);
        this.notifications.DOAnchorPosX(700f, 0.2f);
        this.language.DOAnchorPosX(700f, 0.2f);
        this.credits.DOAnchorPosX(700f, 0.2f);
        this.restore.DOAnchorPosX(700f, 0.2f);
        this.exit.DOAnchorPosY(-700f, 0.2f);
        this.info.DOAnchorPosY(-100f, 0.2f);
        this.backing.DOFade(0f, 0.2f);
        // Every close tween lasts 0.2 s, so hooking TurnOff to the gradient fade alone deactivates
        // the object once the whole animation has ended.
        this.gradient.DOFade(0f, 0.2f).OnComplete(TurnOff);

        // Runs immediately, while the close tweens are still playing.
        Storage.st.Save();
    }

    public void TurnOff()
    {
        gameObject.SetActive(false);
    }

    public void UpdateAdButton()
    {
        var black = new Color(1,1,1,1);
        var blue = new Color(1, 1, 1, 100f / 255f);
    }

 
    public void AttemptPurchase()
    {
        if (Storage.st.pd.adsIAP == false){
        }
    }

    public void CallRestore()
    {
        UnityIAPManager.unityiap_manager.RestorePurchases();
    }

    public void OpenLanguages()
    {
        this.popup.GetComponent<LangPopup>().Open();
    }

    public void ChangeLanguage(string lang)
    {
        LocalizationController.loc.ChangeLanguage(lang);
        // Reloads the Menu scene after switching so the new language is applied to the rebuilt UI.
        Controller.c.LoadScene("Menu", "Menu");
    }

    private void RefreshGiftPanel()
    {
        DailyGiftController.dailyGiftControl.RefreshUI();
    }
}
