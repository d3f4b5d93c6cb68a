/*
 * Sends this object's name, parsed as a slot number, to the store.
 */
using UnityEngine;

public class GangWarSlotsEquipButtonHandler : MonoBehaviour 
{
	[SerializeField]
	private GangWarSlotsStoreController store;
	private void onSlotSelected()
	{
		store.onSlotSelected(int.Parse(gameObject.name));
	}
}
