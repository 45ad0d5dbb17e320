using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Lean.Localization;
using UnityEngine.SceneManagement;
using DG.Tweening;
using SVGImporter;
using TMPro;

//This class is instantiated as a prefab in the Shop Canvas, it represents an item in the Shop UI.
public class ShopItem : MonoBehaviour
{
    //Holds the basic item to be accessed by this object in the Shop
    public CosmeticItem item;

    //This SVG icon is set in code
    public SVGImage icon;

    //This is the background of the icon. It is adjusted in color based on the shop_item status (owned, buyable, pack_exclusive, etc.)
    public SVGImage box;
    
    public TextMeshProUGUI price;

    //These are enabled or disabled in code based on certain information from the item instance
    public RectTransform freeLabel;
    /// <summary>
    /// Its Y scale acts as the overlay: 1 shows BUY or EQUIP and 0 hides it.
    /// </summary>
    public RectTransform buyEquipButton;
    public bool selected;
    public ITEM_OVERLAY item_overlay;
    public Image be_grad;
    public Image be_back;
    public TextMeshProUGUI be_text;
    public Color32 owned_color;
    public Color32 equipped_color;
    public Color32 exclusive_color;
    public Color32 buy_grad_color;
    public Color32 buy_back_color;
    public Color32 equip_grad_color;
    public Color32 equip_back_color;
    
    public AudioClip equip_sfx;
    public EventTrigger buttonTrigger;

    

   

    // Use this for initialization
    void Start()
    {
        this.buttonTrigger = GetComponent<EventTrigger>();
    }

    /// <summary>
    /// Also removes the squad handler, so a disabled item does not get a reward result.
    /// </summary>
    private void OnDisable()
    {
        PlayFabController.SquadRewardCollected -= SquadUnlock;
    }

    //Squad Unlock sets up the button press to Connect and unlock the rocket, else it reports it as a squad exclusive item the player must work toward
    //Pack Exclusive item informs the player the item cannot be individually purchased, that they must get the pack

    //Instantiate the object and set the item to be accessed from it
	public void Setup(CosmeticItem i)
	{
		this.item = i;
		// The icon is looked up by PlayFab item id; if no name matches, the icon is null.
		this.icon.vectorGraphics = Controller.c.icons.Find(x => x.name == this.item.pf_item_id);
		this.gameObject.name = "Item" + this.item.item_name;
		this.AdjustVisuals();
    }

    public void Hide()
    {
        // Ignoring the layout while scaling down lets the other items close the gap right away.
        this.gameObject.GetComponent<UnityEngine.UI.LayoutElement>().ignoreLayout = true;
        this.gameObject.transform.DOScale(0, 0.2f);
    }

    public void Show()
    {
        this.gameObject.GetComponent<UnityEngine.UI.LayoutElement>().ignoreLayout = false;
        this.gameObject.transform.DOScale(1, 0.2f);
    }

    private bool IsEquipped()
    {
	    if (this.item is Ship)
	    {
		    if (this.item.pf_item_id == Storage.st.pd.equippedSkin.pf_item_id)
		    {
			    return true;
		    }
	    }
	    else if (this.item is TrailPackage)
	    {
		    if (this.item.pf_item_id == Storage.st.pd.equippedTrailPkg.pf_item_id)
		    {
			    return true;
		    }
	    }

	    return false;
    }

    public void AdjustVisuals()
    {
        // The checks run in order, so an owned item always counts as owned even if it is also pack
        // or squad exclusive.
        if (this.item.is_owned)
        {
            this.price.gameObject.SetActive(false);
            this.freeLabel.gameObject.SetActive(false);
            this.box.color = this.owned_color;

            if (IsEquipped())
            {
	            this.box.color = this.equipped_color;
            }

        }
        else if (this.item.is_pack_exclusive)
        {
            this.price.gameObject.SetActive(false);
            this.box.color = this.exclusive_color;
        }
        else if (this.item.is_squad_exclusive)
        {
            this.price.gameObject.SetActive(false);
            this.box.color = this.exclusive_color;
        }
        else if (PlayFabController.playfab_control.logged_in)
        {
            if (this.item.price == 0)
            {
                this.price.gameObject.SetActive(false);
                this.freeLabel.gameObject.SetActive(true);
            }
            else
            {
                this.price.text = this.item.price.ToString();
           
                
            }
        }
        else
        {
            // Shown when not logged in, because the price cannot be known without a login.
            this.price.text = "N/A";
          	
        }

        // A longer price string, such as the five-digit case "10000" or more, is moved right by 10
        // so it still fits.
        if (this.price.text.Length >= 6)
        {
            this.price.rectTransform.DOAnchorPosX(10f, 0.1f);
        }
    }

    //Handles behavior when the item is selected
    public void OnSelected()
    {
        //If the last selected item is not this item, disable the overlay which shows a BUY or EQUIP button on the skin
        if (ShopController.sc.selected_item != this)
        {
            ShopController.sc.UnlockPreviousSelected();
        }

        //If item is player's active item, keep the overlay hidden and call SetSelected
        if (IsEquipped())
		{
			ShopController.sc.SetSelected(this);
		}
		else
		{
			//If the overlay is hidden in this instance, meaning a BUY or EQUIP hasn't been prompted yet
			if (this.item_overlay == ITEM_OVERLAY.NONE)
			{
                if (this.item.is_pack_exclusive && !this.item.is_owned)
                {
                    ShopController.sc.SetSelected(this);
                    FindObjectOfType<BundlePanel>().notif_rect.DOScale(1, 0.2f);
                    Controller.c.bundleNotification = false;

                    if (this.item is Ship)
                        FindObjectOfType<InfoBox>().Open(LeanLocalization.GetTranslationText("Only available in a pack"), LeanLocalization.GetTranslationText(this.item.item_name + " Rocket"), false);
                    if (this.item is TrailPackage)
	                    FindObjectOfType<InfoBox>().Open(LeanLocalization.GetTranslationText("Only available in a pack"), LeanLocalization.GetTranslationText(this.item.item_name + " Trail"), false);
                }
                else if (this.item.is_squad_exclusive && !this.item.is_owned)
                {
                    ShopController.sc.SetSelected(this);
                    //Check to see if the player has the required squad, else show them a message telling them what the squad requirement is. Squad unlock is triggered through route: ShopItem(SquadUnlock) -> PlayFabController.FreeVirtual -> InCloudScript ->PlayFabController.playfab_control.FreeVirtual -> Popup.ShowFreeMessage(SquadUnlock)
                    if (PlayFabController.playfab_control.friends_list != null)
                    {
                        if (PlayFabController.playfab_control.friends_list.Count >= this.item.squad_unlock_count)
                        {
                            // Subscribes before asking the server, and SquadUnlock removes itself,
                            // so one result fires once.
                            PlayFabController.SquadRewardCollected += SquadUnlock;
                            PlayFabController.playfab_control.FreeVirtual(PlayFabController.VCURRENCY.CR, this.item.pf_item_id, 0);
                        }
                        else
                        {
                            string title = LeanLocalization.GetTranslationText(this.item.item_name);
                            string body;
                            // The localized text uses '#' where the count goes; the count is
                            // inserted between the two parts. If the text has no '#', index 1 does
                            // not exist.
                            string[] squad_string = LeanLocalization.GetTranslationText("Unlocked with a squad of 3").Split('#');
                            if (squad_string[1] == string.Empty)
                                body = squad_string[0] + " " + this.item.squad_unlock_count;
                            else
                            {
                                body = squad_string[0] + " " + this.item.squad_unlock_count + " " + squad_string[1];
                            }
                            
                            FindObjectOfType<InfoBox>().Open(body, title, false);
                        }
                    }
                }
                else
                {
                    this.SetBuyEquipButton();
                    ShopController.sc.SetSelected(this);
                }
			}
			//Else if the overlay is an EQUIP button prompt
			else if (this.item_overlay == ITEM_OVERLAY.EQUIP)
			{
				this.Equip();
				ShopController.sc.SetSelected(this);
			}
			else if (this.item_overlay == ITEM_OVERLAY.BUY)
			{
				this.OpenConfirmation();
			}
		}
    }

    public void SetBuyEquipButton()
    {
        if (this.item.is_owned)
        {
	        LocalizationController.loc.SetText(this.be_text, LeanLocalization.GetTranslationText("Equip?"));
        	this.be_back.color = this.equip_back_color;
	        this.be_grad.color = this.equip_grad_color;
            this.item_overlay = ITEM_OVERLAY.EQUIP;
        }
        else
        {
	        LocalizationController.loc.SetText(this.be_text, LeanLocalization.GetTranslationText("Buy?"));
	        this.be_back.color = this.buy_back_color;
            this.be_grad.color = this.buy_grad_color;
            this.item_overlay = ITEM_OVERLAY.BUY;
        }
        
		this.buyEquipButton.DOScaleY(1, 0.2f);
    }

    public void Deselect()
    {
        print("deselected" + this.item.item_name);
		this.buyEquipButton.DOScaleY(0, 0.1f);
		this.selected = false;
    }

    public void OpenConfirmation()
    {
        FindObjectOfType<InfoBox>().Open(LeanLocalization.GetTranslationText("Are you sure you would like to purchase?"), LeanLocalization.GetTranslationText("Buy?"), true);
        // Both handlers are removed in Purchase and DeclinePurchase, so each prompt is handled
        // once.
        InfoBox.confirm += this.Purchase;
		InfoBox.decline += this.DeclinePurchase;
    }

	public void DeclinePurchase()
	{
		InfoBox.confirm -= this.Purchase;
		InfoBox.decline -= this.DeclinePurchase;
		ShopController.sc.DeselectBuyItem();
	}

    //Starts a purchase process based on a conditional hierarchy
    public void Purchase()
    {
		InfoBox.confirm -= this.Purchase;
        InfoBox.decline -= this.DeclinePurchase;
		ShopController.sc.DeselectBuyItem();

        //If the player isn't logged in, show the connection popup and log in
        if (PlayFabController.playfab_control.logged_in == false)
        {
            print("not logged in -- purchase");
            ShopController.sc.WaitForConnection();
            PlayFabController.playfab_control.LoginWithDeviceID(false);
        }
        //Else if the player has enough credits, purchase the item with virtual currency
        else if (Storage.st.pd.currency >= this.item.price)
        {
            ShopController.sc.WaitForConfirmation();
            PlayFabController.playfab_control.PurchaseWithVirtual(PlayFabController.VCURRENCY.CR, this.item.pf_item_id, this.item.price, PlayFabController.GA_EVENT_ITEMTYPE.cosmeticPurchase);
        }
        //Else the player doesn't have enough credits, display the NotEnoughCredits screen
        else
        {
            Popup.p.DisplayNotEnoughCredits();
        }
    }

    //Handles behavior for equipping an item
    public void Equip()
    {
        this.item_overlay = ITEM_OVERLAY.NONE;
		// The trigger stays off until another item is picked, via UnlockPreviousSelected, so an
		// equipped item cannot be tapped again.
		this.buttonTrigger.enabled = false;
		SoundFXController.s.PlaySound (equip_sfx, 0.5f, 1f);
		Storage.st.pd.SetCosEquipped (this.item.pf_item_id);
        ShopController.sc.AdjustAllVisualsNoSort();
	    ShopController.sc.changed = true;
    }

	public void SquadUnlock(bool success)
	{
        PlayFabController.SquadRewardCollected -= SquadUnlock;
		if (success)
		{
			FindObjectOfType<InfoBox>().Open(LeanLocalization.GetTranslationText("Unlocked!"), string.Empty, false);
			this.Equip();
		}
		else
			FindObjectOfType<InfoBox>().Open(LeanLocalization.GetTranslationText("No Connection"), LeanLocalization.GetTranslationText("Error"), false);
	}

  

    public enum ITEM_OVERLAY {NONE, EQUIP, BUY};
}
