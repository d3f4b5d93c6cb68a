using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The attack items one side has won and not used yet, by item id. A Quantity item gains one use
/// per winning pay line, dealing that line's value; an AttackValue item keeps a single use whose
/// damage grows by each line's value. Each item with uses gets a button from the EnergyBarHandler.
/// </summary>
public class AttackItemInventory
{
	private Dictionary<string, List<InventoryItemDO>> items = new Dictionary<string, List<InventoryItemDO>> ();

	public void addItem (EnergyBarHandler handler, SlotItemDO item, int payLine)
	{
		float damage = item.getUsageValue (payLine);
		List<InventoryItemDO> uses;
		bool isNew = !items.TryGetValue (item.itemId, out uses);
		if (isNew)
		{
			uses = new List<InventoryItemDO> ();
			items [item.itemId] = uses;
		}

		if (item.attackType == GPC.AttackItemType.AttackValue && uses.Count > 0)
			uses [0].damage += damage;
		else
			uses.Add (new InventoryItemDO (damage));

		if (isNew)
			handler.addButtonUi (item, uses.Count);
		else
			handler.updateButtonUi (item, uses.Count);
	}

	/// <summary>
	/// Takes one use; the item's button goes when its last use is taken. Null when none is held.
	/// </summary>
	public InventoryItemDO useItem (EnergyBarHandler handler, SlotItemDO item)
	{
		List<InventoryItemDO> uses;
		if (!items.TryGetValue (item.itemId, out uses))
			return null;

		InventoryItemDO used = uses [0];
		uses.RemoveAt (0);
		if (uses.Count == 0)
		{
			items.Remove (item.itemId);
			handler.removeButtonUi (item);
		}
		else
			handler.updateButtonUi (item, uses.Count);
		return used;
	}

	public void printInventory ()
	{
		foreach (KeyValuePair<string, List<InventoryItemDO>> entry in items)
			Debug.Log ("Inventory " + entry.Key + ": " + string.Join (", ", entry.Value));
	}
}
