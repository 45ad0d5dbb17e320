using System;

/// <summary>
/// Base of every item the player can own; the field names are the keys in saved sd.json files.
/// </summary>
[Serializable]
public class CosmeticItem
{
    public string pf_item_id;
    public string item_name;
    public bool is_owned;
    public int price;
    public bool is_pack_exclusive;
    public bool is_squad_exclusive;
    public int squad_unlock_count;

    public CosmeticItem()
    {

    }

    public CosmeticItem(string id, string name, bool owned, int price)
    {
        this.pf_item_id = id;
        this.item_name = name;
        this.is_owned = owned;
        this.price = price;
    }
}
