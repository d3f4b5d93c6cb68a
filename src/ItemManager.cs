/*
 * A singleton that keeps one list of slot items per item type and looks items up by id. The last
 * ItemManager to run Awake becomes Instance, and it is kept across scene loads. getItem works out
 * the type from the text of the id, then searches only that type's list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ItemManager : MonoBehaviour 
{
    public List<SlotItemDO> attack, defense, health, energy , coin;

    public static ItemManager Instance { get; private set; }
	
    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// ItemType.none, or any value without a case, returns null.
    /// </summary>
    public List<SlotItemDO> getTypeList(GPC.ItemType itemType)
    {
        switch(itemType)
        {
            case GPC.ItemType.attack: return attack;
            case GPC.ItemType.defense: return defense;
            case GPC.ItemType.health: return health;
            case GPC.ItemType.energy: return energy;
            case GPC.ItemType.coin: return coin;
        }

        return null;
    }

    /// <summary>
    /// Example: "energy_2" resolves to energy, then Find returns the first entry whose itemId
    /// equals it exactly, or null if there is none. An id containing no type name returns null.
    /// </summary>
    public SlotItemDO getItem(string id)
    {
        GPC.ItemType type = getItemType(id);

        switch (type)
        {
            case GPC.ItemType.attack: return attack.Find(i => i.itemId.Equals(id));
            case GPC.ItemType.defense: return defense.Find(i => i.itemId.Equals(id));
            case GPC.ItemType.health: return health.Find(i => i.itemId.Equals(id));
            case GPC.ItemType.energy: return energy.Find(i => i.itemId.Equals(id));
            case GPC.ItemType.coin: return coin.Find(i => i.itemId.Equals(id));
        }

        return null;
    }

    /// <summary>
    /// The checks run in a fixed order and are case-sensitive. An id containing both "attack" and
    /// "coin" resolves to attack, and "Attack_1" matches no type. A null name throws.
    /// </summary>
    GPC.ItemType getItemType(string name)
    {
        if (name.Contains(GPC.ItemType.attack.ToString()))
            return GPC.ItemType.attack;
        else if (name.Contains(GPC.ItemType.defense.ToString()))
            return GPC.ItemType.defense;
        else if (name.Contains(GPC.ItemType.health.ToString()))
            return GPC.ItemType.health;
        else if (name.Contains(GPC.ItemType.energy.ToString()))
            return GPC.ItemType.energy;
        else if (name.Contains(GPC.ItemType.coin.ToString()))
            return GPC.ItemType.coin;

        return GPC.ItemType.none;
    }
}
