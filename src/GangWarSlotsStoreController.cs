/*
 * Runs the equip store flow. Clicking an item that is not unlocked checks coins and buys it from
 * the server. Clicking an owned item that is not yet equipped enters slot selection, and picking a
 * slot equips it. Slot selection turns on the pulse animation and parent collider only for slots
 * that fit the item's type. itemTypeChanged ends slot selection, and itemToUse carries the last
 * clicked item to onSlotSelected.
 */
using UnityEngine;

public class GangWarSlotsStoreController : MonoBehaviour 
{
	private const string MESSAGE_DEFAULT = "Select an item to Purchase or Equip";
	private const string MESSAGE_PURCHASING = "Purchasing";
	private const string MESSAGE_CHOOSE_SLOT = "Select a slot to place item";
	private const string MESSAGE_ALREADY_EQIPPED = "Item already Equipped";

	[SerializeField]
	private GangWarSlotsStoreItemsController itemsController;
	[SerializeField]
	private TextMesh message;
	
	[SerializeField]
	private tk2dSprite[] slotEquipment;
	
	private SlotItemDO itemToUse;

    void Start()
    {
        foreach (slotsBo slot in Constants.CachedServerData_Slots)
        {
            // Server slot numbers are 1-based: slot 1 maps to slotEquipment[0].
            slotEquipment[slot.slot - 1].SetSprite(slot.Itemname);
        }
    }
	public void onItemClicked(SlotItemDO itemInfo)
	{
		bool isPurchased = Constants.getIsItemUnLocked(itemInfo.itemId);
		int slot;
		bool isEquipped = Constants.getIsItemEquipped(itemInfo.itemId, out slot);

		// This is stored before branching, so even an equipped or unaffordable click replaces the
		// pending item.
		itemToUse = itemInfo;
		if(isPurchased)
		{
			if (isEquipped)
			{
				message.text = MESSAGE_ALREADY_EQIPPED;
			}
			else
			{
				message.text = MESSAGE_CHOOSE_SLOT;
				// Item colliders stay off until a slot is picked or itemTypeChanged runs, so no
				// other item can be clicked during selection.
				itemsController.disableCollider();
				playScaleAnimation(itemInfo.type);
				GangWarSlots_TutorialUI.ActionPerformed();
                GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "Equip" + itemInfo.type.ToString() + "Item" + itemInfo.itemId);
            }
		}
		else
		{
			message.text = MESSAGE_PURCHASING;
			WeaponInfo wep = Constants.GetItemInfo(itemInfo.itemId);
			GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "Purchase" + itemInfo.type.ToString() + "Item" + itemInfo.itemId);
			// Coins are checked locally first; the server can still refuse with
			// StoreNotEnoughGold, which the callback handles.
			if(Constants.getPlayerCoins() >= (int)wep.buyingAmount)
			{
				ItemPurchaseServerCall(wep, itemInfo);
				itemsController.disableCollider();
			}
			else
			{
                GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "PurchaseFail");
                GenericMenus.GM_UIRootController.ShowInAppScreen();
			}
		}
	}
	
	private void ItemPurchaseServerCall( WeaponInfo itemServerData, SlotItemDO itemInfo)
	{
		GenericMenus.GM_UILoadingScreenController.ShowLoadingScreen(MESSAGE_PURCHASING);
		if (GangWarSlots_TutorialUI.IsTutorialActive)
		{
			GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipWeaponTutorialFlow, "PurchaseAttackItemChainSaw");
		}
		// Every branch ends by hiding the loading screen. On success the item is unlocked locally,
		// slot selection starts and the cash display is refreshed. Any other error offers a retry
		// that calls this method again with the same arguments.
		ServerCallHandler.BuyWeapon(this, (int)itemServerData.id, ( ServerConstants.ResponceStatusCodes code, string responce, int id ) =>
		{
			switch(code)
			{
			case ServerConstants.ResponceStatusCodes.Success :
                    GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "PurchaseSuccess");
				ServerCallHandler.PrintMessageInLog("Purchase Success: " + responce);
				Constants.setIsItemUnLocked(itemServerData.name);
				message.text = MESSAGE_CHOOSE_SLOT;
				itemsController.UpdateItemUI();
				GangWarSlots_TutorialUI.ActionPerformed();
				playScaleAnimation(itemInfo.type);
				FindObjectOfType<GangWarSlotsUIRoot>().SendMessage("UpdateCash");
				break;
			case ServerConstants.ResponceStatusCodes.StoreNotEnoughGold :
                    GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "PurchaseFail");
				GenericMenus.GM_UIRootController.ShowInAppScreen();
				itemTypeChanged();
				break;
			default :
				ServerCallHandler.PrintMessageInLog("Network error: " + responce);
                    GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "PurchaseFail");
				GenericMenus.GM_UIErrorScreenController.ShowErrorScreen( responce, ()=>
				{
					ItemPurchaseServerCall( itemServerData, itemInfo );
				});
				break;
			}
			GenericMenus.GM_UILoadingScreenController.HideLoadingScreen();
		});
	}
	
	public void itemTypeChanged()
	{
		message.text = MESSAGE_DEFAULT;
		resetSlotAnimation();
		itemsController.enableCollider();
	}

	private void resetSlotAnimation()
	{
		for(int i =0; i < slotEquipment.Length; i++)
		{
			slotEquipment[i].GetComponent<ScaleAnimation>().enabled = false;
			// Turning off each slot's parent collider blocks slot clicks outside slot selection.
			slotEquipment[i].transform.parent.collider.enabled = false;
		}
	}

	private void playScaleAnimation(GPC.ItemType t)
	{
		resetSlotAnimation();
		// Slot indices by type: attack uses 0 to 3, health 4, energy 5 and 6, and defense 7. For
		// example, an energy item pulses the slots that onSlotSelected receives as 6 and 7. Any
		// other type leaves all slots off.
		switch(t)
		{
		case GPC.ItemType.attack:
			for(int i =0; i < 4; i++)
			{
				slotEquipment[i].GetComponent<ScaleAnimation>().enabled = true;
				slotEquipment[i].transform.parent.collider.enabled = true;
			}
			break;
		case GPC.ItemType.energy:
			slotEquipment[5].GetComponent<ScaleAnimation>().enabled = true;
			slotEquipment[5].transform.parent.collider.enabled = true;
			slotEquipment[6].GetComponent<ScaleAnimation>().enabled = true;
			slotEquipment[6].transform.parent.collider.enabled = true;
			break;
		case GPC.ItemType.defense:
			slotEquipment[7].GetComponent<ScaleAnimation>().enabled = true;
			slotEquipment[7].transform.parent.collider.enabled = true;
			break;
		case GPC.ItemType.health:
			slotEquipment[4].GetComponent<ScaleAnimation>().enabled = true;
			slotEquipment[4].transform.parent.collider.enabled = true;			
			break;
		}
	}
	
	public void onSlotSelected(int slot)
	{
		// slot is 1-based, as in Start.
		slotEquipment[slot-1].SetSprite(itemToUse.itemId);
		if (GangWarSlots_TutorialUI.IsTutorialActive)
		{
			GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipWeaponTutorialFlow, "SelectSlot");
		}
		Constants.setIsItemEquipped(itemToUse.itemId, slot);
		itemTypeChanged();
		GangWarSlots_TutorialUI.ActionPerformed();
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "EquipSuccess");
		itemsController.enableCollider();
	}
}
