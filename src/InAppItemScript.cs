/*
 * Drives one store button: setItem stores a pack's ID and quantity and fills its two labels, and
 * OnBuyClicked logs the click to the analytics flows and starts that purchase.
 */
using UnityEngine;

public class InAppItemScript : MonoBehaviour {

    public TextMesh txtCoinQuantity;
    public TextMesh txtPrice;

    private string inAppId;
    private int quantity;

    public void setItem(string pInAppId , int pQuantity , float pPrice)
    {
        this.inAppId=pInAppId;
        txtCoinQuantity.text = pQuantity + string.Empty;
        txtPrice.text = "$ " + pPrice;
        this.quantity = pQuantity;
    }

    public void OnBuyClicked()
    {
        // The BuyButton step added here is what lets InAppHandler append Success to this flow
        // after a verified purchase.
        if(GAEventLogger.EquipCharacterFlow.Contains("IAPStore"))
        {
            GAEventLogger.AppendAndLogEvent (ref GAEventLogger.EquipCharacterFlow, "Coin"+this.quantity);
            GAEventLogger.AppendAndLogEvent (ref GAEventLogger.EquipCharacterFlow, "BuyButton");
        }

        GAEventLogger.AppendAndLogEvent (ref GAEventLogger.MainGameFlow, "Coin"+this.quantity);
        GAEventLogger.AppendAndLogEvent (ref GAEventLogger.OneTimeOfferFlow, "Coin"+this.quantity, "OneTimeOfferDialogue");
        GAEventLogger.AppendAndLogEvent (ref GAEventLogger.MainGameFlow, "BuyButton");


        // A cancel handler is added on every click; InAppHandler clears all such handlers after
        // raising them on a failed purchase, so each runs only for the next failure.
        InAppHandler.InAppCanceled += delegate {
        	GAEventLogger.AppendAndLogEvent (ref GAEventLogger.MainGameFlow, "Fail");  
            GAEventLogger.AppendAndLogEvent (ref GAEventLogger.EquipCharacterFlow, "Fail","IAPStore");
            GAEventLogger.AppendAndLogEvent (ref GAEventLogger.OneTimeOfferFlow, "Fail","OneTimeOfferDialogue"); 
        };
        InAppHandler.purchaseProduct(this.inAppId);
    }

}
