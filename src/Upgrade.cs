/*
 * Serializable cosmetic item that adds a stat modifier and the stat it applies to. The constructor
 * fills the inherited id, name and ownership fields directly.
 */
using System;

[Serializable]
public class Upgrade : CosmeticItem
{
    public float stat_modifier;

    public enum UPGRADE_TYPE{
        SPEED,
        ST_CAPACITY,
        ST_RECHARGE,
        ST_DENSITY
    }

    public UPGRADE_TYPE upgrade_type;

    public Upgrade(string id, string name, bool owned, float stat_modifier, UPGRADE_TYPE upgrade_type){
        this.pf_item_id = id;
        this.item_name = name;
        this.is_owned = owned;
        this.stat_modifier = stat_modifier;
        this.upgrade_type = upgrade_type;
    }
}
