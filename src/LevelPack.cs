/*
 * A purchasable level pack: a cosmetic item that also records which difficulty and pack number it
 * unlocks, all set through the constructor's arguments.
 */
using UnityEngine;

[System.Serializable]
public class LevelPack : CosmeticItem {
    public Difficulty packDifficulty;
    public int packNumber;

    public LevelPack() {

    }

    public LevelPack(string id, string name, bool owned, Difficulty packDifficulty, int packNumber, int price) {
        this.pf_item_id = id;
        this.item_name = name;
        this.is_owned = owned;
        this.packDifficulty = packDifficulty;
        this.packNumber = packNumber;
        this.price = price;
    }
}
