/*
 * Awake stores a static handle; RefreshUI copies gift_message into gift_text, so the message must
 * be set first.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// The daily gift panel's text.
/// </summary>
public class DailyGiftController : MonoBehaviour
{
    public static DailyGiftController dailyGiftControl;

    public TextMeshProUGUI gift_text;
    public string gift_message;

    void Awake()
    {
        dailyGiftControl = this;
    }

    public void RefreshUI()
    {
        this.gift_text.text = this.gift_message;
    }
}
