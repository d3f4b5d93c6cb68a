/// <summary>
/// One equipped slot. Slots are numbered from 1: 1-4 attack, 5 health, 6-7 energy, 8 defense.
/// </summary>
public class slotsBo
{
	public int slot;
	/// <summary>
	/// The weapons-list id of the equipped item.
	/// </summary>
	public int itemId;
	/// <summary>
	/// The item id of the item data, also the slot's sprite name.
	/// </summary>
	public string Itemname;
}
