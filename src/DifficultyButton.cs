using DG.Tweening;
using TMPro;
using UnityEngine;

/// <summary>
/// One sector tab of the level select; the selected one is enlarged and its label fully opaque.
/// </summary>
public class DifficultyButton : MonoBehaviour
{
    public Difficulty difficulty;

    //Where LevelSelect slides its panel when this sector is shown
    public float slide_pos_x;

    public TextMeshProUGUI label;

    public void Activate()
    {
        transform.DOScale(1.2f, 0.2f);
        this.label.DOFade(1f, 0.2f);
    }

    public void Deactivate()
    {
        transform.DOScale(1f, 0.2f);
        this.label.DOFade(0.5f, 0.2f);
    }
}
