using DG.Tweening;
using SVGImporter;
using TMPro;
using UnityEngine;

/// <summary>
/// Message box with a title and body: a single OK button, or Yes and No for a choice whose answer
/// goes out through confirm or decline. It stays active so FindObjectOfType finds it; hidden means
/// the backing is off and the panel has Y scale 0.
/// </summary>
public class InfoBox : MonoBehaviour
{
    public delegate void InfoBoxAction();
    public static event InfoBoxAction confirm;
    public static event InfoBoxAction decline;

    public TextMeshProUGUI title;
    public TextMeshProUGUI body;

    public SVGImage backing;
    public RectTransform panel;

    public GameObject yes_button;
    public GameObject no_button;
    public GameObject ok_button;

    public bool is_open;

    public void Open(string body, string title, bool is_choice)
    {
        print("OPEN INFO BOX: " + title);
        this.title.text = title;
        this.body.text = body;

        this.yes_button.SetActive(is_choice);
        this.no_button.SetActive(is_choice);
        this.ok_button.SetActive(!is_choice);

        this.is_open = true;
        // Stops a close still fading out, so its TurnOff does not hide the box again.
        this.panel.DOKill();
        this.backing.DOKill();
        this.backing.enabled = true;
        this.backing.DOFade(0.7f, 0.2f);
        this.panel.DOScaleY(1f, 0.2f);
    }

    /// <summary>
    /// The box closes before the event is raised, so a handler may open it again.
    /// </summary>
    public void OnYesClicked()
    {
        this.Close();
        if (confirm != null)
        {
            confirm();
        }
    }

    public void OnNoClicked()
    {
        this.Close();
        if (decline != null)
        {
            decline();
        }
    }

    public void OnOkClicked()
    {
        this.Close();
    }

    public void Close()
    {
        this.is_open = false;
        this.panel.DOKill();
        this.backing.DOKill();
        this.panel.DOScaleY(0f, 0.2f);
        this.backing.DOFade(0f, 0.2f).OnComplete(TurnOff);
    }

    public void TurnOff()
    {
        this.backing.enabled = false;
    }
}
