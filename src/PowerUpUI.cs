/*
 * One buyable power-up button. Setup shows the price of the catalog item matching pf_item_id, and
 * OpenConfirmation asks for confirmation through InfoBox. Purchase then checks gems and login
 * before asking PlayFabController to buy the item. PowerUpPanel calls DisablePurchase on success.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using SVGImporter;
using UnityEngine.EventSystems;
using PlayFab;
using PlayFab.ClientModels;
using Lean.Localization;

public class PowerUpUI : MonoBehaviour
{
    public CosmeticItem cosmetic_item;

    public string pf_item_id;

    public SVGImage gem;
    public TextMeshProUGUI price;

    // Start is called before the first frame update
    void Start()
    {
        Setup();
    }

    public void Setup()
    {
        cosmetic_item = Storage.st.pd.cosmeticItemList.Find(i => i.pf_item_id == pf_item_id);
        price.text = cosmetic_item.price.ToString();
    }

    public void OpenConfirmation()
    {
        FindObjectOfType<InfoBox>().Open(LeanLocalization.GetTranslationText("Are you sure you would like to purchase?"), LeanLocalization.GetTranslationText("Buy?"), true);
        // InfoBox.confirm and decline are shared static events, so both handlers remove both
        // subscriptions on either answer and so don't fire on a later dialog.
        InfoBox.confirm += Purchase;
        InfoBox.decline += DeclinePurchase;
    }

    public void DeclinePurchase()
    {
        InfoBox.confirm -= Purchase;
        InfoBox.decline -= DeclinePurchase;
    }

    public void Purchase()
    {
        InfoBox.confirm -= Purchase;
        InfoBox.decline -= DeclinePurchase;

        // This checks the local gem count: 40 gems against a price of 50 shows the not-enough-gems
        // popup and stops.
        if(Storage.st.pd.gems < cosmetic_item.price)
        {
            Popup.p.DisplayNotEnoughGems();
            return;
        }

        if (!PlayFabController.playfab_control.logged_in)
        {
            print("not logged in -- purchase");
            // When not logged in, only a login is started, and the player has to buy again
            // afterwards.
            PlayFabController.playfab_control.LoginWithDeviceID(false);
        }
        else
        {
            Popup.p.Open();
            PowerUpPanel.pupPanel.powerupID = pf_item_id;

            PlayFabController.playfab_control.PurchaseWithVirtual(PlayFabController.VCURRENCY.GE, cosmetic_item.pf_item_id, cosmetic_item.price, PlayFabController.GA_EVENT_ITEMTYPE.cosmeticPurchase);
        }
    }

    public void DisablePurchase()
    {
        GetComponent<EventTrigger>().triggers.Clear();

        gem.DOFade(0, 0.4f);
        price.DOFade(0, 0.4f);
    }
}
