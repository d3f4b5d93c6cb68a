/// <summary>
/// One entry of the server's weapons list: an item or a fighter, its price and how many the gang owns.
/// </summary>
public class WeaponInfo
{
	/// <summary>
	/// The server's id of the entry.
	/// </summary>
	public int id;
	/// <summary>
	/// The item id of the item data, such as "attack_1", or a fighter's, such as "Character_01".
	/// </summary>
	public string name;
	public float buyingAmount;
	/// <summary>
	/// Above 0 when the gang owns it.
	/// </summary>
	public int count;
	/// <summary>
	/// Percent off for the one-time offer.
	/// </summary>
	public int discount;
	public float discountedbuyingAmount;
}
