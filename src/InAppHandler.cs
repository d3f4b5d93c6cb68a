/*
 * Bridges the game to Google Play billing through the Prime31 GoogleIAB plugin and announces
 * results through static events. Start initializes the plugin once; when billing is reported
 * supported, the inventory is queried, owned ad removal is applied at once, and every other owned
 * item's receipt is sent to the server for verification. A new purchase arrives awaiting
 * verification and takes the same server path, and only a successful server response grants it in
 * updateDataOnInAppSuccess, which consumes coin packs, logs analytics and raises CashPurchased or
 * AdStatusRecieved. Failed purchases either re-query inventory, when the item is already owned, or
 * raise InAppCanceled.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class InAppHandler : MonoBehaviour
{

    /// <summary>
    /// These three start with an empty delegate, so raising them never hits a null delegate even
    /// when nothing has subscribed.
    /// </summary>
    public static event System.Action<bool> AdStatusRecieved = delegate {};
    public static event System.Action<int> CashPurchased = delegate {};
    public static event System.Action InAppCanceled = delegate { };
    public static event System.Action ContinuePurchased;
    public static event System.Action AirstrikePurchased;

    public const int TOTAL_ITEMS=8;

    public const string InAppID_AdRemoval = "gws.noads";

    public const string InAppID_Coins1 = "rcrs.0001";
    public const string InAppID_Coins2 = "rcrs.0002";
    public const string InAppID_Coins3 = "rcrs.0003";
    public const string InAppID_Coins4 = "rcrs.0004";
    public const string InAppID_Coins5 = "rcrs.0005";
    public const string InAppID_Coins6 = "rcrs.0006";
    public const string InAppID_Coins7 = "rcrs.0007";
    public const string InAppID_Coins8 = "rcrs.0008";

    /// <summary>
    /// The three arrays are parallel: InAppIDArray[i], CoinsQuantityArray[i] and PriceCoinsArray[i]
    /// describe the same coin pack, and InAppScreenHandler reads them by one index.
    /// </summary>
    public static readonly string[] InAppIDArray = {InAppID_Coins1,InAppID_Coins2,InAppID_Coins3,InAppID_Coins4,InAppID_Coins5,InAppID_Coins6,InAppID_Coins7,InAppID_Coins8};

    public const int Coins1 = 10;
    public const int Coins2 = 20;
    public const int Coins3 = 60;
    public const int Coins4 = 130;
    public const int Coins5 = 275;
    public const int Coins6 = 700;
    public const int Coins7 = 1100;
    public const int Coins8 = 1500;

    public static readonly int[] CoinsQuantityArray = { Coins1, Coins2, Coins3, Coins4, Coins5, Coins6, Coins7, Coins8 };

    public const float PriceCoins1 = 0.99f;
    public const float PriceCoins2 = 1.99f;
    public const float PriceCoins3 = 4.99f;
    public const float PriceCoins4 = 9.99f;
    public const float PriceCoins5 = 19.99f;
    public const float PriceCoins6 = 49.99f;
    public const float PriceCoins7 = 74.99f;
    public const float PriceCoins8 = 99.99f;

    /// <summary>
    /// Prices are shown to the player by InAppItemScript; the business analytics amounts in
    /// updateDataOnInAppSuccess are these prices in cents, e.g. 4.99 becomes 499.
    /// </summary>
    public static readonly float[] PriceCoinsArray = { PriceCoins1, PriceCoins2, PriceCoins3, PriceCoins4, PriceCoins5, PriceCoins6,PriceCoins7,PriceCoins8 };
    /// <summary>
    /// Static and only ever set to true in this class, so once ad removal is seen it stays disabled
    /// for the rest of the process.
    /// </summary>
    public static bool areAdsDisabled = false;

    private bool doneInit;
    private bool shownOnce;
    public void Start()
    {
        // Keeps the handler alive across scene loads, so the billing subscriptions made in
        // OnEnable stay in place.
        DontDestroyOnLoad(this);
        initialize();
    }
    /// <summary>
    /// Static flag so GoogleIAB.init runs at most once per process, even if initialize is called
    /// again.
    /// </summary>
    static bool initialized = false;
    public static void initialize()
    {
        if (!initialized)
        {
            string publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
            
            GoogleIAB.init(publicKey);
            Debug.Log("after init");
            initialized = true;
        }
        else
        {
            Debug.Log("InApp Already initialized.");
        }
    }
    /// <summary>
    /// Each subscription here is removed in OnDisable, so plugin callbacks reach this handler only
    /// while it is enabled.
    /// </summary>
    void OnEnable()
    {
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }
    void AdStatus(bool status)
    {
        print("Ad Status = "+status+"");
    }
    void OnDisable()
    {
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }
    void OnDestroy()
    {

    }
    void itemDataRequestFailedEvent()
    {
        Debug.Log("itemDataRequestFailedEvent");
    }
    void purchaseUpdatesRequestFailedEvent()
    {
        Debug.Log("purchaseUpdatesRequestFailedEvent");
    }
    void onSdkAvailableEvent(bool isTestMode)
    {
        Debug.Log("onSdkAvailableEvent. isTestMode: " + isTestMode);
    }
    void onGetUserIdResponseEvent(string userId)
    {
        Debug.Log("onGetUserIdResponseEvent: " + userId);
    }

    void billingSupportedEvent()
    {
        Debug.Log("billingSupportedEvent");
        // Queries ad removal plus all eight coin packs; the answer arrives in
        // queryInventorySucceededEvent or queryInventoryFailedEvent.
        GoogleIAB.queryInventory(new string[] { InAppID_AdRemoval ,InAppID_Coins1,InAppID_Coins2,InAppID_Coins3,InAppID_Coins4,InAppID_Coins5,InAppID_Coins6,InAppID_Coins7,InAppID_Coins8});
        
    }
    void billingNotSupportedEvent(string error)
    {
        Debug.Log("billingNotSupportedEvent: " + error);
    }
    void purchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("purchaseSucceededEvent: " + purchase);
    }
    /// <summary>
    /// Owned ad removal is applied directly without server verification, while each other owned
    /// item, a coin pack not yet consumed, goes to the server and is granted and consumed only if
    /// verification succeeds.
    /// </summary>
    void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        Debug.Log(string.Format("queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
        Prime31.Utils.logObject(purchases);
        Prime31.Utils.logObject(skus);

        for (int i = 0; i < purchases.Count; i++)
        {

            GooglePurchase GP = purchases[i];

            if (GP.productId.Equals(InAppHandler.InAppID_AdRemoval))
            {
                AdStatusRecieved(true);
                areAdsDisabled = true;
            }
            else
            {
                verifyReceiptForAndroid(GP.originalJson, GP.signature);
            }
        }
        // Reports false unless ad removal was seen in this or an earlier result; when found here,
        // a true status was already raised inside the loop.
        if (!areAdsDisabled)
        {
            AdStatusRecieved(false);
        }
    }
    void queryInventoryFailedEvent(string error)
    {
        Debug.Log("queryInventoryFailedEvent: " + error);
        // Listeners still get a status on failure, so a failed query reports ads as enabled unless
        // removal was already recorded.
        if (!areAdsDisabled)
        {
            AdStatusRecieved(false);
        }
    }
    void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
        Debug.Log("purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
        // Nothing is granted here; the purchase waits for the server's answer in
        // verifyReceiptForAndroid.
        verifyReceiptForAndroid(purchaseData, signature);

    }

    public void verifyReceiptForAndroid(string purchaseData, string signature)
    {
        Debug.Log("verifyReceiptForAndroid. purchaseData: " + purchaseData + ", signature: " + signature);
        // The server callback supplies the SKU to grant, so granting follows the server's answer
        // rather than purchaseData read locally; any code other than Success only logs and grants
        // nothing.
        ServerCallHandler.VerifyInappPurchase(this, purchaseData ,signature, delegate(ServerConstants.ResponceStatusCodes code, string msg , string sku)
        {
            if (code == ServerConstants.ResponceStatusCodes.Success) //success
            {
                ServerCallHandler.PrintMessageInLog("Verification Success: " + msg);

                Debug.Log("Purchase successful with Product_id: " + sku);
                updateDataOnInAppSuccess(sku);
            }
            else
            {
                ServerCallHandler.PrintMessageInLog("Verification Failed: " + msg);
            }
        });
    }

    /// <summary>
    /// purchase is a product ID. Each coin branch consumes the product before raising
    /// CashPurchased, which lets the same pack be bought again; ad removal is not consumed, so it
    /// stays owned and shows up in later inventory queries. An ID matching no branch still logs the
    /// success flow events below but grants nothing.
    /// </summary>
    void updateDataOnInAppSuccess(string purchase)
    {
        string currentLvl = PreferenceManager.getXP_LEVEL().ToString();
        Debug.Log("purchaseSucceededEvent: " + purchase);

        // Success is appended to the equip-character flow only when InAppItemScript already added
        // its BuyButton step there.
        if (GAEventLogger.EquipCharacterFlow.Contains("BuyButton")) {
        	GAEventLogger.AppendAndLogEvent (ref GAEventLogger.EquipCharacterFlow, "Success");
        }
		GAEventLogger.AppendAndLogEvent (ref GAEventLogger.MainGameFlow, "Success");
		GAEventLogger.AppendAndLogEvent (ref GAEventLogger.OneTimeOfferFlow, "Success", "OneTimeOfferDialogue");

        if (purchase.Equals(InAppHandler.InAppID_AdRemoval))
        {
            // Same effect as finding ad removal in an inventory query: the status event is raised
            // with true and the static flag is set.
            AdStatusRecieved(true);
            areAdsDisabled = true;

			//Success
			GA.API.Design.NewEvent("Level" + currentLvl + ":RemoveAds:Success");
			GA.API.Business.NewEvent("Store:IAP:Success:","USD",99);
        }
        else if(purchase.Equals(InAppHandler.InAppID_Coins1))
        {
            // Consumption finishes later and its result only reaches the logging handlers
            // consumePurchaseSucceededEvent and consumePurchaseFailedEvent; CashPurchased is
            // raised without waiting for it.
            GoogleIAB.consumeProduct(InAppHandler.InAppID_Coins1);

            //Success
            GA.API.Design.NewEvent("Level" + currentLvl + ":Coin10:Success");
            GA.API.Business.NewEvent("Store:IAP:Success:","USD",99);

            CashPurchased(Coins1);
        }
        else if (purchase.Equals(InAppHandler.InAppID_Coins2))
        {
            GoogleIAB.consumeProduct(InAppHandler.InAppID_Coins2);

            //Success
            GA.API.Design.NewEvent("Level"+currentLvl+":Coin20:Success");
            GA.API.Business.NewEvent("Store:IAP:Success:","USD",199);

            CashPurchased(Coins2);

        }
        else if (purchase.Equals(InAppHandler.InAppID_Coins3))
        {
            GoogleIAB.consumeProduct(InAppHandler.InAppID_Coins3);

            //Success
            GA.API.Design.NewEvent("Level" + currentLvl + ":Coin60:Success");
            GA.API.Business.NewEvent("Store:IAP:Success:","USD",499);

            CashPurchased(Coins3);
        }
        else if (purchase.Equals(InAppHandler.InAppID_Coins4))
        {
            GoogleIAB.consumeProduct(InAppHandler.InAppID_Coins4);

            //Success
            GA.API.Design.NewEvent("Level" + currentLvl + ":Coin130:Success");
            GA.API.Business.NewEvent("Store:IAP:Success:","USD",999);

            CashPurchased(Coins4);
        }
        else if (purchase.Equals(InAppHandler.InAppID_Coins5))
        {
            GoogleIAB.consumeProduct(InAppHandler.InAppID_Coins5);

            //Success
            GA.API.Design.NewEvent("Level" + currentLvl + ":Coin275:Success");
            GA.API.Business.NewEvent("Store:IAP:Success:","USD",1999);

            CashPurchased(Coins5);
        }
        else if (purchase.Equals(InAppHandler.InAppID_Coins6))
        {
            GoogleIAB.consumeProduct(InAppHandler.InAppID_Coins6);

            //Success
            GA.API.Design.NewEvent("Level" + currentLvl + ":Coin700:Success");
            GA.API.Business.NewEvent("Store:IAP:Success:","USD",4999);

            CashPurchased(Coins6);
        }
        else if (purchase.Equals(InAppHandler.InAppID_Coins7))
        {
            GoogleIAB.consumeProduct(InAppHandler.InAppID_Coins7);

            //Success
            GA.API.Design.NewEvent("Level" + currentLvl + ":Coin1100:Success");
            GA.API.Business.NewEvent("Store:IAP:Success:","USD",7499);

            CashPurchased(Coins7);
        }
        else if (purchase.Equals(InAppHandler.InAppID_Coins8))
        {
            GoogleIAB.consumeProduct(InAppHandler.InAppID_Coins8);

            //Success
            GA.API.Design.NewEvent("Level" + currentLvl + ":Coin1500:Success");
            GA.API.Business.NewEvent("Store:IAP:Success:","USD",9999);

            CashPurchased(Coins8);
        }
    }

    /// <summary>
    /// error is matched by substring; an already-owned item is recovered by re-querying inventory,
    /// which sends it through server verification and consumption again.
    /// </summary>
    void purchaseFailedEvent(string error)
    {
        Debug.Log("purchaseFailedEvent: " + error);
        if (error.Contains("Item Already Owned"))
        {
            Debug.Log("Item Already Owned, now querying");

            GoogleIAB.queryInventory(new string[] { InAppID_AdRemoval ,InAppID_Coins1,InAppID_Coins2,InAppID_Coins3,InAppID_Coins4,InAppID_Coins5,InAppID_Coins6,InAppID_Coins7,InAppID_Coins8 });
        }
        else
        {
            // Raises the cancel listeners, then replaces them with an empty delegate, so handlers
            // added by earlier buy clicks run once for this failure and are not carried into later
            // failed attempts.
            InAppCanceled();
            InAppCanceled = delegate { };
        }



    }

    void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("consumePurchaseSucceededEvent: " + purchase);
    }
    void consumePurchaseFailedEvent(string error)
    {
        Debug.Log("consumePurchaseFailedEvent: " + error);
    }

    #region UTILITY METHODS
    /// <summary>
    /// These only start a purchase by product ID; the result arrives later through the plugin
    /// events subscribed in OnEnable.
    /// </summary>
    public static void Purchase_AdRemoval()
    {
        Debug.Log("Purchasing ad removal");
        GoogleIAB.purchaseProduct(InAppHandler.InAppID_AdRemoval);
    }

    public static void Purchase_Coins1()
    {                               
        GoogleIAB.purchaseProduct(InAppHandler.InAppID_Coins1);
    }
    public static void Purchase_Coins2()
    {
        GoogleIAB.purchaseProduct(InAppHandler.InAppID_Coins2);
    }
    public static void Purchase_Coins3()
    {
        GoogleIAB.purchaseProduct(InAppHandler.InAppID_Coins3);
    }
    public static void Purchase_Coins4()
    {
        GoogleIAB.purchaseProduct(InAppHandler.InAppID_Coins4);
    }

    public static void Purchase_Coins5()
    {
        GoogleIAB.purchaseProduct(InAppHandler.InAppID_Coins5);
    }
    public static void Purchase_Coins6()
    {
        GoogleIAB.purchaseProduct(InAppHandler.InAppID_Coins6);
    }
    public static void Purchase_Coins7()
    {
        GoogleIAB.purchaseProduct(InAppHandler.InAppID_Coins7);
    }
    public static void Purchase_Coins8()
    {
        GoogleIAB.purchaseProduct(InAppHandler.InAppID_Coins8);
    }
    /// <summary>
    /// The same inventory query used when billing becomes supported, so it re-reports ad status and
    /// re-verifies any unconsumed coin packs.
    /// </summary>
    public static void RestorePurchases()
    {
        
        GoogleIAB.queryInventory(new string[] { InAppID_AdRemoval,InAppID_Coins1,InAppID_Coins2,InAppID_Coins3,InAppID_Coins4,InAppID_Coins5,InAppID_Coins6,InAppID_Coins7,InAppID_Coins8 });
    }
    #endregion


    /// <summary>
    /// Handles ad removal and the first four coin packs only; any other product ID is logged and
    /// ignored.
    /// </summary>
    void purchaseSuccessfulEvent_iOS(string productID)
    {
        Debug.Log("*****purchaseSuccessfulEvent: " + productID);
        if (productID.Equals(InAppHandler.InAppID_AdRemoval))
        {
            AdStatusRecieved(true);
            areAdsDisabled = true;
        }
        else if (productID.Equals(InAppHandler.InAppID_Coins1))
        {
            CashPurchased(Coins1);
        }
        else if (productID.Equals(InAppHandler.InAppID_Coins2))
        {
            CashPurchased(Coins2);
        }
        else if (productID.Equals(InAppHandler.InAppID_Coins3))
        {
            CashPurchased(Coins3);
        }
        else if (productID.Equals(InAppHandler.InAppID_Coins4))
        {
            CashPurchased(Coins4);
        }
    }

    void purchaseFailureEvent_iOS(string productID)
    {
        Debug.Log("IOS: ******Store purchase fail");
    }

    /// <summary>
    /// Starts a purchase for any product ID; InAppItemScript calls this with the ID it got from
    /// InAppIDArray.
    /// </summary>
    public static void purchaseProduct(string pInAppId)
    {
        Debug.Log("********************* PURCHASE INAPP CALL ***********" + pInAppId);
        GoogleIAB.purchaseProduct(pInAppId);
    }
}
