using UnityEngine;

/// <summary>
/// One item of the item data (src/ItemData.json): what it is, what using it costs, and what it gives
/// per pay line.
/// </summary>
[System.Serializable]
public class SlotItemDO
{
	/// <summary>
	/// Also the sprite name; it holds its type word, such as "attack_1".
	/// </summary>
	public string itemId;
	/// <summary>
	/// The shown name; for attack items a GPC.CAnim member, such as "BaseballBat".
	/// </summary>
	public string optionalName;
	public GPC.ItemType type;
	public GPC.AttackItemType attackType;
	public float energyConsumed;
	/// <summary>
	/// The value for 3, 4 and 5 matching symbols, in that order.
	/// </summary>
	public float[] usageValue;

	/// <summary>
	/// payLine is the number of matching symbols, 3 to 5; below 3 (the offer passes -1) gives the base
	/// value, the one for 3 matches.
	/// </summary>
	public float getUsageValue(int payLine)
	{
		if (payLine < 3)
			return usageValue[0];
		return usageValue[Mathf.Min(payLine - 3, usageValue.Length - 1)];
	}
}
