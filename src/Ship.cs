/*
 * Ship is a CosmeticItem whose constructors fill in the id, name and owned flag, plus either the
 * pack-exclusive flag or the squad-exclusive flag with its unlock count.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Ship : CosmeticItem
{
    public Ship()
    {
        
    }
    
    public Ship(string id, string name,bool owned)
    {
	  
		this.pf_item_id = id;
        this.item_name = name;
        this.is_owned = owned;
    }

    public Ship(string id, string name, bool owned, bool pack_exclusive)
    {
      
        this.pf_item_id = id;
        this.item_name = name;
        this.is_owned = owned;
        this.is_pack_exclusive = pack_exclusive;
    }

	/// <summary>
	/// squad_count is the friends-list size ShopItem checks before a free squad unlock.
	/// </summary>
	public Ship(string id, string name, bool owned, bool squad_exclusive, int squad_count)
	{
        
		this.pf_item_id = id;
		this.item_name = name;
		this.is_owned = owned;
		this.is_squad_exclusive = squad_exclusive;
		this.squad_unlock_count = squad_count;
	}

	
}
