/*
 * Shows a news entry as a popup with its title, a size-adjusted message and at most one reward
 * panel, chosen from the entry's category and item id. When the popup is hidden after OK, the
 * caller's callback runs.
 */
using UnityEngine;
using GenericMenus;

public class RewardPopupHandler : GM_UIView
{
	[SerializeField]
	private Transform CashGoldGun;
	
	[SerializeField]
	private Transform CashGold;

	[SerializeField]
	private Transform RP;

	[SerializeField]
	TextMesh Title;

	[SerializeField]
	TextMesh Message;

    private System.Action popUpClosed;
    
    public void SetUp(LeaderBoardNewsBo news, System.Action onClose)
    {
        popUpClosed = onClose;
        
        Show();
        
        // SetUp hides all three panels before showing one, so reusing the popup does not leave the
        // previous entry's panel visible.
        CashGoldGun.gameObject.SetActive(false);
        CashGold.gameObject.SetActive(false);
		RP.gameObject.SetActive(false);

        Title.text = news.newsTitle;

        Message.text = GM_UIConstants.ResolveTextSize(news.news, 30);

        // Category 0 shows no panel and category 3 shows the RP panel. Otherwise an entry with an
        // item id shows the cash, gold and gun panel, and any other entry shows the cash and gold
        // panel. Each panel displays news.gold.
        if (news.newscategory == 0.0)
        {
            return;
        }
        
		else if (news.newscategory == 3.0)
		{
			RP.gameObject.SetActive(true);

			RP.FindChild("RP").GetComponent<TextMesh>().text = news.gold.ToString("N0");
		}

		else if (news.itemid > 0)
        {
            CashGoldGun.gameObject.SetActive(true);
            
            CashGoldGun.FindChild("Gold").GetComponent<TextMesh>().text = news.gold.ToString("N0");
        }
        else
        {
            CashGold.gameObject.SetActive(true);
            
            CashGold.FindChild("Gold").GetComponent<TextMesh>().text = news.gold.ToString("N0");
        }
    }
    
    private void OnOKPressed()
    {
        // The stored onClose callback is passed to Hide as its completion action.
        Hide( () => {popUpClosed();} );
    }
}
