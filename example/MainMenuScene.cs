// The MainMenu scene: the menu root with its screens (main, fighters, store, online fights, register, leaderboard, news, tutorial, coin store).
using UnityEngine;
using GenericMenus;

public static partial class Scenes
{
	// The fighter cards: item id and the level that unlocks it.
	public static readonly string[] CharacterIds = { "Character_01", "Character_02", "Character_03", "Character_04" };
	/// <summary>
	/// Parallel to CharacterIds by index. The card loop reads both with the same i up to
	/// CharacterIds.Length, so the arrays must have the same length. For example, "Character_03"
	/// unlocks at level 2.
	/// </summary>
	public static readonly int[] CharacterUnlockLevels = { 1, 1, 2, 3 };

	/// <summary>
	/// Builds everything under the one "UIRoot" object and fills the root's fields by name through
	/// Set. The store is built before the tutorial, because three tutorial states are placed inside
	/// the store object.
	/// </summary>
	public static void BuildMainMenu ()
	{
		GameObject rootObj = Obj (null, "UIRoot");
		GangWarSlotsUIRoot root = rootObj.AddComponent<GangWarSlotsUIRoot> ();
		// Back sends onBackButtonPressed to the root object.
		Button (rootObj, "Back", rootObj, "onBackButtonPressed");
		Set (root, "topBar", BuildCommonUI (rootObj));

		// Main screen: play, online fights, leaderboard, news, and the fighter cards.
		GM_UIView main = Add<GM_UIView> (rootObj, "Main");
		GameObject play = Button (main.gameObject, "Play").gameObject;
		// Play carries a GM_UIButton targeting STORE plus a hook component. SetMessage routes its
		// click to onButtonPressedHook on the Play object itself.
		play.AddComponent<GM_UIButton> ().screen = GM_UIConstants.UI_Screens.STORE;
		play.AddComponent<GangWarSlots_PlayButtonHook> ();
		SetMessage (play, play, "onButtonPressedHook");
		// The FightOnline button's GameObject is kept as the root's fightOnlineButton, and its
		// click goes to OnPvpScreenButtonPressed on the root.
		Set (root, "fightOnlineButton", Button (main.gameObject, "FightOnline", rootObj, "OnPvpScreenButtonPressed").gameObject);
		Button (main.gameObject, "Leaderboard", rootObj, "OnLeaderboardPressed");
		Button (main.gameObject, "News", rootObj, "OnNewsPressed");
		AnimateTweenUsingPositionArray logo = Add<AnimateTweenUsingPositionArray> (main.gameObject, "Logo");
		// The logo gets one tween point, (0, 3, 0). The character screen gets one point at zero.
		logo.positions = new Vector3[] { new Vector3 (0f, 3f, 0f) };
		Set (root, "logo", logo);
		AnimateTweenUsingPositionArray characterScreen = Inactive (Add<AnimateTweenUsingPositionArray> (main.gameObject, "CharacterScreen"));
		characterScreen.positions = new Vector3[] { Vector3.zero };
		Set (root, "characterScreen", characterScreen);
		GameObject cards = Obj (characterScreen.gameObject, "Cards");
		for (int i = 0; i < CharacterIds.Length; i++)
			BuildCharacterCard (cards, CharacterIds [i], CharacterUnlockLevels [i]);

		Set (root, "mainScreen", main);
		GM_UIView store = BuildStore (rootObj);
		Set (root, "storeScreen", store);
		Set (root, "pvpScreen", BuildPvpScreen (rootObj, root));
		Set (root, "registerScreen", BuildRegisterScreen (rootObj));
		Set (root, "leaderboard", BuildLeaderboard (rootObj));
		Set (root, "newsScreen", BuildNews (rootObj, root));
		// The tutorial receives the store's GameObject as the parent for its later states.
		Set (root, "tutorialScreen", BuildStoreTutorial (rootObj, store.gameObject));

		GM_UIHealthSuggestionScreenController refill = Inactive (Add<GM_UIHealthSuggestionScreenController> (rootObj, "RefillScreen"));
		Set (refill, "message", Text (refill.gameObject, "Message"));
		Set (refill, "value", Text (refill.gameObject, "Value"));
		Button (refill.gameObject, "Close", refill.gameObject, "OnClosePressed");
		// The same refill controller fills two root fields, refillScreen and
		// healthRefillSuggestion.
		Set (root, "refillScreen", refill);
		Set (root, "healthRefillSuggestion", refill);

		// The blocker is passed through Inactive before it is stored on the root.
		Set (root, "invisibleScreenBlocker", Inactive (Obj (rootObj, "Blocker")));
		LightAnimScript lights = Add<LightAnimScript> (rootObj, "Lights");
		Set (lights, "lights", Obj (lights.gameObject, "Bulbs"));
		Set (root, "topBarLights", lights);
	}

	static void BuildCharacterCard (GameObject parent, string itemId, int unlockLevel)
	{
		// The card object is a sprite named and drawn with the item id. Its Select and Buy buttons
		// send to the card itself.
		GameObject card = Sprite (parent, itemId, itemId).gameObject;
		GangWarSlots_CharacterUIHandler handler = card.AddComponent<GangWarSlots_CharacterUIHandler> ();
		Set (handler, "itemID", itemId);
		Set (handler, "unlockLevel", unlockLevel);
		Set (handler, "health", Text (card, "Health"));
		Set (handler, "punch", Text (card, "Punch"));
		Set (handler, "kick", Text (card, "Kick"));
		Set (handler, "price", Text (card, "Price"));
		Set (handler, "selectButton", Button (card, "Select", card, "OnSelectPressed").gameObject);
		Set (handler, "buyButton", Button (card, "Buy", card, "OnBuyPressed").gameObject);
		// The lock overlay and its text are kept separately, so the handler can address the
		// overlay as a whole.
		GameObject lockOverlay = Obj (card, "Lock");
		Set (handler, "lockOverlay", lockOverlay);
		Set (handler, "lockText", Text (lockOverlay, "Text"));
	}

	// The slot screen: item tabs and pages, the eight equipment slots, and the fight button.
	static GM_UIView BuildStore (GameObject parent)
	{
		GM_UIView view = Inactive (Add<GM_UIView> (parent, "Store"));
		GameObject store = view.gameObject;
		// Both controllers sit on the store object and are linked in both directions, through
		// itemsController and storeHandler.
		GangWarSlotsStoreController controller = store.AddComponent<GangWarSlotsStoreController> ();
		GangWarSlotsStoreItemsController items = store.AddComponent<GangWarSlotsStoreItemsController> ();
		Set (controller, "itemsController", items);
		Set (controller, "message", Text (store, "Message"));
		Set (items, "storeHandler", controller);
		// Each item type is fetched separately and copied to an array.
		Set (items, "attackItems", ItemsOfType (GPC.ItemType.attack).ToArray ());
		Set (items, "defenceItems", ItemsOfType (GPC.ItemType.defense).ToArray ());
		Set (items, "energyItems", ItemsOfType (GPC.ItemType.energy).ToArray ());
		Set (items, "healthItems", ItemsOfType (GPC.ItemType.health).ToArray ());
		items.leftArrow = Button (store, "Left", store, "onLeftArrowPressed").gameObject;
		items.rightArrow = Button (store, "Right", store, "onRightArrowPressed").gameObject;

		GameObject list = Obj (store, "Items");
		// Six item entries, "Item1" to "Item6". Each is a Button with its own tk2dSprite, and its
		// click is routed to onItemClicked on the entry itself.
		GangWarSlotsItemHandler[] itemsUI = new GangWarSlotsItemHandler[6];
		for (int i = 0; i < itemsUI.Length; i++) {
			GameObject entry = Button (list, "Item" + (i + 1)).gameObject;
			entry.AddComponent<tk2dSprite> ();
			GangWarSlotsItemHandler handler = itemsUI [i] = entry.AddComponent<GangWarSlotsItemHandler> ();
			SetMessage (entry, entry, "onItemClicked");
			Set (handler, "storeHandler", controller);
			// "item" is the child sprite "Sprite", not the tk2dSprite on the entry object.
			Set (handler, "item", Sprite (entry, "Sprite", ""));
			Set (handler, "cost", Text (entry, "Cost"));
			Set (handler, "name", Text (entry, "Name"));
			Set (handler, "pay3Val", Text (entry, "Pay3"));
			Set (handler, "pay4Val", Text (entry, "Pay4"));
			Set (handler, "pay5Val", Text (entry, "Pay5"));
		}
		Set (items, "itemsUI", itemsUI);

		// Tabs, in the order the controller indexes them: attack, health, energy, defence, all.
		GameObject tabs = Obj (store, "Tabs");
		string[] tabNames = { "Attack", "Health", "Energy", "Defence", "All" };
		// Parallel to tabNames by index. Sprite names use the lowercased tab name, for example
		// "Defence" gives "tab_defence_up" and "tab_defence_down".
		string[] tabMessages = { "onItemTypeAttackSelected", "onItemTypeHealthSelected", "onItemTypeEnergySelected", "onItemTypeDefenceSelected", "onItemTypeAllSelected" };
		tk2dSprite[] typeSprites = new tk2dSprite[tabNames.Length];
		for (int i = 0; i < tabNames.Length; i++)
			typeSprites [i] = SpriteButton (tabs, tabNames [i], store, tabMessages [i], "tab_" + tabNames [i].ToLower () + "_up", "tab_" + tabNames [i].ToLower () + "_down").GetComponent<tk2dSprite> ();
		Set (items, "typeSprites", typeSprites);

		// Slots 1-4 attack, 5 health, 6-7 energy, 8 defense; each button is named by its number.
		GameObject slots = Obj (store, "Slots");
		// Eight slot buttons, named "1" to "8".
		tk2dSprite[] slotEquipment = new tk2dSprite[8];
		for (int i = 0; i < slotEquipment.Length; i++) {
			GameObject slot = Button (slots, (i + 1).ToString ()).gameObject;
			// Each slot starts with its collider disabled, and its item sprite's ScaleAnimation
			// also disabled.
			slot.collider.enabled = false;
			Set (slot.AddComponent<GangWarSlotsEquipButtonHandler> (), "store", controller);
			SetMessage (slot, slot, "onSlotSelected");
			// Every slot starts on the "empty_slot" sprite.
			slotEquipment [i] = Sprite (slot, "Item", "empty_slot");
			slotEquipment [i].gameObject.AddComponent<ScaleAnimation> ().enabled = false;
		}
		Set (controller, "slotEquipment", slotEquipment);

		GameObject fight = Button (store, "Fight").gameObject;
		// Fight targets the GAMEPLAY screen, and its click goes to onButtonPressed on the Fight
		// object.
		fight.AddComponent<GM_UIButton> ().screen = GM_UIConstants.UI_Screens.GAMEPLAY;
		SetMessage (fight, fight, "onButtonPressed");
		Button (store, "Close", store, "OnClosePressed");
		return view;
	}

	static GangWarSlotsPVPScreen BuildPvpScreen (GameObject parent, GangWarSlotsUIRoot root)
	{
		GangWarSlotsPVPScreen pvp = Inactive (Add<GangWarSlotsPVPScreen> (parent, "PvpScreen"));
		Set (pvp, "participants", Text (pvp.gameObject, "Participants"));
		pvp.autoScrollableArea = Add<tk2dUIScrollableArea> (pvp.gameObject, "Scroll");
		tk2dUILayoutContainer content = Add<tk2dUILayoutContainer> (pvp.autoScrollableArea.gameObject, "Content");
		// The scroll area's content container is the "Content" object that holds the row.
		pvp.autoScrollableArea.ContentLayoutContainer = content;

		// The first row, which the screen clones for the others.
		GameObject row = Obj (content.gameObject, "Row");
		row.AddComponent<tk2dUILayout> ();
		GangWarSlots_ParticipantUI participant = row.AddComponent<GangWarSlots_ParticipantUI> ();
		Set (participant, "root", root);
		Set (participant, "name", Text (row, "Name"));
		Set (participant, "level", Text (row, "Level"));
		Set (participant, "icon", Sprite (row, "Icon", ""));
		Set (participant, "iconTexture", Add<tk2dSpriteFromTexture> (row, "IconTexture"));
		participant.attack = SpriteButton (row, "Attack", row, "onAttackPressed");
		// The Invite button is passed through Inactive, while Attack is not. Both send to the row.
		participant.Invite = Inactive (SpriteButton (row, "Invite", row, "onInvitePressed"));
		participant.divider = Obj (row, "Divider");
		// The participant component on "Row" is stored as the screen's prefab.
		Set (pvp, "prefabForParticipant", participant);
		Button (pvp.gameObject, "ShowMore", pvp.gameObject, "onShowMoreButtonPressed");
		Button (pvp.gameObject, "Close", pvp.gameObject, "OnClosePressed");
		return pvp;
	}

	static GangWarSlots_RegisterScreenHandler BuildRegisterScreen (GameObject parent)
	{
		GangWarSlots_RegisterScreenHandler register = Inactive (Add<GangWarSlots_RegisterScreenHandler> (parent, "RegisterScreen"));
		register.gangNameInputTxtbox = new Rect (0.1f, 0.4f, 0.8f, 0.1f);
		register.fontSize = 0.05f;
		// The error text is passed through Inactive.
		Set (register, "errorText", Inactive (Text (register.gameObject, "Error")));
		Button (register.gameObject, "Save", register.gameObject, "onSavePressed");
		Button (register.gameObject, "Close", register.gameObject, "OnClosePressed");
		return register;
	}

	static LeaderboardViewHandler BuildLeaderboard (GameObject parent)
	{
		LeaderboardViewHandler board = Inactive (Add<LeaderboardViewHandler> (parent, "Leaderboard"));
		// Ten text rows, "Row1" to "Row10".
		TextMesh[] rows = new TextMesh[10];
		for (int i = 0; i < rows.Length; i++)
			rows [i] = Text (board.gameObject, "Row" + (i + 1));
		Set (board, "rows", rows);
		Set (board, "position", Text (board.gameObject, "Position"));
		Set (board, "timeLeft", Text (board.gameObject, "TimeLeft"));
		Set (board, "rewards", Text (board.gameObject, "Rewards"));
		Button (board.gameObject, "Close", board.gameObject, "OnClosePressed");

		// The leaderboard's news popups show over the menu, so the popup sits beside the board.
		RewardPopupHandler popup = Inactive (Add<RewardPopupHandler> (parent, "RewardPopup"));
		Set (popup, "Title", Text (popup.gameObject, "Title"));
		Set (popup, "Message", Text (popup.gameObject, "Message"));
		// Each reward panel is an object passed through Inactive, holding a single text child.
		// CashGoldGun and CashGold both name that child "Gold".
		Set (popup, "CashGoldGun", RewardPanel (popup.gameObject, "CashGoldGun", "Gold"));
		Set (popup, "CashGold", RewardPanel (popup.gameObject, "CashGold", "Gold"));
		Set (popup, "RP", RewardPanel (popup.gameObject, "RP", "RP"));
		Button (popup.gameObject, "OK", popup.gameObject, "OnOKPressed");
		Set (board, "rewardPopup", popup);
		return board;
	}

	static Transform RewardPanel (GameObject parent, string name, string textName)
	{
		GameObject panel = Inactive (Obj (parent, name));
		Text (panel, textName);
		return panel.transform;
	}

	static NewsViewHandler BuildNews (GameObject parent, GangWarSlotsUIRoot root)
	{
		NewsViewHandler news = Inactive (Add<NewsViewHandler> (parent, "News"));
		// The news row template is passed through Inactive. Its Fight button sends onFightPressed
		// to the row itself.
		GameObject row = Inactive (Obj (news.gameObject, "Row"));
		GangWarSlots_NewsUI ui = row.AddComponent<GangWarSlots_NewsUI> ();
		Set (ui, "root", root);
		Set (ui, "portrait", Sprite (row, "Portrait", ""));
		Set (ui, "message", Text (row, "Message"));
		Set (ui, "time", Text (row, "Time"));
		Button (row, "Fight", row, "onFightPressed");
		Set (news, "rowTemplate", ui);
		Set (news, "emptyText", Text (news.gameObject, "Empty"));
		Button (news.gameObject, "Close", news.gameObject, "OnClosePressed");
		return news;
	}

	// The store tutorial's five states: welcome (OK goes on) and press Play on the tutorial view; then, on the
	// slot screen (the view hides itself), buy an item, put it in a slot, fight.
	static GangWarSlots_TutorialUI BuildStoreTutorial (GameObject parent, GameObject store)
	{
		GangWarSlots_TutorialUI tutorial = Inactive (Add<GangWarSlots_TutorialUI> (parent, "Tutorial"));
		// The length of this array sets the number of states, "TutorialState0" to
		// "TutorialState4".
		string[] hints = { "Equip weapons to win fights", "Tap Play", "Buy an item", "Put it in a slot", "Tap Fight" };
		GameObject[] states = new GameObject[hints.Length];
		for (int i = 0; i < states.Length; i++) {
			// States 0 and 1 go under the tutorial object. States 2 to 4 go under the store
			// object.
			states [i] = Inactive (Obj (i < 2 ? tutorial.gameObject : store, "TutorialState" + i));
			// From state 2 on, the text sits in a GM_UIView "Hint" inside the state. For example,
			// state 3's text is at Store/TutorialState3/Hint/Text.
			GameObject hint = i < 2 ? states [i] : Add<GM_UIView> (states [i], "Hint").gameObject;
			Text (hint, "Text", hints [i]);
		}
		// Only the welcome state gets a button. It sends ActionPerformedLocal to the tutorial
		// object.
		Button (states [0], "OK", tutorial.gameObject, "ActionPerformedLocal");
		Set (tutorial, "states", states);
		// The view hides itself halfway through its tutorial coroutine, which must go on.
		Set (tutorial, "deactivateOnHide", false);
		return tutorial;
	}

	// ---- What both scenes hold: the top bar with its coin store, the loading and error screens ----

	static GM_UITopBarController BuildCommonUI (GameObject parent)
	{
		GM_UITopBarController topBar = Add<GM_UITopBarController> (parent, "TopBar");
		GameObject bar = topBar.gameObject;
		Set (topBar, "coins", Text (bar, "Coins"));
		Set (topBar, "level", Text (bar, "Level"));
		Set (topBar, "levelBar", Obj (bar, "LevelBar").transform);
		Set (topBar, "health", Text (bar, "Health"));
		Set (topBar, "healthBar", Obj (bar, "HealthBar").transform);
		Set (topBar, "stamina", Text (bar, "Stamina"));
		Set (topBar, "staminaBar", Obj (bar, "StaminaBar").transform);
		Button (bar, "CoinButton", bar, "onTopBarInappPressed");

		// The coin store: eight packs.
		InAppScreenHandler coinStore = Inactive (Add<InAppScreenHandler> (parent, "CoinStore"));
		// One pack per InAppHandler.TOTAL_ITEMS, named "Pack1" and up.
		coinStore.items = new InAppItemScript[InAppHandler.TOTAL_ITEMS];
		for (int i = 0; i < coinStore.items.Length; i++) {
			GameObject pack = Button (coinStore.gameObject, "Pack" + (i + 1)).gameObject;
			InAppItemScript item = coinStore.items [i] = pack.AddComponent<InAppItemScript> ();
			// Each pack's click is routed to OnBuyClicked on the pack itself.
			SetMessage (pack, pack, "OnBuyClicked");
			item.txtCoinQuantity = Text (pack, "Coins");
			item.txtPrice = Text (pack, "Price");
		}
		Button (coinStore.gameObject, "Close", coinStore.gameObject, "OnClosePressed");
		Set (topBar, "inAppScreen", coinStore);

		GM_UILoadingScreenController loading = Add<GM_UILoadingScreenController> (parent, "Loading");
		// The loading and error panels are each created through Inactive, and each controller
		// holds both its panel and the panel's message text.
		GameObject panel = Inactive (Obj (loading.gameObject, "Panel"));
		Set (loading, "panel", panel);
		Set (loading, "message", Text (panel, "Message"));

		GM_UIErrorScreenController error = Add<GM_UIErrorScreenController> (parent, "Error");
		panel = Inactive (Obj (error.gameObject, "Panel"));
		Set (error, "panel", panel);
		Set (error, "message", Text (panel, "Message"));
		// Retry lives on the error panel but sends OnRetryPressed to the error object.
		Button (panel, "Retry", error.gameObject, "OnRetryPressed");

		return topBar;
	}

	// Sets the inspector message of the tk2dUIItem on go.
	static void SetMessage (GameObject go, GameObject target, string method)
	{
		// Every caller passes an object made by Button, so the tk2dUIItem this reads is already
		// there.
		tk2dUIItem item = go.GetComponent<tk2dUIItem> ();
		item.sendMessageTarget = target;
		item.SendMessageOnClickMethodName = method;
	}
}
