using UnityEngine;

/// <summary>
/// The bar along the top of the menus, holding the profile tab among its other tabs.
/// </summary>
public class TopBar : MonoBehaviour
{
    public static TopBar tb;

    public RectTransform profile_tab;

    void Awake()
    {
        tb = this;
    }

    /// <summary>
    /// The last sibling is drawn last, so the profile tab shows over the other tabs.
    /// </summary>
    public void ToggleProfileFront()
    {
        this.profile_tab.SetAsLastSibling();
    }
}
