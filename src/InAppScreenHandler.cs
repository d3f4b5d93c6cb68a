/*
 * Fills each store item from InAppHandler's parallel arrays by position, so items must be ordered
 * like InAppIDArray and number at most eight.
 */
using UnityEngine;

public class InAppScreenHandler : GenericMenus.GM_UIView
{
    public InAppItemScript[] items;

    void Awake()
    {
        base.Awake();
        for (int i = 0; i < this.items.Length; i++)
        {
            this.setItemDetails(i,this.items[i]);
        }
    }

    void setItemDetails(int index , InAppItemScript pItem)
    {
        pItem.setItem(InAppHandler.InAppIDArray[index],InAppHandler.CoinsQuantityArray[index],InAppHandler.PriceCoinsArray[index]);
    }


}
