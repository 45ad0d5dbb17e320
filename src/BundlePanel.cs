using UnityEngine;

/// <summary>
/// The shop's bundle panel; the shop scales its notification marker up when a pack-only item is
/// tapped.
/// </summary>
public class BundlePanel : MonoBehaviour
{
    public RectTransform notif_rect;
}
