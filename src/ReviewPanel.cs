using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Review panel of the level select, opened by LevelSelect.OpenReviewPanel.
/// </summary>
public class ReviewPanel : MonoBehaviour
{
    public Image backing;
    public RectTransform panel;

    public bool is_open;

    public void Open()
    {
        this.is_open = true;
        // Active first, because Close leaves the object disabled.
        gameObject.SetActive(true);
        this.backing.DOFade(0.8f, 0.2f);
        this.panel.DOScaleY(1f, 0.2f);
    }

    /// <summary>
    /// The object is turned off only after the backing's fade ends.
    /// </summary>
    public void Close()
    {
        this.is_open = false;
        this.panel.DOScaleY(0f, 0.2f);
        this.backing.DOFade(0f, 0.2f).OnComplete(TurnOff);
    }

    public void TurnOff()
    {
        gameObject.SetActive(false);
    }
}
