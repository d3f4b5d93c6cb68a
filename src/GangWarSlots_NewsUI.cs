/*
 * Fills one news entry about another gang's action, and lets the player fight back. Setup stores
 * the news record and shows its portrait, wrapped message and time. onFightPressed copies the
 * record's IDs into the global opponent fields that the store and slot flow read. It then opens
 * the store screen and changes where the back button leads.
 */
using UnityEngine;

using GenericMenus;

public class GangWarSlots_NewsUI : MonoBehaviour
{
	[SerializeField]
	private GangWarSlotsUIRoot root;
	[SerializeField]
	private tk2dSprite portrait;
	[SerializeField]
	private TextMesh message;
	[SerializeField]
	private TextMesh time;

	private NewsBO cachedNews;

	public void Setup(NewsBO newsDetail)
	{
		cachedNews = newsDetail;
		portrait.SetSprite(Constants.getNameFromItemID(newsDetail.initiatorcharacterId));
		// The result text goes through ResolveTextSize with 28, the same helper other screens use
		// with their line-length setting.
		message.text = GM_UIConstants.ResolveTextSize(newsDetail.Result, 28);
		time.text = newsDetail.EventBefore;
	}
	private void onFightPressed()
	{
		// The back action runs before the opponent globals are set and before the screen switch.
		GenericMenus.GM_UIRootController.OnBackPressed();
		Constants.NEWS_ID = cachedNews.NewsId;
		Constants.Opponent_Gang_ID = cachedNews.InitiatorId;
		Constants.Opponent_Selected_Character = Constants.getNameFromItemID(cachedNews.initiatorcharacterId);
		root.BringScreenInView(GM_UIConstants.UI_Screens.STORE);
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "SlotScreen");
		// Back from the store now returns to the main screen and reopens the news list, instead of
		// the default back target.
		GenericMenus.GM_UIRootController.ReplaceBackButtonEventForScreen(() =>
		{
			root.BringScreenInView(GM_UIConstants.UI_Screens.MAIN);
			root.OnNewsPressed();
		});
	}
}
