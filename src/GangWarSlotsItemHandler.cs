/*
 * Fills one store entry from a SlotItemDO and its weapon info: the sprite, the name, the first
 * usage value, a type label, and either a coin price or Purchased with a green tint. A click sends
 * the cached item back to the store controller, and enableCollider and disableCollider switch this
 * entry's clicks on and off.
 */
using UnityEngine;

public class GangWarSlotsItemHandler : MonoBehaviour 
{
	[SerializeField]
	private GangWarSlotsStoreController storeHandler;
	[SerializeField]
	private tk2dSprite item;
	[SerializeField]
	private TextMesh cost;
	[SerializeField]
	private TextMesh name;
	[SerializeField]
	private TextMesh pay3Val;
	[SerializeField]
	private TextMesh pay4Val;
	[SerializeField]
	private TextMesh pay5Val;


    private GPC.ItemType type;
	private bool isPurchased = false;

	private SlotItemDO cachedSelf;

	public void SetupItem(SlotItemDO itemInfo)
	{
		WeaponInfo wep = Constants.GetItemInfo(itemInfo.itemId);
		
		int weaponCoinPrice = (int)wep.buyingAmount;
		// An item counts as purchased when its weapon count is above zero.
		isPurchased = wep.count > 0;
		
		cachedSelf = itemInfo;
		type = itemInfo.type;

		item.SetSprite(itemInfo.itemId);
		name.text = itemInfo.optionalName;
		// Only the first usage value is shown, cut to a whole number by the int cast.
		pay4Val.text = ((int)itemInfo.usageValue[0]).ToString();
		pay5Val.text = getTypePostFix(type);
		
		if(isPurchased)
		{
			cost.text = "Purchased";
			GetComponent<tk2dSprite>().color = new Color(70 /255f, 1f, 120 /255f);
		}
		else
		{
			cost.text = weaponCoinPrice.ToString() + " Coins";
			GetComponent<tk2dSprite>().color = Color.white;
		}
	}

	public void enableCollider()
	{
		GetComponent<BoxCollider>().enabled = true;
	}
	
	public void disableCollider()
	{
		GetComponent<BoxCollider>().enabled = false;
	}

	private void onItemClicked()
	{
		storeHandler.onItemClicked(cachedSelf);
	}

	private string getTypePostFix(GPC.ItemType t)
	{
		switch(t)
		{
		case GPC.ItemType.attack:return "Attack";
		case GPC.ItemType.defense:return "Def";
		case GPC.ItemType.energy:return "Energy";
		case GPC.ItemType.health:return "Integrity";
			
		}
		return "Attack";
	}
}
