/*
 * Plain data record for a purchasable item: an identifier, a price and a name, with an empty
 * constructor for default creation.
 */
using UnityEngine;

public class Item
{
    public string pf_item_id;
    public int price;
    public string name;
    public Item() { }
    public Item(string pf_item_id, int price, string name)
    {
        this.pf_item_id = pf_item_id;
        this.price = price;
        this.name = name;
    }
}
