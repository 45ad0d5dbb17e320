using DG.Tweening;
using Lean.Localization;
using SVGImporter;
using TMPro;
using UnityEngine;

/// <summary>
/// Modal status popup around server calls: a spinning icon while the player waits, then a message
/// that the close button dismisses. It stays active so p is always there; hidden means the backing
/// is off and the panel has Y scale 0.
/// </summary>
public class Popup : MonoBehaviour
{
    public static Popup p;

    public SVGImage backing;
    public RectTransform panel;
    public TextMeshProUGUI message;
    public RectTransform loading_icon;
    public GameObject close_button;

    /// <summary>
    /// True from any open until Close; result messages are only shown while it is set.
    /// </summary>
    public bool popupActive;

    void Awake()
    {
        p = this;
    }

    //Waiting popup around a purchase; the result comes through ShowMessage or ShowMessagePowerup
    public void Open()
    {
        this.ShowWaiting("Purchasing...");
    }

    //Connection loop around a login; the login's result comes through ShowMessage
    public void OpenAndConnect()
    {
        this.ShowWaiting("Connecting...");
    }

    public void ShowMessage(string msg)
    {
        this.ShowResult(msg);
    }

    public void ShowMessagePowerup(string msg)
    {
        this.ShowResult(msg);
    }

    public void DisplayNotEnoughCredits()
    {
        this.ShowResult("Not enough credits");
    }

    public void DisplayNotEnoughGems()
    {
        this.ShowResult("Not enough gems");
    }

    /// <summary>
    /// Close button. The backing is switched off only after its fade ends.
    /// </summary>
    public void Close()
    {
        print("CLOSE POPUP");
        this.popupActive = false;
        this.loading_icon.DOKill();
        this.panel.DOKill();
        this.backing.DOKill();
        this.panel.DOScaleY(0f, 0.2f);
        this.backing.DOFade(0f, 0.2f).OnComplete(TurnOff);
    }

    public void TurnOff()
    {
        this.backing.enabled = false;
    }

    // The close button stays hidden while waiting, so the player cannot leave before the result.
    private void ShowWaiting(string phrase)
    {
        this.Show(phrase);
        this.close_button.SetActive(false);
        this.loading_icon.gameObject.SetActive(true);
        this.loading_icon.DORotate(new Vector3(0, 0, 360), 1, RotateMode.LocalAxisAdd).SetLoops(-1);
    }

    private void ShowResult(string phrase)
    {
        this.Show(phrase);
        this.loading_icon.DOKill();
        this.loading_icon.gameObject.SetActive(false);
        this.close_button.SetActive(true);
    }

    // A phrase with no translation, such as a server error, is shown as it came.
    private void Show(string phrase)
    {
        print("POPUP: " + phrase);
        this.popupActive = true;
        // Stops a close still fading out, so its TurnOff does not hide the popup again.
        this.panel.DOKill();
        this.backing.DOKill();
        this.backing.enabled = true;
        this.backing.DOFade(0.7f, 0.2f);
        this.panel.DOScaleY(1f, 0.2f);
        LocalizationController.loc.SetText(this.message, LeanLocalization.GetTranslationText(phrase));
    }
}
