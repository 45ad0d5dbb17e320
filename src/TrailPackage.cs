/*
 * Trail cosmetic item. Its constructors only copy the id, name, owned flag and, in the
 * four-argument form, the pack-exclusive flag into the inherited CosmeticItem fields.
 * Player.Preview switches the ship's trail on whenever a trail is passed.
 */
using System;

[Serializable]
public class TrailPackage : CosmeticItem
{
    public TrailPackage()
    {

    }

    public TrailPackage(string id, string name, bool owned)
    {
        this.pf_item_id = id;
        this.item_name = name;
        this.is_owned = owned;
    }

    /// <summary>
    /// Pack-exclusive trail, as Ship's pack-exclusive constructor.
    /// </summary>
    public TrailPackage(string id, string name, bool owned, bool pack_exclusive)
    {
        this.pf_item_id = id;
        this.item_name = name;
        this.is_owned = owned;
        this.is_pack_exclusive = pack_exclusive;
    }
}
