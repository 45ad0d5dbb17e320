using DG.Tweening;
using SVGImporter;
using UnityEngine;

/// <summary>
/// Tells the player the app is older than the server's version. It stays active so
/// FindObjectOfType finds it; hidden means the backing is off and the panel has Y scale 0.
/// </summary>
public class WarningPanel : MonoBehaviour
{
    public SVGImage backing;
    public RectTransform panel;

    public bool is_open;

    public void Open()
    {
        print("OPEN WARNING PANEL");
        this.is_open = true;
        this.backing.enabled = true;
        this.backing.DOFade(0.7f, 0.2f);
        this.panel.DOScaleY(1f, 0.2f);
    }

    public void Close()
    {
        this.is_open = false;
        this.panel.DOScaleY(0f, 0.2f);
        this.backing.DOFade(0f, 0.2f).OnComplete(TurnOff);
    }

    public void TurnOff()
    {
        this.backing.enabled = false;
    }
}
