using UnityEngine;
using GenericMenus;
using static ServerConstants;

public class OneTimeOfferScript : MonoBehaviour 
{
    /// <summary>
    /// The time taken for the show and hide animation
    /// </summary>
    private const float TWEEN_TIME = 0.5f;

    /// <summary>
    /// The cross button
    /// </summary>
    public tk2dUIItem btnCross;
    /// <summary>
    /// The buy button
    /// </summary>
    public tk2dUIItem btnBuy;

    /// <summary>
    /// The game object containing the images of all the items.
    /// The item sprite which is to be shown in the scene is enabled and all other sprites are disabled
    /// </summary>
    public GameObject itemSprites;
    /// <summary>
    /// The text mesh containing the name of the item
    /// </summary>
    public TextMesh txtItemName;
    /// <summary>
    /// The text mesh containing the discount percentage
    /// </summary>
    public TextMesh txtDiscountPercent;
    /// <summary>
    /// The text mesh containing the original price of the item
    /// </summary>
    public TextMesh txtOriginalPrice;
    /// <summary>
    /// The text mesh containing the discounted price of the item
    /// </summary>
    public TextMesh txtDiscountedPrice;
    /// <summary>
    /// The text mesh containing the attack value of the item
    /// </summary>
    public TextMesh txtDamage;

    /// <summary>
    /// The TopBar controller.
    /// </summary>
    public GM_UITopBarController topBar;

    /// <summary>
    /// The bought dialog. This gives the message that the item was purchased successfully
    /// </summary>
    public GameObject boughtDialog;
    /// <summary>
    /// The warning dialog. 
    /// </summary>
    public GameObject warningDialog;

    #region Show Calls

    /// <summary>
    /// Shows the one time offer.
    /// </summary>
    public void showOneTimeOffer()
    {
        // Starts a new analytics flow so events from an earlier offer are not appended to this
        // one.
        GAEventLogger.ResetEventFlow(ref GAEventLogger.OneTimeOfferFlow);
        GAEventLogger.AppendAndLogEvent(ref GAEventLogger.OneTimeOfferFlow, "OneTimeOfferDialogue");

        // Starts at zero scale so the tween grows the dialog in from nothing.
        gameObject.transform.localScale = Vector3.zero;
        gameObject.SetActive(true);
        LeanTween
            .scale(gameObject, Vector3.one, TWEEN_TIME)
            .setEase(LeanTweenType.easeOutBack);

        // Assumes discountedWeaponInfo.name is an item id known to ItemManager and a child of
        // itemSprites; otherwise it throws.
        setItemDetail();
    }

    #endregion // Show Calls

    #region Setup Calls

    /// <summary>
    /// Raises the enable event.
    /// Registers the buttons for their events
    /// </summary>
    void OnEnable()
    {
        // Paired with OnDisable so hiding and reshowing the dialog never registers the handlers
        // twice.
        btnCross.OnClick += OnCrossClicked;
        btnBuy.OnClick += OnBuyClicked;
    }

    /// <summary>
    /// Raises the disable event.
    /// Deregisters the buttons for their events
    /// </summary>
    void OnDisable()
    {
        btnCross.OnClick -= OnCrossClicked;
        btnBuy.OnClick -= OnBuyClicked;
    }

    /// <summary>
    /// Sets the offer and item details.
    /// </summary>
    public void setItemDetail()
    {
        string name = Constants.discountedWeaponInfo.name;

        SlotItemDO item = ItemManager.Instance.getItem(name);

        txtItemName.text = item.optionalName;
        
        GameObject image = itemSprites.transform.FindChild(name).gameObject;
        image.SetActive(true);
        
        txtDiscountPercent.text = Constants.discountedWeaponInfo.discount + "%";
        txtOriginalPrice.text = Constants.discountedWeaponInfo.buyingAmount.ToString();
        txtDiscountedPrice.text = Constants.discountedWeaponInfo.discountedbuyingAmount.ToString();

        // The -1 argument is passed as is to getUsageValue; its meaning is defined by SlotItemDO.
        txtDamage.text = ItemManager.Instance.getItem(name).getUsageValue(-1) + " ATTACK";
        // Both price labels pulse continuously to draw attention to the discount.
        Methods.scaleUpDownContinuous(txtDiscountPercent.gameObject);
        Methods.scaleUpDownContinuous(txtDiscountedPrice.gameObject);
    }

    #endregion // Setup Calls

    #region Button Click

    /// <summary>
    /// Event handler for the cross button click
    /// Show the warning dialog 
    /// </summary>
    void OnCrossClicked()
    {
        GAEventLogger.AppendAndLogEvent(ref GAEventLogger.OneTimeOfferFlow, "Close");
        GAEventLogger.AppendAndLogEvent(ref GAEventLogger.OneTimeOfferFlow, "AvailDialogue");
        warningDialog.SetActive(true);
    }

    /// <summary>
    /// Event handler for the buy button click
    /// Buys the item if the player has enough coins.
    /// Else checks if the item can be bought with one of the InApps.
    /// </summary>
    void OnBuyClicked()
    {
        GAEventLogger.AppendAndLogEvent(ref GAEventLogger.OneTimeOfferFlow, "Yes");
        // Buy the weapon if the player has enough coins
        if (Constants.getPlayerCoins() >= Constants.discountedWeaponInfo.discountedbuyingAmount)
        {
            ItemPurchaseServerCall(Constants.discountedWeaponInfo, null);
        }
        // Check if the item can be bought with one of the InApps
        else
        {
            //Loop check
            for (int i = 0; i < InAppHandler.CoinsQuantityArray.Length; i++)
            {
                if (Constants.getPlayerCoins() + InAppHandler.CoinsQuantityArray[i] >= Constants.discountedWeaponInfo.discountedbuyingAmount)
                {
                    GAEventLogger.AppendAndLogEvent(ref GAEventLogger.OneTimeOfferFlow, "Coin" + InAppHandler.CoinsQuantityArray[i]);
                    InAppHandler.purchaseProduct(InAppHandler.InAppIDArray[i]);
                    break;
                }
            }

            // if Player cancels the purchase from store open the in-app store
            InAppHandler.InAppCanceled += () =>
            {
                GAEventLogger.AppendAndLogEvent(ref GAEventLogger.OneTimeOfferFlow, "Fail");
                GAEventLogger.AppendAndLogEvent(ref GAEventLogger.OneTimeOfferFlow, "IAPStore");
                Constants.isAtOneTimeOffer = false;
                topBar.onTopBarInappPressed();
                GPC.inAppShowing = true;
            };
        } // End if (Constants.getPlayerCoins() >= Constants.discountedWeaponInfo.discountedbuyingAmount)
    } // End private void OnBuyClicked()

    #endregion // Button Click

    #region Buy Items

    /// <summary>
    /// Item Purchase Server Call. This method purchases the item from the sever
    /// </summary>
    /// <param name="itemServerData">The item server data.</param>
    /// <param name="itemInfo">The item info.</param>
    void ItemPurchaseServerCall(WeaponInfo itemServerData, SlotItemDO itemInfo)
    {
        // Show the loading screen
        GM_UILoadingScreenController.ShowLoadingScreen("Purchasing");

        // The quantity 1 is fixed; the callback hides the loading screen on every outcome.
        ServerCallHandler.BuyWeapon(this, itemServerData.id, 1, 
            (ResponceStatusCodes code, string responce, int id) => 
            {
                switch (code)
                {
                    // In case of success
                    case ResponceStatusCodes.Success:
                        ServerCallHandler.PrintMessageInLog("Purchase Success: " + responce);
                        // Local unlock and promo flag are set only after the server confirms the
                        // purchase.
                        Constants.setIsItemUnLocked(itemServerData.name);
                        Constants.hasBoughtWithPromo = true;
                        topBar.UpdateCash();
                        boughtDialog.SetActive(true);
                        OnPromoItemPurchased(itemServerData);
                        GAEventLogger.AppendAndLogEvent(ref GAEventLogger.OneTimeOfferFlow, "PurchaseSuccess");
                        break;
                    // In case Player has not got enough Coins
                    case ResponceStatusCodes.StoreNotEnoughGold:
                        ServerCallHandler.PrintMessageInLog("Fail to buy: " + responce);

                        //Loop check
                        for (int i = 0; i < InAppHandler.CoinsQuantityArray.Length; i++)
                        {
                            if (Constants.getPlayerCoins() + InAppHandler.CoinsQuantityArray[i] >= Constants.discountedWeaponInfo.discountedbuyingAmount)
                            {
                                GAEventLogger.AppendAndLogEvent(ref GAEventLogger.OneTimeOfferFlow, "Coin" + InAppHandler.CoinsQuantityArray[i]);
                                InAppHandler.purchaseProduct(InAppHandler.InAppIDArray[i]);
                                break;
                            }
                        }

                        // As in OnBuyClicked, each failed attempt adds another cancel handler.
                        InAppHandler.InAppCanceled += () =>
                        {
                            GAEventLogger.AppendAndLogEvent(ref GAEventLogger.OneTimeOfferFlow, "Fail");
                            GAEventLogger.AppendAndLogEvent(ref GAEventLogger.OneTimeOfferFlow, "IAPStore");
                            topBar.onTopBarInappPressed();
                            GPC.inAppShowing = true;
                        };
                        break;
                    default:
                        ServerCallHandler.PrintMessageInLog("Network error: " + responce);
                        // Retry re-sends the same purchase with the same data.
                        GM_UIErrorScreenController.ShowErrorScreen(responce, () => { ItemPurchaseServerCall(itemServerData, itemInfo); });
                        break;
                }
                
                // Hide the loading screen
                GM_UILoadingScreenController.HideLoadingScreen();
            }
        ); // End ServerCallHandler.BuyWeapon(this, itemServerData.id, 1,...
    } // End void ItemPurchaseServerCall(WeaponInfo itemServerData, SlotItemDO itemInfo)

    #endregion // Buy Items

    #region Handle Offer Scene Activity

    /// <summary>
    /// Goes the menu.
    /// </summary>
    void gotoMenu()
    {
        // Resets game state before leaving so the next match does not start already over.
        GPC.reset();
        
        // Load the scene in case of success
        Constants.isComingFromGameplay = true;
        Constants.isAtOneTimeOffer = false;
        Application.LoadLevel(GPC.SceneName.MainMenu.ToString());
    }

    #region Warning Dialog Attribute Methods

    /// <summary>
    /// Called when warning says yes. Hides the warning dialog
    /// </summary>
    void OnAvailOffer()
    {
        GAEventLogger.AppendAndLogEvent(ref GAEventLogger.OneTimeOfferFlow, "Yes");
        warningDialog.SetActive(false);
        Constants.isAtOneTimeOffer = false;
    }

    /// <summary>
    /// Called when warning says no. Hide this offer dialog
    /// </summary>
    void OnCloseOffer()
    {
        GAEventLogger.AppendAndLogEvent(ref GAEventLogger.OneTimeOfferFlow, "No");
        gameObject.SetActive(false);
        Constants.isAtOneTimeOffer = false;
    }

    #endregion // Warning Dialog Attribute Methods

    #region Equip Promo Items

    /// <summary>
    /// Called when purchased successfully
    /// Selects the weapon and equips it if there is space
    /// Or replaces the weapon
    /// </summary>
    /// <param name="itemInfo">The item info.</param>
    void OnPromoItemPurchased(WeaponInfo itemInfo)
    {
        // Defaults to slot 1 when no equipped weapon in slots 1 to 4 has a lower id than the new
        // one.
        int selectedSlot = 1;
        // Find a slot for the weapon if there one free one
        // Else replace the weapon with the lowest cost weapon
        int itemIdToReplace = itemInfo.id;
        // Picks the slot holding the smallest item id below the purchased one, for example ids 7,
        // 3 and 5 with new id 9 choose the slot with 3.
        for (int i = 0; i < Constants.CachedServerData_Slots.Count; i++)
        {
            slotsBo tempSlotInfo = Constants.CachedServerData_Slots[i];
            
            if (tempSlotInfo.slot >= 1 && tempSlotInfo.slot <= 4 && tempSlotInfo.itemId < itemIdToReplace)
            {
                selectedSlot = tempSlotInfo.slot;
                itemIdToReplace = tempSlotInfo.itemId;
            }// if (tempSlotInfo.slot >= 1 && tempSlotInfo.slot <= 4 && tempSlotInfo.itemId < itemIdToReplace)
            
        }// for loop
        
        // Set this weapon as equipped
        Constants.setIsItemEquipped(itemInfo.name, selectedSlot);

        // Server call for updating the equip of the item on server.
        ServerCallHandler.UpdateEquippedSlots(this, Constants.CachedServerData_Slots, (ResponceStatusCodes code, string message) =>
        {
            switch (code)
            {
                case ResponceStatusCodes.Success:
                    ServerCallHandler.PrintMessageInLog("Equip Success: " + message);
                    gotoMenu();
                    break;
                default:
                    ServerCallHandler.PrintMessageInLog("Error: " + message);
                    gotoMenu();
                    break;
            } // switch (code)
        } // End (ResponceStatusCodes code, string message) =>
        ); // End ServerCallHandler.UpdateEquippedSlots(this, Constants.CachedServerData_Slots, ...
    } //End void OnPromoItemPurchased(WeaponInfo itemInfo)

    #endregion // Equip Promo Items

    #endregion // Handle Offer Scene Activity
}
