using TMPro;
using UnityEngine;

/// <summary>
/// The player's squad: the friends the server knows. It fills itself once; clearing has_setup
/// makes the next Setup fill it again.
/// </summary>
public class SquadPanel : MonoBehaviour
{
    public TextMeshProUGUI squad_count;

    public bool has_setup;

    /// <summary>
    /// The flag's meaning is not known: its one caller, ProfilePanel.RefreshData, passes false,
    /// and it changes nothing here. No friends list yet counts as a squad of 0.
    /// </summary>
    public void Setup(bool flag)
    {
        if (this.has_setup)
        {
            return;
        }

        int count = 0;
        if (PlayFabController.playfab_control.friends_list != null)
        {
            count = PlayFabController.playfab_control.friends_list.Count;
        }

        print("Squad of " + count);
        this.squad_count.text = count.ToString();
        this.has_setup = true;
    }
}
