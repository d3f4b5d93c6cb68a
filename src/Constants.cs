using System.Collections.Generic;

/// <summary>
/// The game's shared state across scenes: what the server sent (gang, equipped slots, weapons list),
/// the opponent of the next fight and the one-time offer.
/// </summary>
public static class Constants
{
	/// <summary>
	/// Filled by ServerCallHandler from the login and the weapons list; the gang is null until the
	/// login is done.
	/// </summary>
	public static gangBO CachedServerData_GangBO;
	public static List<slotsBo> CachedServerData_Slots = new List<slotsBo>();
	public static List<WeaponInfo> CachedServerData_Weapons = new List<WeaponInfo>();

	/// <summary>
	/// The one-time offer: the discounted entry of the weapons list, shown after PROMO_OFFER_SHOW_LEVEL
	/// played matches while shouldShowPromoWeapon is set.
	/// </summary>
	public static WeaponInfo discountedWeaponInfo;
	public static bool shouldShowPromoWeapon;
	public const int PROMO_OFFER_SHOW_LEVEL = 2;
	public static bool hasBoughtWithPromo;
	public static bool isAtOneTimeOffer;

	public static bool ShouldShowLevelUp;
	public static bool isComingFromGameplay;
	public static bool isPlayedWithFB;
	public static string FBusername = string.Empty;

	/// <summary>
	/// The opponent of the next fight; -1 is a normal match, whose opponent the mission start picks.
	/// </summary>
	public static int Opponent_Gang_ID = -1;
	public static string Opponent_Selected_Character;
	public static OpponentData Opponent_Data;
	/// <summary>
	/// The news entry a revenge fight answers.
	/// </summary>
	public static int NEWS_ID;

	/// <summary>
	/// The item id of the player's fighter, such as "Character_01", kept as the gang's
	/// selectedchracterId.
	/// </summary>
	public static string SelectedCharacter
	{
		get { return getNameFromItemID(CachedServerData_GangBO.selectedchracterId); }
		set { CachedServerData_GangBO.selectedchracterId = GetItemInfo(value).id; }
	}

	public static int getPlayerCoins()
	{
		return CachedServerData_GangBO.gold;
	}

	public static void setPlayerCoins(int coins)
	{
		CachedServerData_GangBO.gold = coins;
	}

	public static int getPlayerXp()
	{
		return CachedServerData_GangBO.xp;
	}

	/// <summary>
	/// The weapons-list entry of an item or fighter id; null when the list has none.
	/// </summary>
	public static WeaponInfo GetItemInfo(string itemId)
	{
		return CachedServerData_Weapons.Find(w => w.name == itemId);
	}

	/// <summary>
	/// The item id (sprite name) of a weapons-list id, such as "Character_01".
	/// </summary>
	public static string getNameFromItemID(int id)
	{
		return CachedServerData_Weapons.Find(w => w.id == id).name;
	}

	/// <summary>
	/// An item is unlocked once the gang owns at least one.
	/// </summary>
	public static bool getIsItemUnLocked(string itemId)
	{
		return GetItemInfo(itemId).count > 0;
	}

	public static void setIsItemUnLocked(string itemId)
	{
		WeaponInfo info = GetItemInfo(itemId);
		if (info.count < 1)
			info.count = 1;
	}

	/// <summary>
	/// slot is the 1-based slot holding the item, 0 when none does.
	/// </summary>
	public static bool getIsItemEquipped(string itemId, out int slot)
	{
		slotsBo entry = CachedServerData_Slots.Find(s => s.Itemname == itemId);
		slot = entry == null ? 0 : entry.slot;
		return entry != null;
	}

	/// <summary>
	/// Puts the item into the 1-based slot of the cached slots, which UpdateEquippedSlots sends.
	/// </summary>
	public static void setIsItemEquipped(string itemId, int slot)
	{
		slotsBo entry = CachedServerData_Slots.Find(s => s.slot == slot);
		if (entry == null)
		{
			entry = new slotsBo();
			entry.slot = slot;
			CachedServerData_Slots.Add(entry);
		}
		entry.Itemname = itemId;
		entry.itemId = GetItemInfo(itemId).id;
	}
}
