using UnityEngine;

/// <summary>
/// An attack button by the energy bar: punch, kick or an item slot. Its tap goes through the
/// tk2dUIItem on the same object, and only while it is usable (its collider enabled).
/// </summary>
public class eButtonScript : MonoBehaviour
{
	/// <summary>
	/// Length of the full energy bar; a button set to an energy sits that far along it.
	/// </summary>
	const float BAR_LENGTH = 300f;
	static readonly Color UNUSABLE_COLOR = Color.gray;

	// The item count label of an item slot.
	public TextMesh txtCount;

	public float defaultEnergyConsumption;

	/// <summary>
	/// The item on this slot. A hidden slot keeps its last item (an empty one at first), since
	/// EnergyBarHandler compares the itemId of every slot.
	/// </summary>
	public SlotItemDO SlotItem = new SlotItemDO { itemId = string.Empty };

	public tk2dUIItem UiItem
	{
		get { return GetComponent<tk2dUIItem> (); }
	}

	public void setUseState (bool pUsable)
	{
		collider.enabled = pUsable;
		GetComponent<tk2dSprite> ().color = pUsable ? Color.white : UNUSABLE_COLOR;
	}

	/// <summary>
	/// Shows the item (its id is also its sprite name) and how many uses it has.
	/// </summary>
	public void setButtonProperties (SlotItemDO item, int count)
	{
		SlotItem = item;
		GetComponent<tk2dSprite> ().SetSprite (item.itemId);
		setCount (count);
	}

	public void setCount (int count)
	{
		txtCount.text = "x" + count;
	}

	/// <summary>
	/// Moves the button along the energy bar to the energy it needs.
	/// </summary>
	public void setPosition (float pEnergy)
	{
		Vector3 pos = transform.localPosition;
		pos.x = BAR_LENGTH * pEnergy / GPC.MAX_ENERGY;
		transform.localPosition = pos;
	}

	public override string HostInfo
	{
		get { return collider.enabled ? "usable" : "unusable"; }
	}
}
