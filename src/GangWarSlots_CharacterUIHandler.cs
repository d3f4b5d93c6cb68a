/*
 * Drives one character card in a character-selection list, showing it as locked by player level,
 * owned, or for sale, and running the server calls that equip or buy it. Start reads the item info
 * once into infoCache and sets the card's buttons, overlay and price label from it.
 * OnSelectPressed and OnBuyPressed send server requests behind a loading screen. On success,
 * ResetAllCharacters makes every sibling card run Start again, so all labels are rebuilt from the
 * updated global state. A buy that succeeds then calls OnSelectPressed to equip the character at
 * once.
 */
using UnityEngine;

using GenericMenus;

public class GangWarSlots_CharacterUIHandler : MonoBehaviour
{
	[SerializeField]
	private string itemID;
	[SerializeField]
	private int unlockLevel;
	[SerializeField]
	private TextMesh health;
	[SerializeField]
	private TextMesh punch;
	[SerializeField]
	private TextMesh kick;
	[SerializeField]
	private TextMesh price;
	[SerializeField]
	private GameObject selectButton;
	[SerializeField]
	private GameObject buyButton;
	[SerializeField]
	private GameObject lockOverlay;
	[SerializeField]
	private TextMesh lockText;

	/// <summary>
	/// Fetched again on every Start call, so a refresh after a purchase sees the updated count.
	/// </summary>
	private WeaponInfo infoCache;
	private bool isSelected;

	private void Start()
	{
		infoCache = Constants.GetItemInfo(itemID);

		// The level test is inclusive: with unlockLevel 5, level 4 shows "Unlocks at Level 5" and
		// level 5 unlocks the card.
		if(PreferenceManager.getXP_LEVEL() >= unlockLevel)
		{
			lockOverlay.SetActive(false);
			// A count above zero is treated as owned; such cards show a select button and a status
			// word instead of a price.
			if(infoCache.count > 0)
			{
				buyButton.SetActive(false);
				selectButton.SetActive(true);
				price.characterSize = 3;
				isSelected = Constants.SelectedCharacter.Equals(itemID);
				if(isSelected)
					price.text = "Selected";
				else
					price.text = "Purchased";
			}
			else
			{
				buyButton.SetActive(true);
				selectButton.SetActive(false);
				// The (int) cast drops any fraction, so a buying amount of 249.9 is shown as 249.
				price.text = ((int)infoCache.buyingAmount).ToString();
			}
		}
		else
		{
			price.text = ((int)infoCache.buyingAmount).ToString();
			buyButton.SetActive(false);
			selectButton.SetActive(false);
			lockOverlay.SetActive(true);
			lockText.text = "Unlocks at Level " + unlockLevel;
		}
		setCharacterDetails();
	}

	private void OnSelectPressed()
	{
		// Does nothing for the card that is already equipped or for a character that is not owned.
		if(!isSelected && infoCache.count > 0)
		{
			GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipCharacterFlow, "Select" + itemID);
			GenericMenus.GM_UILoadingScreenController.ShowLoadingScreen("Saving");
			ServerCallHandler.UpdateEquippedCharacter(this, infoCache.id, (code, message) =>
			{
				// On any non-success code, the error screen's retry action runs this whole method
				// again.
				switch(code)
				{
				case ServerConstants.ResponceStatusCodes.Success:
					ServerCallHandler.PrintMessageInLog("Equip Success: " + message);
					{
						// The server cache and the selected name are both updated before the
						// refresh, because each card's Start compares against
						// Constants.SelectedCharacter.
						Constants.CachedServerData_GangBO.selectedchracterId = infoCache.id;
						Constants.SelectedCharacter = itemID;
						ResetAllCharacters();
						GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipCharacterFlow, "Success");
					}
					break;
				default:
					ServerCallHandler.PrintMessageInLog("Network error: " + message);
					GM_UIErrorScreenController.ShowErrorScreen(message, () => { OnSelectPressed(); });
					break;
				}
				// Runs after either branch, so the loading screen is hidden on success and on
				// failure.
				GM_UILoadingScreenController.HideLoadingScreen();
			});
		}
	}

	private void OnBuyPressed()
	{
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipCharacterFlow, "Select" + itemID);
		// Coins are checked on the client first. If they are short, the request is never sent and
		// the in-app store opens directly.
		if(Constants.getPlayerCoins() >= (int)infoCache.buyingAmount)
		{
			GenericMenus.GM_UILoadingScreenController.ShowLoadingScreen("Purchasing");
			ServerCallHandler.BuyWeapon(this, (int)infoCache.id, (code, responce, id) =>
			{
				switch(code)
				{
				case ServerConstants.ResponceStatusCodes.Success:
					ServerCallHandler.PrintMessageInLog("Character Purchase Success: " + responce);
					// Cards are refreshed only after marking the item as unlocked, so their Start
					// calls read the new ownership.
					Constants.setIsItemUnLocked(infoCache.name);
					ResetAllCharacters();
					OnSelectPressed(); // enable selection just after buying.
					FindObjectOfType<GangWarSlotsUIRoot>().SendMessage("UpdateCash"); //refresh counter.
					break;
				
				case ServerConstants.ResponceStatusCodes.StoreNotEnoughGold:
					GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipCharacterFlow, "Fail");
					GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipCharacterFlow, "IAPStore");
					GenericMenus.GM_UIRootController.ShowInAppScreen();
					GenericMenus.GM_UILoadingScreenController.HideLoadingScreen();
					break;

				default:
					ServerCallHandler.PrintMessageInLog("Network error: " + responce);
					GM_UIErrorScreenController.ShowErrorScreen(responce, () => { OnBuyPressed(); });
					GenericMenus.GM_UILoadingScreenController.HideLoadingScreen();
					break;
				}
			});
		}
		else
		{ 
			GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipCharacterFlow, "Fail");
			GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipCharacterFlow, "IAPStore");
			GenericMenus.GM_UIRootController.ShowInAppScreen();
		}
	}

	private void ResetAllCharacters()
	{
		// Every child of the parent, this card included, gets the message. DontRequireReceiver
		// keeps children without a Start method from raising errors, and SendMessage reaches the
		// private Start.
		Transform parent = transform.parent;
		for(int i = 0; i < parent.childCount; i++)
		{
			parent.GetChild(i).SendMessage("Start", SendMessageOptions.DontRequireReceiver);
		}
	}

	private void setCharacterDetails()
	{
		// Stats are looked up by itemID each time, so they are independent of the lock and
		// ownership state.
		health.text = GPC.getCharacterHealth(itemID).ToString();
		punch.text = GPC.getPunchValue(itemID).ToString();
		kick.text = GPC.getKickValue(itemID).ToString();
	}
}
