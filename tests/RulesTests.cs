// The rules, branches and error paths the features rest on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Game;

public class RulesTests : GameTest
{
	// ---- Requests ----

	static string Fields (request r)
	{
		// Sorting by key with the ordinal comparer and formatting every value with the invariant
		// culture makes two requests compare equal as strings whatever order the fields were added
		// in and whatever the machine's locale is. An int 9 and the string "9" both print "9", and
		// the double 7.5 always prints "7.5", never "7,5".
		return string.Join ("&", r.call_params.OrderBy (p => p.Key, StringComparer.Ordinal).Select (p => p.Key + "=" + Convert.ToString (p.Value, CultureInfo.InvariantCulture)));
	}

	/// <summary>
	/// Builds the expected field string from the fields every request carries, plus gangId when
	/// gang is true, plus the extra fields given as alternating key and value. The array must have
	/// an even length, because each key reads the entry after it.
	/// </summary>
	static string Expected (string page, bool gang, params string[] fields)
	{
		request r = new request ();
		r.call_params ["buildType"] = 2;
		r.call_params ["appType"] = 2600;
		r.call_params ["PageName"] = page;
		r.call_params ["imeiNumber"] = ServerConstants.IMEI_VALUE;
		// 77 is the GangId the test caches before calling the builders. Login and registration
		// pass false because their expected strings carry no gangId.
		if (gang)
			r.call_params ["gangId"] = 77;
		for (int i = 0; i < fields.Length; i += 2)
			r.call_params [fields [i]] = fields [i + 1];
		return Fields (r);
	}

	[Fact]
	public void RequestBuilder_EachCallSendsItsPageAndTheFieldsTheServerReads ()
	{
		NewDevice ();
		// The builders that send gangId read it from this cached gang, so it must be set before
		// any of them runs.
		Constants.CachedServerData_GangBO = new gangBO { GangId = 77 };
		Assert.Equal (Expected ("gwslot_login.aspx", false), Fields (RequestBuilder.GetLoginRequestObject ()));
		Assert.Equal (Expected ("gwslot_register.aspx", false, "eid", "a@b", "name", "G"), Fields (RequestBuilder.GetRegistrationRequestObject ("a@b", "G")));
		// The first argument, "other", appears in none of the expected fields, so the request
		// never sends it.
		Assert.Equal (Expected ("gwslot_updatefbId.aspx", true, "fbid", "f1"), Fields (RequestBuilder.GetUpdateFBwithIMEIRequestObject ("other", "f1")));
		Assert.Equal (Expected ("gwslot_changeName.aspx", true, "name", "G"), Fields (RequestBuilder.GetChangeNameRequestObject ("G")));
		Assert.Equal (Expected ("gwslot_getweaponsList.aspx", true), Fields (RequestBuilder.GetWeaponsRequestObject ()));
		Assert.Equal (Expected ("gwslot_getFighterlist.aspx", true), Fields (RequestBuilder.GetFightersRequestObject ()));
		Assert.Equal (Expected ("gwslot_getUsersfbids.aspx", true, "Allgangs", "1,2"), Fields (RequestBuilder.GetFBFightersRequestObject ("1,2")));
		Assert.Equal (Expected ("gwslot_store.aspx", true, "ItemId", "9", "IsDiscounted", "1"), Fields (RequestBuilder.GetWeaponsPurchaseRequestObject (9, 1)));
		Assert.Equal (Expected ("gwslot_AvailstatsRefill.aspx", true, "Id", "2"), Fields (RequestBuilder.GetRefillPurchaseRequestObject (2)));
		// Sync and mission start go to the same page. They differ only in the missionStart flag (0
		// or 1) and in the opponentGangid that mission start adds.
		Assert.Equal (Expected ("gwslot_sync.aspx", true, "missionStart", "0", "CurrentEnergy", "1", "CurrentHealth", "2", "CurrentStamina", "3"), Fields (RequestBuilder.GetSyncRequestObject (1, 2, 3)));
		Assert.Equal (Expected ("gwslot_sync.aspx", true, "missionStart", "1", "CurrentEnergy", "1", "CurrentHealth", "2", "CurrentStamina", "3", "opponentGangid", "5"), Fields (RequestBuilder.GetMissionStartRequestObject (1, 2, 3, 5)));
		// Both outcomes are checked: gangfightResult is "1" for a win and "0" for a loss. The
		// double cash argument 7.5 must come through formatting unchanged.
		foreach (bool won in new[] { true, false })
			Assert.Equal (Expected ("gwslot_MissionCompleted.aspx", true, "missionStart", "1", "CurrentEnergy", "1", "CurrentHealth", "2", "CurrentStamina", "3", "KillPointsGained", "4", "ExperiencePointsGained", "5",
			                        "GoldGained", "6", "CashGained", "7.5", "opponentGangid", "8", "gangfightResult", won ? "1" : "0"), Fields (RequestBuilder.GetMissionCompleteRequestObject (1, 2, 3, 4, 5, 6, 7.5, 8, won)));
		Assert.Equal (Expected ("gwslot_LeadersBoard.aspx", true, "leaderBoardCategory", "3"), Fields (RequestBuilder.GetLoadLeaderboardRequestObject (3)));
		// The market field is not an argument, so the builder fills it in itself.
		Assert.Equal (Expected ("gwslot_InappGoldPurchase.aspx", true, "market", "google", "actionType", "1", "jsonData", "{}", "signature", "s", "orderId", "o"), Fields (RequestBuilder.GetInAppVerifyRequestObject (1, "{}", "s", "o")));
		Assert.Equal (Expected ("gwslot_equipedSlots.aspx", true, "calltype", "1", "AllSlots", "1:2"), Fields (RequestBuilder.GetUpdateEquippedSlotsRequestObject (1, "1:2")));
		Assert.Equal (Expected ("gwslot_updateRegistrationId.aspx", true, "registrationid", "r"), Fields (RequestBuilder.GetRegisterGCMRequestObject ("r")));
		Assert.Equal (Expected ("gwslot_getNewsUpdates.aspx", true, "newsId", "4"), Fields (RequestBuilder.GetNewsRequestObject (4)));
		Assert.Equal (Expected ("gwslot_deleteNewsUpdates.aspx", true, "newsId", "4"), Fields (RequestBuilder.GetDeleteNewsRequestObject (4)));
	}

	[Fact]
	public void Start_AFailedLoginIsShownAndTriedAgain ()
	{
		NewDevice ();
		// Port 1 on the loopback address refuses the connection, so the first login fails. The
		// loading status must then end with " - retrying".
		ServerConstants.SERVER_URL = "http://127.0.0.1:1/";
		Application.LoadLevel (Scenes.LoadingScene);
		Until (() => Text ("Loading/Status")?.EndsWith (" - retrying") == true);
		// Restoring the real server URL while the screen is still retrying proves the retry reads
		// the URL again and reaches the main menu without a relaunch.
		ServerConstants.SERVER_URL = Url;
		Until (() => Application.loadedLevelName == Scenes.MainMenu);
	}

	// ---- Level, store, equipment ----

	[Fact]
	public void TopBar_LevelAndItsBarFollowTheXP ()
	{
		string imei = NewDevice ();
		Post (imei, "gwslot_login.aspx");
		// Level 2 runs from 10 to 30 XP.
		Post (imei, "gwslot_MissionCompleted.aspx", "ExperiencePointsGained", "15", "CurrentHealth", "100", "CurrentStamina", "100");
		Launch ();
		Assert.Equal ("2", Text ("UIRoot/TopBar/Level"));
		// XP 15 in level 2 (10 to 30) gives (15 - 10) / (30 - 10) = 0.25 as the bar's x scale,
		// checked to 3 decimals.
		Assert.Equal (0.25f, Host.Find ("UIRoot/TopBar/LevelBar").transform.localScale.x, 3);
		int cur, max, min;
		// At exactly 30 XP the player is already level 3, so a level's upper bound is the start of
		// the next one. The outs come back as cur = 30, max = 60 and min = 30.
		Constants.CachedServerData_GangBO.xp = 30;
		Assert.Equal (3, PreferenceManager.getXP_LEVEL (out cur, out max, out min));
		Assert.Equal (new[] { 30, 60, 30 }, new[] { cur, max, min });
	}

	[Fact]
	public void Store_PagesSixItemsATabAndTheAllTabInItsOrder ()
	{
		Start ();
		OpenStore ();
		// Sixteen attack items at six a page give pages of 6, 6 and 4. Left is hidden on the first
		// page and Right on the last.
		const string store = "UIRoot/Store/";
		Assert.Equal ("Stick", Text (store + "Items/Item1/Name"));
		Assert.False (Active (store + "Left"));
		Tap (store + "Right");
		Assert.Equal ("Knuckle", Text (store + "Items/Item1/Name"));
		Assert.True (Active (store + "Left"));
		Tap (store + "Right");
		// The last page of the 16 attack items holds 4.
		Assert.Equal ("Rifile", Text (store + "Items/Item1/Name"));
		Assert.Equal ("Oil", Text (store + "Items/Item4/Name"));
		Assert.False (Active (store + "Items/Item5"));
		Assert.False (Active (store + "Right"));
		Tap (store + "Left");
		Tap (store + "Left");
		Assert.Equal ("Stick", Text (store + "Items/Item1/Name"));

		// The All tab lists the attack items first and carries on into the next type on the same
		// page. On its third page, "Oil" at entry 4 is followed by "Repair Kit" at entry 5.
		Tap (store + "Tabs/All");
		Tap (store + "Right");
		Tap (store + "Right");
		Assert.Equal ("Oil", Text (store + "Items/Item4/Name"));
		Assert.Equal ("Repair Kit", Text (store + "Items/Item5/Name"));
		Tap (store + "Tabs/Defence");
		// The tab change is given time to finish before the entries are read. It must also restart
		// on the first page, since All was left on page three.
		Host.Run (0.2f);
		Assert.Equal ("Armor Plate", Text (store + "Items/Item1/Name"));
		// Defence entries label their Pay5 field "Def", and the tab holds fewer than five items.
		Assert.Equal ("Def", Text (store + "Items/Item1/Pay5"));
		Assert.False (Active (store + "Items/Item5"));
		Assert.Equal ("sprite tab_defence_down", Sprite (store + "Tabs/Defence"));
		Assert.Equal ("sprite tab_all_up", Sprite (store + "Tabs/All"));
	}

	// An owned item may go only into the slots of its type (numbered from 1).
	[Theory]
	[InlineData ("Attack", 2, 2, "attack_2", new[] { 1, 2, 3, 4 })]
	[InlineData ("Health", 21, 1, "health_1", new[] { 5 })]
	[InlineData ("Energy", 25, 1, "energy_1", new[] { 6, 7 })]
	[InlineData ("Defence", 17, 1, "defense_1", new[] { 8 })]
	public void Store_AnOwnedItemGoesIntoTheSlotsOfItsType (string tab, int serverId, int entry, string item, int[] slots)
	{
		string imei = NewDevice ();
		Post (imei, "gwslot_login.aspx");
		// The item is bought on the server before launch, so the store must already show the entry
		// as "Purchased". Each data row pairs a server id with its tab entry and item name.
		Post (imei, "gwslot_store.aspx", "ItemId", serverId.ToString ());
		Launch ();
		OpenStore ();
		Tap ("UIRoot/Store/Tabs/" + tab);
		Host.Run (0.2f);
		Assert.Equal ("Purchased", Text ("UIRoot/Store/Items/Item" + entry + "/Cost"));
		Tap ("UIRoot/Store/Items/Item" + entry);
		Assert.Equal ("Select a slot to place item", Text ("UIRoot/Store/Message"));
		// After choosing an item, only the colliders of its own slots are enabled: 1–4 for attack,
		// 5 for health, 6–7 for energy and 8 for defence.
		for (int s = 1; s <= 8; s++)
			Assert.Equal (slots.Contains (s), Host.Find ("UIRoot/Store/Slots/" + s).collider.enabled);
		// Tapping the last allowed slot checks that rows with several slots accept a slot other
		// than the first.
		int last = slots [slots.Length - 1];
		Tap ("UIRoot/Store/Slots/" + last);
		Assert.Equal ("sprite " + item, Sprite ("UIRoot/Store/Slots/" + last + "/Item"));
		int slot;
		Assert.True (Constants.getIsItemEquipped (item, out slot));
		Assert.Equal (last, slot);
		// A filled slot turns its collider off again.
		Assert.False (Host.Find ("UIRoot/Store/Slots/" + last).collider.enabled);
	}

	// ---- News ----

	static NewsBO News (int id, DateTime date)
	{
		// The fixed Result "cached id" and EventBefore "old" let the test tell fields recomputed
		// on load from ones kept from the cache.
		return new NewsBO { NewsId = id, InitiatorId = 2, initiatorcharacterId = 31, Result = "cached " + id, EventDate = date, EventBefore = "old" };
	}

	[Fact]
	public void News_MergesTheCacheWithAgesNewFirstAndKeepsFifty ()
	{
		string imei = NewDevice ();
		Post (imei, "gwslot_login.aspx");
		// Asking for news after id 0 returns the server's latest items; the first one's id is
		// reused in the cache below.
		int serverId = (int)Post (imei, "gwslot_getNewsUpdates.aspx", "newsId", "0") ["news"] [0] ["NewsId"];
		// Ids above the server's, but for the one that repeats the server's news.
		const int b = 100000;
		DateTime now = DateTime.Now;
		// The cache holds 56 items. The first repeats the server's id but with a nine-day-old
		// date, and the next five have known ages for checking the age labels. Fifty more are one
		// hour old.
		List<NewsBO> cached = new List<NewsBO> {
			News (serverId, now.AddDays (-9)),
			News (b + 1, now - new TimeSpan (2, 3, 0, 30)),
			News (b + 2, now - new TimeSpan (2, 0, 0, 30)),
			News (b + 3, now - new TimeSpan (0, 5, 10, 30)),
			News (b + 4, now - new TimeSpan (0, 0, 7, 30)),
			News (b + 5, now.AddSeconds (-10)),
		};
		for (int id = b + 6; id <= b + 55; id++)
			cached.Add (News (id, now.AddHours (-1)));
		PreferenceManager.SetNewsJSON (ServerConstants.GetJSONFromObjectNoEncryption (cached));
		Launch ();
		Tap ("UIRoot/Main/News");
		Until (() => Active ("UIRoot/News/Row0"));

		List<NewsBO> saved = ServerConstants.GetValueFromJSON<List<NewsBO>> (PreferenceManager.GetNewsJSON ());
		// The merged list is cut to 50. Index i holds b + i from index 1 on, so b + 50 to b + 55
		// are dropped. The order is not by date: the one-hour-old items come after b + 1, which is
		// two days old.
		Assert.Equal (50, saved.Count);
		// For the repeated id, the server's copy replaces the cached one, both its Result and its
		// date of about two hours ago.
		Assert.Equal (serverId, saved [0].NewsId);
		Assert.Equal ("Street Kings attacked you and won", saved [0].Result);
		Assert.InRange ((now - saved [0].EventDate).TotalMinutes, 124, 127);
		Assert.Equal (new[] { b + 1, b + 2, b + 3, b + 4, b + 5 }, saved.Skip (1).Take (5).Select (n => n.NewsId));
		// Ages are truncated to whole units. 2 days 3 h 0 m 30 s gives "2D 3h ago"; 2 days 0 h
		// gives just "2D"; 5 h 10 m 30 s gives "5h 10m ago"; 7 m 30 s gives "7m ago"; and 10 s
		// gives "just now".
		Assert.Equal (new[] { "2D 3h ago", "2D", "5h 10m ago", "7m ago", "just now" }, saved.Skip (1).Take (5).Select (n => n.EventBefore));
		Assert.Equal (b + 49, saved [49].NewsId);
		// The cached EventDate survives the JSON save and reload to within one second.
		Assert.InRange ((saved [1].EventDate - cached [1].EventDate).Duration ().TotalSeconds, 0, 1);
		Assert.Equal ("2D 3h ago", Text ("UIRoot/News/Row1/Time"));
		Assert.Equal ("cached " + (b + 1), Text ("UIRoot/News/Row1/Message"));
	}

	// ---- Coin store ----

	// Coins come only after the server checked the receipt; a refused one stays unconsumed and is checked again.
	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void InApp_ThePaidPurchaseGivesCoinsOnlyWhenTheServerAcceptsItsReceipt (bool accepted)
	{
		string imei = NewDevice ();
		Launch ();
		int coins = Constants.getPlayerCoins ();
		// Whether the server accepts the receipt is set before the purchase is delivered, so the
		// first verification sees it.
		Server.AcceptReceipts = accepted;
		Prime31.GoogleIAB.TestDeliverPurchase ("rcrs.0002");
		Until (() => Logged ("Verification "));
		// Only an accepted receipt adds 20 coins. The cached count, the top-bar label and the
		// server's gold must all agree on the result.
		int expected = accepted ? coins + 20 : coins;
		Assert.Equal (expected, Constants.getPlayerCoins ());
		Assert.Equal (expected.ToString (), Text ("UIRoot/TopBar/Coins"));
		Assert.Equal (expected, (int)ServerGang (imei) ["gold"]);

		// Clearing the log lines means the Logged check below sees only what the restore does.
		Lines.Clear ();
		InAppHandler.RestorePurchases ();
		// An accepted purchase was consumed, so restoring finds nothing to verify and one second
		// passes with no log line. A refused one is still pending, so the restore verifies it
		// again and fails again.
		if (accepted)
			Host.Run (1f);
		else
			Until (() => Logged ("Verification Failed"));
		Assert.Equal (!accepted, Logged ("Verification "));
		// Consuming the product leaves neither case with the purchase still pending afterwards.
		Prime31.GoogleIAB.consumeProduct ("rcrs.0002");
	}

	// ---- The fight ----

	[Fact]
	public void HPBar_DefenseTakesTheHitFirstAndZeroKills ()
	{
		EnterFight ();
		HPBarScript hp = Fight.opponentSpinner.hpBar;
		string car = "Gameplay/Opponent/Character/" + Constants.getNameFromItemID (Constants.Opponent_Data.selectedchracterId);
		// With 30/30 health and 4 defense, a hit of 3 is fully absorbed: the shield stays with
		// "+1" left and health stays at 100%. The next hit of 10 uses the 1 left and takes 9 from
		// health, giving 21/30.
		hp.setHpBar (30, 30);
		hp.addDefenseValue (4);
		hp.deductHp (3);
		Assert.True (Active ("Gameplay/Opponent/HP/Shield"));
		Assert.Equal ("+1", Text ("Gameplay/Opponent/HP/Defense"));
		Assert.Equal (1f, hp.HealthPercentage);
		hp.deductHp (10);
		Assert.False (Active ("Gameplay/Opponent/HP/Shield"));
		Assert.Equal (21f / 30f, hp.HealthPercentage, 4);
		// The value label and damage sprite update over time, so 2.1 s are run before they are
		// read.
		Host.Run (2.1f);
		Assert.Equal ("21/30", Text ("Gameplay/Opponent/HP/Value"));
		Assert.Equal ("sprite Car-Damage_03", Sprite (car));
		hp.fillHp (5);
		Assert.Equal (26f / 30f, hp.HealthPercentage, 4);
		// Filling past the maximum caps at 30/30. The earlier fill of 5 gave 26/30.
		hp.fillHp (50);
		Assert.Equal (1f, hp.HealthPercentage);

		// Only the player's hits carry into the health of the menus.
		HPBarScript mine = Fight.playerSpinner.hpBar;
		// The player at 20/40 losing 10 is left with 10/40, which shows up as HealthValue 25.
		mine.setHpBar (20, 40);
		mine.deductHp (10);
		Assert.Equal (25f, HealthManager.HealthValue, 2);

		// Overkill stops at zero, not a negative value. It ends the game, shows the last damage
		// sprite and starts the blast.
		hp.deductHp (100);
		Assert.True (GPC.isGameOver);
		Host.Run (2.1f);
		Assert.Equal ("0/30", Text ("Gameplay/Opponent/HP/Value"));
		Assert.Equal ("sprite Car-Damage_06", Sprite (car));
		Assert.True (Active (car + "/Blast"));
	}

	// A thrown or hand item is hidden after its flash, though another animation starts during it.
	[Fact]
	public void Car_AnItemIsHiddenAfterItsFlashThoughAnotherAnimationStarts ()
	{
		EnterFight ();
		CarScript car = Host.Find ("Gameplay/Player/Character").GetComponent<CarScript> ();
		// The Wobble starts 0.6 s into the throw. The thrown item must still be hidden after it,
		// so hiding does not wait for the Throw animation to finish.
		car.playAnimation (CarScript.CarState.Throw, string.Empty, string.Empty, "Stones", 0);
		Assert.True (Active ("Gameplay/Player/Character/ThrowItem/Stones"));
		Host.Run (0.6f);
		car.playAnimation (CarScript.CarState.Wobble, string.Empty, string.Empty, string.Empty, 0);
		Host.Run (1.5f);
		Assert.False (Active ("Gameplay/Player/Character/ThrowItem/Stones"));

		car.playAnimation (CarScript.CarState.ItemHit, string.Empty, "Stick", string.Empty, 0);
		Host.Run (0.8f);
		Assert.True (Active ("Gameplay/Player/Character/HitItem/Stick"));
		car.playAnimation (CarScript.CarState.BulletHit, string.Empty, string.Empty, string.Empty, 0);
		Host.Run (1.5f);
		Assert.False (Active ("Gameplay/Player/Character/HitItem/Stick"));
	}

	[Fact]
	public void EnergyBar_CapsAtThirtyAndEachAttackCostsItsEnergy ()
	{
		EnterFight ();
		EnergyBarHandler energy = Fight.playerSpinner.energyBarHandler;
		SlotItemDO nitro = ItemManager.Instance.getItem ("energy_2");
		// Three refills of 5 lines each would pass 30, but the bar caps at "30/30".
		for (int i = 0; i < 3; i++)
			energy.processEnergy (nitro, 5);
		Assert.Equal ("30/30", Text ("Gameplay/Player/Energy/Bar/Value"));
		energy.setButtonsVisibility ();
		Assert.True (Usable ("Gameplay/Player/Energy/Kick"));
		Fight.opponentSpinner.hpBar.setHpBar (35, 35);
		// Against 35 health, the punch costs 2 energy (30 to 28) and deals 3 damage (35 to 32).
		Tap ("Gameplay/Player/Energy/Punch");
		Assert.Equal ("28/30", Text ("Gameplay/Player/Energy/Bar/Value"));
		// One attack a turn: every button waits for the next refresh.
		Assert.False (Usable ("Gameplay/Player/Energy/Punch"));
		Assert.Equal (32f / 35f, Fight.opponentSpinner.hpBar.HealthPercentage, 3);

		// An automatic item is paid and fired when it comes up on the reels.
		Fight.opponentSpinner.hpBar.setHpBar (50, 50);
		// An automatic item is paid and fired at once, so no button is created for it. Here 3
		// lines take all 28 energy and 13 health (50 to 37).
		energy.processAttackData (ItemManager.Instance.getItem ("attack_16"), 3);
		Assert.Equal ("0/30", Text ("Gameplay/Player/Energy/Bar/Value"));
		Assert.Equal (37f / 50f, Fight.opponentSpinner.hpBar.HealthPercentage, 3);
		Assert.False (Active ("Gameplay/Player/Energy/Item1"));
		energy.setButtonsVisibility ();
		Assert.False (Usable ("Gameplay/Player/Energy/Punch"));
	}

	[Fact]
	public void AttackItems_CountTheirUsesAndTheLastUseRemovesTheButton ()
	{
		EnterFight ();
		EnergyBarHandler energy = Fight.playerSpinner.energyBarHandler;
		HPBarScript opponent = Fight.opponentSpinner.hpBar;
		opponent.setHpBar (100, 100);
		energy.energyBarUI.fillEnergy (30);
		// A quantity item gains a use per line; an attack-value item keeps one use and adds the damage.
		SlotItemDO sling = ItemManager.Instance.getItem ("attack_4"), stick = ItemManager.Instance.getItem ("attack_1");
		// The sling counts uses, so two lines of it show x2. The stick keeps x1 but adds both
		// lines' damage.
		energy.processAttackData (sling, 3);
		energy.processAttackData (sling, 4);
		energy.processAttackData (stick, 3);
		energy.processAttackData (stick, 5);
		Assert.Equal ("sprite attack_4", Sprite ("Gameplay/Player/Energy/Item1"));
		Assert.Equal ("x2", Text ("Gameplay/Player/Energy/Item1/Count"));
		Assert.Equal ("sprite attack_1", Sprite ("Gameplay/Player/Energy/Item2"));
		Assert.Equal ("x1", Text ("Gameplay/Player/Energy/Item2/Count"));
		// New item buttons stay unusable until setButtonsVisibility refreshes them.
		Assert.False (Usable ("Gameplay/Player/Energy/Item1"));
		energy.setButtonsVisibility ();

		// The stick's combined hit takes 100 down to 85, and its only use removes the button.
		Tap ("Gameplay/Player/Energy/Item2");
		Assert.Equal (0.85f, opponent.HealthPercentage, 3);
		Assert.False (Active ("Gameplay/Player/Energy/Item2"));
		energy.setButtonsVisibility ();
		// One sling use takes 85 to 79, drops the count to x1 and spends all 30 energy.
		Tap ("Gameplay/Player/Energy/Item1");
		Assert.Equal (0.79f, opponent.HealthPercentage, 3);
		Assert.Equal ("x1", Text ("Gameplay/Player/Energy/Item1/Count"));
		Assert.Equal ("0/30", Text ("Gameplay/Player/Energy/Bar/Value"));
		energy.setButtonsVisibility ();
		// The button remains while uses are left, but with 0 energy it cannot be used.
		Assert.True (Active ("Gameplay/Player/Energy/Item1"));
		Assert.False (Usable ("Gameplay/Player/Energy/Item1"));
	}

	[Fact]
	public void Spin_PaysEachLineWhoseFirstThreeOrMoreSymbolsMatch ()
	{
		EnterFight ();
		SpinnerScript spinner = Fight.playerSpinner;
		int total = 0;
		for (int n = 0; n < 8; n++) {
			bool stopped = false;
			spinner.spin (() => stopped = true);
			Until (() => stopped, 5f);
			int lines = 0;
			// Each payline in Pat5 counts how many symbols, starting from its first cell, match
			// the first one. A count of 3 or more makes the line pay.
			foreach (int[][] line in Patterns.Pat5) {
				Func<int, string> at = i => Sprite ("Gameplay/Player/Reels/R" + line [i] [0] + "C" + line [i] [1]);
				int count = 1;
				while (count < line.Length && at (count) == at (0))
					count++;
				if (count >= 3)
					lines++;
			}
			string result = Text ("Gameplay/Player/Result");
			// The result text holds one line per paying line, and an empty text means none.
			Assert.Equal (lines, result.Length == 0 ? 0 : result.Split ('\n').Length);
			// At most three line indicators are shown, however many lines pay.
			Assert.Equal (Math.Min (lines, 3), Enumerable.Range (1, 3).Count (i => Active ("Gameplay/Player/Lines/Line" + i)));
			total += lines;
		}
		// Reels are random, so the test only requires at least one pay somewhere in the eight
		// spins, which keeps it from passing without ever checking a paying line.
		Assert.True (total > 0);
	}

	// The bot takes the highest move it can pay for; the careful bot makes none while an item is too dear.
	[Theory]
	[InlineData (1, 20f, 5f)]
	[InlineData (2, 10f, 10f)]
	public void Bot_ChoosesItsMoveByItsStrategyAndEnergy (int strategy, float energy, float energyAfter)
	{
		EnterFight ();
		EnergyBarHandler bot = Fight.opponentSpinner.energyBarHandler;
		float[] weights = new float[3];
		// One weight of 1 at the strategy's index makes the bot always use that strategy. The
		// weights go into the private botProb field through reflection.
		weights [strategy] = 1f;
		typeof (EnergyBarHandler).GetField ("botProb", BindingFlags.Instance | BindingFlags.NonPublic).SetValue (bot, weights);
		// The bot is given the stick with 3 lines, so it has an item move to weigh against its
		// energy.
		bot.processAttackData (ItemManager.Instance.getItem ("attack_1"), 3);
		bot.energyBarUI.fillEnergy (energy);
		Fight.playerSpinner.hpBar.setHpBar (35, 35);
		bot.botMove ();
		Assert.Equal (energyAfter, bot.energyBarUI.Energy);
		// If the energy is unchanged, the bot made no move and the player's health stays full.
		// Strategy 1 spends 15 energy (20 to 5) and deals 5 damage (35 to 30).
		Assert.Equal (energy == energyAfter ? 1f : 30f / 35f, Fight.playerSpinner.hpBar.HealthPercentage, 3);
		// Waiting until Spin is usable makes sure the bot's turn has finished.
		Until (() => Usable ("Gameplay/Spin"), 5f);
	}
}
