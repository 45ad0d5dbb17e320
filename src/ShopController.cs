/*
 * Builds the cosmetic shop a short delay after Start: one button prefab per Ship or TrailPackage,
 * split into rocket and trail lists, sorted by price and shown under the Ships tab. Selecting a
 * button updates the remembered skin and trail, then restarts a looping fly-by of the preview
 * player. PlayFabController events refresh the buttons or show popup messages while the shop is
 * enabled. When the shop is destroyed after an equip change, the equipped skin is sent to the
 * server.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using Lean.Localization;
using SVGImporter;
using UnityEngine.SceneManagement;
using System.Collections;

public class ShopController : MonoBehaviour
{
	/// <summary>
	/// Set in Start; ShopItem reaches the controller through this reference.
	/// </summary>
	public static ShopController sc;

	/// <summary>
	/// Filled by GenerateShop and reordered by price in SortItems.
	/// </summary>
	public List<ShopItem> shop_items;	//List to hold information about all available items

      
	public List<GameObject> shop_specific;	//Stores items that are only available or unavailable to devices based on resolution. Ex: Tilt/Drag Controls, Mobiles/Computers
	/// <summary>
	/// Created in GenerateShop; SetRockets and SetTrails iterate both lists, so a category switch
	/// needs the shop generated first.
	/// </summary>
	private List<ShopItem> rockets;
	private List<ShopItem> trails;
	public GameObject item_prefab;
	public Player playerPreview;
	public ShopItem selected_item;
	public ShopItem selected_skin;	//Stores last selected
	public ShopItem selected_trail;	//Stores last selected
	public string category_type;
	public SVGImage rockets_svg;
	public SVGImage trails_svg;
	public TextMeshProUGUI rockets_label;
	public TextMeshProUGUI trails_label;
	public Color32 white;
	public Color32 blue;
	public SVGAsset hollow_hex;
	public SVGAsset solid_hex;
	 

	public AudioClip select_sfx;


	/// <summary>
	/// Only set once the store catalog exists, so sorts made before it loads are redone on the next
	/// call.
	/// </summary>
	public bool sorted = false;	//used to track if the Shop has already been sorted or not. This is to keep the sorting from occurring multiple times.
	/// <summary>
	/// Set by ShopItem.Equip and read in OnDestroy.
	/// </summary>
	public bool changed = false;
	public float trail_time;

	void TempPurchase(){
		string ship = "cb000";
		UnityIAPManager.unityiap_manager.OnPurchaseClicked (ship);
	}

	private void Start()
	{
		sc = this;
		HackStart();
	}
	
	
	public void HackStart()
	{
		StartCoroutine(WaitThenGenerateShop());
	}
	
	IEnumerator WaitThenGenerateShop()
	{
		// Unscaled time, so the 0.3 s delay still ends while timeScale is 0.
		yield return new WaitForSecondsRealtime(0.3f);
		GenerateShop();
	}

    private void OnEnable()
    {
        // Subscriptions are paired with the removals in OnDisable, so a disabled shop receives no
        // store, login or currency events.
        PlayFabController.PlayFabVCPurchase += PopupMessage;
        PlayFabController.PlayFabLogin += PopupMessage;
        PlayFabController.PlayFabStore += AdjustAllVisuals;
		PlayFabController.PlayFabCurrencyUpdate += AdjustAllVisuals;
        
    }

    private void OnDisable()
    {
        PlayFabController.PlayFabVCPurchase -= PopupMessage;
        PlayFabController.PlayFabLogin -= PopupMessage;
        PlayFabController.PlayFabStore -= AdjustAllVisuals;
		PlayFabController.PlayFabCurrencyUpdate -= AdjustAllVisuals;
    }

    private void OnDestroy()
    {
        //Save equipped to server if changes have occured
        if (changed && PlayFabController.playfab_control.logged_in)
		{
	        // Only the equipped skin id is sent; the trail choice is not part of this update.
	        PlayFabController.playfab_control.UpdateSkin(Storage.st.pd.equippedSkin.pf_item_id);
        }
    }

    //Instantiate all items to the shop so they can be visualized
    public void GenerateShop(){
	    print("Generate shop");
	    
	    // Any other cosmetic type is skipped, and each call appends another set of buttons to
	    // shop_items.
	    foreach (var cosmetic in VirtualCurrencyStore.vcs.localCosmetics)
	    {
		    if (cosmetic is Ship || cosmetic is TrailPackage)
		    {
			    GameObject buttonObject = Instantiate(item_prefab, this.transform);
			    ShopItem item = buttonObject.GetComponent<ShopItem>();
			    item.Setup(cosmetic);
			    this.shop_items.Add(item);
		    }
	    }
	    
	    this.rockets = new List<ShopItem>();
	    this.trails = new List<ShopItem>();
	    foreach (var item in this.shop_items)
	    {
		    if (item.item is Ship)
		    {
			    this.rockets.Add(item);
		    }
		    else if (item.item is TrailPackage)
		    {
			    this.trails.Add(item);
		    }
	    }
	    
	    
        // Sort runs before the category switch, so items appear in price order once shown.
        this.SortItems();
		this.SetCategoryRockets();
	    
	    // Find returns null when no button matches the equipped id, and SetSelected later reads
	    // both selected_skin.item and selected_trail.item.
	    this.selected_skin = this.shop_items.Find(i => i.item.pf_item_id == Storage.st.pd.equippedSkin.pf_item_id);
	    this.selected_trail = this.shop_items.Find(i => i.item.pf_item_id == Storage.st.pd.equippedTrailPkg.pf_item_id);
	    this.selected_item = this.selected_skin;
	    
	}

    //Pops information up on the player's screen about what has occured with the item they purchased or the user's login status
    public void PopupMessage(string msg)
    {
        print("PopupMessage");
        // When the popup is closed the message is dropped and the visuals are not refreshed.
        if (Popup.p.popupActive)
        {
            print("Popup Active");
            Popup.p.ShowMessage(msg);
            this.AdjustAllVisualsNoSort();
        }
        else
        {
            print("popup not active");
        }
    }

    //Opens a purchase confirmation on the player's screen
    public void WaitForConfirmation()
	{
        Popup.p.Open();
	}

    //Open a connection loop on the player's screen
    public void WaitForConnection()
    {
        Popup.p.OpenAndConnect();
    }

    //Sets selected skin & updates UI
    public void SetSelected(ShopItem i)
	{
        // Only the previous selection of the same kind is deselected. One whose overlay is BUY is
        // left alone, because DeselectBuyItem clears those itself.
        selected_item = i;
        
        print("Set Selected" + i.name);
		if (i.item is Ship)
		{
			if (selected_skin != null && selected_skin.item_overlay != ShopItem.ITEM_OVERLAY.BUY)
			{
				selected_skin.Deselect();
			}
			selected_skin = i;
		}
		else if (i.item is TrailPackage)
		{
			if (selected_trail != null && selected_trail.item_overlay != ShopItem.ITEM_OVERLAY.BUY)
			{;
				selected_trail.Deselect();
			}
			selected_trail = i;
		}

		print("overlay:" + this.selected_item.item_overlay);
		this.playerPreview.RemoveEquipped();
        // Needs both a remembered skin and a remembered trail, even when only one kind was tapped.
        this.playerPreview.Preview(selected_skin.item, selected_trail.item);
        print("yay7");
        this.PreviewLoop();
		SoundFXController.s.PlaySound (select_sfx);
		
	}

	public void DeselectBuyItem()
	{
		selected_item.Deselect();
		// Resetting the overlay to NONE makes the next tap on this item show the Buy/Equip prompt
		// again.
		this.selected_item.item_overlay = ShopItem.ITEM_OVERLAY.NONE;
	}

	public void UnlockPreviousSelected()
	{
		selected_item.item_overlay = ShopItem.ITEM_OVERLAY.NONE;
		// Re-enables the trigger that ShopItem.Equip disables.
		selected_item.buttonTrigger.enabled = true;
	}
	
	

	/// <summary>
	/// Hides the trails, waits 0.2 s (the length of ShopItem's scale tween), then shows the rockets
	/// and unlocks the tab buttons. The buttons stay locked meanwhile, so two category coroutines
	/// cannot overlap.
	/// </summary>
	IEnumerator SetRockets(){
		
		foreach (ShopItem i in trails)
		{
			i.Hide();
		}
        yield return new WaitForSecondsRealtime(0.2f);
		foreach (ShopItem i in rockets)
		{
			i.Show();
		}
		
		this.EnableCatButtons();

	}
	
	public void SetCategoryRockets()
	{
		this.DisableCatButtons();
		this.category_type = "Ships";
		StartCoroutine(SetRockets());
		// The solid hex marks the active tab and the hollow one the inactive tab; label colours
		// follow the same scheme.
		this.rockets_svg.vectorGraphics = solid_hex;
		this.trails_svg.vectorGraphics = hollow_hex;
		this.rockets_label.color = this.blue;
		this.trails_label.color = this.white;
		
		
	}
	
	
	IEnumerator SetTrails(){
		
		foreach (ShopItem i in rockets)
		{
			i.Hide();
		}
		// Real time, as in SetRockets, so the wait also ends while timeScale is 0.
		yield return new WaitForSecondsRealtime(0.2f);
		foreach (ShopItem i in this.trails)
		{
			i.Show();
		}
		
        this.EnableCatButtons();
	}
	public void SetCategoryTrails()
	{
			DisableCatButtons();
		category_type = "Trails";
		StartCoroutine(SetTrails());
		this.rockets_svg.vectorGraphics = hollow_hex;
		this.trails_svg.vectorGraphics = solid_hex;
		this.rockets_label.color = this.white;
		this.trails_label.color = this.blue;
	}
	
	//adjusts preview of rocket to move in, then out, then gone, then back on screen when a new item is selected
	public void HideRocket()
    {
	    // Killing running tweens first stops an older move from fighting the new one.
	    this.playerPreview.transform.DOKill();
		this.playerPreview.GetComponentInChildren<TrailRenderer>().enabled = false;
		this.playerPreview.GetComponentInChildren<SVGRenderer>().enabled = false;
		this.playerPreview.transform.DOMoveX(-5f, 0.2f);
    }
    /// <summary>
    /// Repeating preview cycle: PreviewLoop hides the renderers and moves to x = -5 in 0.2 s.
    /// SecondLoop shows them and eases to x = 0 over 1 s, and ThirdLoop eases to x = 10 over 1 s
    /// and calls PreviewLoop again. One cycle lasts 2.2 s and repeats until the transform's tweens
    /// are killed.
    /// </summary>
    public void PreviewLoop()
    {
	    // Setting the trail time to 0 at once draws no trail during the jump back; SecondLoop
	    // restores it to 0.5.
	    this.playerPreview.trailRen.DOTime(0, 0);
	    this.playerPreview.transform.DOKill();
	    this.playerPreview.GetComponentInChildren<TrailRenderer>().enabled = false;
		this.playerPreview.GetComponentInChildren<SVGRenderer>().enabled = false;
		this.playerPreview.transform.DOMoveX(-5f, 0.2f).OnComplete(SecondLoop);
    }
    public void SecondLoop()
    {
	    this.playerPreview.trailRen.DOTime(0.5f, 0f);
	    this.playerPreview.GetComponentInChildren<TrailRenderer>().enabled = true;
		this.playerPreview.GetComponentInChildren<SVGRenderer>().enabled = true;
		this.playerPreview.transform.DOMoveX(0f, 1f).SetEase(Ease.OutCirc).OnComplete(ThirdLoop);
    }
    public void ThirdLoop()
    {
		this.playerPreview.transform.DOMoveX(10f, 1f).SetEase(Ease.InCirc).OnComplete(PreviewLoop);
    }
    
    /// <summary>
    /// Same as AdjustAllVisualsNoSort followed by SortItems, which does nothing once sorted is
    /// true.
    /// </summary>
    public void AdjustAllVisuals()
    {
	    foreach (var item in shop_items)
	    {
		    item.AdjustVisuals();
	    }

	    SortItems();
    }
    
    public void AdjustAllVisualsNoSort()
    {
        foreach (var item in shop_items)
        {
            item.AdjustVisuals();
        }
    }

    //Ensure shop is sorted cheapest to most expensive, with pack exclusive and squad exclusive items placed last
    public void SortItems()
    {
        if (this.sorted)
            return;

        // List.Sort is not stable, so items with equal prices may swap places. Sibling indices are
        // then set to match the list order.
        this.shop_items.Sort((ShopItem x, ShopItem y) => x.item.price.CompareTo(y.item.price));
	    for (int i = 0; i < this.shop_items.Count; i++)
	    {
		    this.shop_items[i].transform.SetSiblingIndex(i);
	    }

        
	    
	    // Only the transforms move; shop_items keeps its price order. Example: prices 0, 50
	    // (pack-exclusive), 100 display as 0, 100, 50.
	    var packExclusives = this.shop_items.FindAll(si => si.item.is_pack_exclusive == true);
	    foreach (var item in packExclusives)
	    {
		    item.transform.SetAsLastSibling();
	    }

	    // Moved after the pack exclusives, so an item flagged as both ends up among the squad
	    // items.
	    var squadExclusives = this.shop_items.FindAll(si => si.item.is_squad_exclusive == true);
	    foreach (var item in squadExclusives)
	    {
		    item.transform.SetAsLastSibling();
	    }
	    
	    
        if (VirtualCurrencyStore.vcs.Catalog != null)
            this.sorted = true;

        
    }

	public void OpenMainMenu(){
	    Controller.c.LoadScene("Menu", SceneManager.GetActiveScene().name);
	}

    public void LoadPreviousScene()
    {
		Controller.c.LoadScene("Menu", SceneManager.GetActiveScene().name);
    }

    public void SquadUnlock()
    {
       
    }

	private void DisableCatButtons()
	{
		print("disable cat buttons");
		// The category tabs respond through EventTriggers, so disabling them blocks taps while a
		// switch coroutine runs.
		this.rockets_svg.gameObject.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
		this.trails_svg.gameObject.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
	}
	
	private void EnableCatButtons()
	{
		print("enable cat buttons");
		this.rockets_svg.gameObject.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = true;
		this.trails_svg.gameObject.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = true;
	}
	
	
}
