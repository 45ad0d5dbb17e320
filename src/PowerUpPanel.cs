/*
 * Drop-down panel for buying power-ups with gems during endless mode. PowerUpUI starts a purchase
 * and stores the item id in powerupID. While enabled, the panel listens for the PlayFab purchase
 * result, and on success it disables that item, refreshes the gem total and spawns the power-up
 * into the inactive list. Open and Close animate size, backing fade and the toggle arrow, and the
 * closing flag plus CloseCo keep a close from running twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SVGImporter;
using DG.Tweening;
using TMPro;
using PlayFab.ClientModels;
using Lean.Localization;

public class PowerUpPanel : MonoBehaviour
{
    public static PowerUpPanel pupPanel;
    public TextMeshProUGUI player_gem_count;

    public List<GameObject> powerups;

    public string powerupID = string.Empty;

    public SVGImage backing;
    public RectTransform panel;
    public bool is_open;

    public AudioClip open_sfx;
    public AudioClip close_sfx;

    public RectTransform toggle_button;

    public bool hidden;

    private bool closing;

    // Start is called before the first frame update
    void Start()
    {
        pupPanel = this;
    }

    void OnEnable()
    {
        // Subscribed only while enabled, and OnDisable removes it, so a disabled panel gets no
        // purchase results.
        PlayFabController.PlayFabVCPurchase += PopupMessage;
    }

    void OnDisable()
    {
        PlayFabController.PlayFabVCPurchase -= PopupMessage;
    }

    private void Update()
    {
        // Runs every frame while the player moves, each time starting a new 0.2 s tween of the
        // panel's y to -200.
        if (!hidden && Player.p.current_state == Player.State.MOVING)
        {
            panel.DOAnchorPosY(-200, 0.2f);
        }
    }


    public void PopupMessage(string msg)
    {
        if (Popup.p.popupActive)
        {
            Popup.p.ShowMessagePowerup(msg);
            // Only this exact message counts as success; any other text is just shown.
            if (msg == "Successful Purchase!")
            {
                foreach (GameObject i in powerups)
                {
                    if (i.GetComponent<PowerUpUI>().pf_item_id == powerupID)
                    {
                        i.GetComponent<PowerUpUI>().DisablePurchase();
                    }
                }

                this.player_gem_count.text = Storage.st.pd.GetTotalGemsCurrency().ToString();

                // Matched by the id PowerUpUI.Purchase stored before the request was sent.
                var f = EndlessController.ec.buyablePowerups.Find(pup => pup.pf_item_id == powerupID);
                EndlessController.ec.playerInactivePowerups.Add(Player.p.powerup_handler.SpawnPowerUp(f));
            }
        }
        else
        {
            print("popup not active");
        }
    }

    public void Toggle()
    {
        if (is_open)
        {
            Close();
        }
        else
        {
            Open();
        }
    }

    public void Open()
    {
        if (!is_open)
        {
            this.player_gem_count.text = Storage.st.pd.GetTotalGemsCurrency().ToString();
            this.backing.enabled = true;
            backing.DOFade(0.8f, 0.4f);
            // The rotation adds to the current one, so Open's +90 and Close's -90 cancel out over
            // a full cycle.
            toggle_button.DORotate(Vector3.forward * 90, 0.2f, RotateMode.LocalAxisAdd);
            panel.DOSizeDelta(new Vector2(440, 285), 0.4f);
            is_open = true;
            SoundFXController.s.PlaySound(open_sfx);
        }
    }

    public void Close()
    {
        if (is_open && !closing)
        {
            closing = true;
            backing.DOFade(0f, 0.2f);
            toggle_button.DORotate(Vector3.forward * -90, 0.2f, RotateMode.LocalAxisAdd);
            // Height drops from 285 to 6 while width stays 440, leaving a thin strip.
            panel.DOSizeDelta(new Vector2(440, 6), 0.4f);
            SoundFXController.s.PlaySound(close_sfx);
            StartCoroutine(CloseCo());
        }
    }

    /// <summary>
    /// is_open stays true until the 0.5 s real-time wait ends, and closing keeps Toggle during that
    /// time from calling Close again; the wait runs while timeScale is 0.
    /// </summary>
    public IEnumerator CloseCo()
    {
        yield return new WaitForSecondsRealtime(0.5f);
        is_open = false;
        closing = false;
        this.backing.enabled = false;
        EndlessController.ec.StartFromPanel();
    }
}
