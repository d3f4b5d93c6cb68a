/*
 * Shows the store's items a page at a time, filtered by item category, in a fixed set of slot UI
 * handlers. Start joins the four serialized category arrays into allItems, used when no category
 * is selected, and makes the page size equal to the slot count. Each category handler sets
 * currentSelectedType, resets the page offset itemMin and redraws through UpdateItemUI. It then
 * starts a coroutine that highlights that category's tab sprite. The arrow handlers move itemMin
 * by one page and redraw.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GALREVIKSharedResources;
using ServerCommunicationInterface;

public class GangWarSlotsStoreItemsController : MonoBehaviour {
	
	[SerializeField] GangWarSlotsStoreController storeHandler;
	
	[SerializeField] SlotItemDO[] attackItems;
	[SerializeField] SlotItemDO[] defenceItems;
	[SerializeField] SlotItemDO[] energyItems;
	[SerializeField] SlotItemDO[] healthItems;
	public GameObject rightArrow;
	public GameObject leftArrow;
	
	/// <summary>
	/// Filled in Start in the order attack, health, energy, defence; it is shown only for
	/// GPC.ItemType.none.
	/// </summary>
	SlotItemDO[] allItems;
	
	GPC.ItemType currentSelectedType;
	
	/// <summary>
	/// Page size. Start overwrites it with itemsUI.Length, so every slot maps to exactly one item
	/// index.
	/// </summary>
	int countToShow = 6;
	
	[SerializeField] GangWarSlotsItemHandler[] itemsUI;
	
	[SerializeField] tk2dSprite[] typeSprites;
	
	/// <summary>
	/// Index, within the selected category's array, of the item shown in the first slot.
	/// </summary>
	int itemMin;
	
	// Use this for initialization
	void Start () {
		int totalCount = attackItems.Length + defenceItems.Length + energyItems.Length + healthItems.Length;
		int index = 0;
		allItems= new SlotItemDO[totalCount];
		for(int i = 0; i < attackItems.Length; i ++){
			allItems[index ++] = attackItems[i];
		}
		for(int i = 0; i < healthItems.Length; i ++){
			allItems[index ++] = healthItems[i];
		}
		for(int i = 0; i < energyItems.Length; i ++){
			allItems[index ++] = energyItems[i];
		}
		for(int i = 0; i < defenceItems.Length; i ++){
			allItems[index ++] = defenceItems[i];
		}
		
		countToShow = itemsUI.Length;
		
		if(GangWarSlots_TutorialUI.IsTutorialActive){
			currentSelectedType = GPC.ItemType.attack;
			// During the tutorial the attack list opens at index 6; with six slots that is the
			// second page.
			itemMin = 6;
			UpdateItemUI();
			StartCoroutine(resetAllSpritesAndSelectNew(0));
		} else {
			onItemTypeAttackSelected();
		}
	}
	
	void onLeftArrowPressed(){
		// With a page of 6, itemMin goes from 6 to 0, and from 3 to -3, which is clamped to 0.
		itemMin -= countToShow;
		if(itemMin < 0){
			itemMin = 0;
		}
		UpdateItemUI();
	}
	
	void onRightArrowPressed(){
		// Advances only if the next page would start inside the list: with 10 items, 0 becomes 6,
		// but 6 stays, because 12 is not below 10.
		if(itemMin + countToShow < getSelectedTypeCount()){ 
			itemMin += countToShow;
		}
		UpdateItemUI();
	}
	
	int getSelectedTypeCount(){
		switch(currentSelectedType){
		case GPC.ItemType.attack:
			return attackItems.Length;
		case GPC.ItemType.defense:
			return defenceItems.Length;
		case GPC.ItemType.energy:
			return energyItems.Length;
		case GPC.ItemType.health:
			return healthItems.Length;
		}
		// GPC.ItemType.none, or any other value, falls back to the combined list.
		return allItems.Length;
	}
	
	int GetFirstNonPurchasedItem(){
		return 0;
	}
	public void UpdateItemUI(){
		SlotItemDO[] selectedItems;
		 
		if(currentSelectedType == GPC.ItemType.attack){
			selectedItems = attackItems;
		}else if(currentSelectedType == GPC.ItemType.defense){
			selectedItems = defenceItems;
		}else if(currentSelectedType == GPC.ItemType.energy){
			selectedItems = energyItems;
		}else if(currentSelectedType == GPC.ItemType.health){
			selectedItems = healthItems;
		}else{
			selectedItems = allItems;
		}
		
		// The arrows are set on every pass, so their final state comes from the last slot. With 10
		// items and six slots, offset 0 gives last index 5 and the right arrow shows. Offset 6
		// gives last index 11, so the arrow hides and slots 10 and 11 are hidden.
		for(int i = 0; i < countToShow; i ++){
			int index = i + itemMin;
			leftArrow.SetActive(itemMin > 0);
			rightArrow.SetActive(index < selectedItems.Length - 1);
			if(index < selectedItems.Length){
				itemsUI[i].gameObject.SetActive(true);
				itemsUI[i].SetupItem(selectedItems[index]);
			}else{
				itemsUI[i].gameObject.SetActive(false);
			}
		}
	}
	
	void onItemTypeAttackSelected(){
		currentSelectedType = GPC.ItemType.attack;
		itemMin = GetFirstNonPurchasedItem();
		UpdateItemUI();
		// The tab index into typeSprites is 0 attack, 1 health, 2 energy, 3 defence, 4 all;
		// typeSprites must be ordered to match.
		StartCoroutine(resetAllSpritesAndSelectNew(0));
	}
	void onItemTypeDefenceSelected(){
		currentSelectedType = GPC.ItemType.defense;
		itemMin = GetFirstNonPurchasedItem();
		UpdateItemUI();
		StartCoroutine(resetAllSpritesAndSelectNew(3));
	}
	void onItemTypeEnergySelected(){
		currentSelectedType = GPC.ItemType.energy;
		itemMin = GetFirstNonPurchasedItem();
		UpdateItemUI();
		StartCoroutine(resetAllSpritesAndSelectNew(2));
	}
	void onItemTypeHealthSelected(){
		currentSelectedType = GPC.ItemType.health;
		itemMin = GetFirstNonPurchasedItem();
		UpdateItemUI();
		StartCoroutine(resetAllSpritesAndSelectNew(1));
	}
	void onItemTypeAllSelected(){
		currentSelectedType = GPC.ItemType.none;
		itemMin = GetFirstNonPurchasedItem();
		UpdateItemUI();
		StartCoroutine(resetAllSpritesAndSelectNew(4));
	}
	
	public void disableCollider(){
		foreach(GangWarSlotsItemHandler h in itemsUI){
			h.disableCollider();
		}
	}
	
	public void enableCollider(){
		foreach(GangWarSlotsItemHandler h in itemsUI){
			h.enableCollider();
		}
	}
	
	IEnumerator resetAllSpritesAndSelectNew(int selected){
		for(int i = 0; i < typeSprites.Length; i ++){
			typeSprites[i].SetSprite(typeSprites[i].GetComponent<tk2dButton>().buttonUpSprite);
		}
		storeHandler.itemTypeChanged();
		// Captured so that, after the wait, a tab pressed in the meantime can be detected.
		GPC.ItemType type = currentSelectedType;
		// The short wait lets the pressed sprite be set after the button's own state handling, so
		// the selected tab stays shown as down; a tab pressed meanwhile wins.
		yield return new WaitForSeconds(0.1f);
		if(type != currentSelectedType){
			yield break;
		}
		typeSprites[selected].SetSprite(typeSprites[selected].GetComponent<tk2dButton>().buttonDownSprite);
	}
}
