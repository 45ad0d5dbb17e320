using DG.Tweening;
using UnityEngine;

/// <summary>
/// Language picker opened from the settings panel; its language buttons call
/// SettingsPanel.ChangeLanguage.
/// </summary>
public class LangPopup : MonoBehaviour
{
    public RectTransform panel;

    public bool is_open;

    public void Open()
    {
        this.is_open = true;
        // Active first, because Close leaves the object disabled.
        gameObject.SetActive(true);
        this.panel.DOScaleY(1f, 0.2f);
    }

    public void Close()
    {
        this.is_open = false;
        this.panel.DOScaleY(0f, 0.2f).OnComplete(TurnOff);
    }

    public void TurnOff()
    {
        gameObject.SetActive(false);
    }
}
