using DG.Tweening;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows the server's news over the main menu, which darkens behind it.
/// </summary>
public class NewsPanel : MonoBehaviour
{
    public TextMeshProUGUI body;
    public RectTransform panel;

    public bool is_open;

    /// <summary>
    /// Opening counts the news as seen, so the menu does not open it again.
    /// </summary>
    public void Open()
    {
        print("OPEN NEWS");
        this.is_open = true;
        gameObject.SetActive(true);
        this.body.text = PlayFabController.playfab_control.news_body;
        PlayFabController.playfab_control.news_seen = true;
        MainMenu.mm.DarkenBkg();
        this.panel.DOScaleY(1f, 0.2f);
    }

    public void Close()
    {
        this.is_open = false;
        MainMenu.mm.LightenBkg();
        this.panel.DOScaleY(0f, 0.2f).OnComplete(TurnOff);
    }

    public void TurnOff()
    {
        gameObject.SetActive(false);
    }
}
