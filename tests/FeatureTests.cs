// One test per feature of the game, through the scenes as the example builds them, with the server stand-in answering.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>
/// Each test sets up its own device with NewDevice and drives the game by taps, single frames
/// (Host.Step) and timed runs (Host.Run). It then checks both what the scenes show and what Post
/// and ServerGang read from the server.
/// </summary>
public class FeatureTests : GameTest
{
	/// <summary>
	/// This is the path prefix of the fighter cards; each card is a Character_NN child with the
	/// Lock, Buy, Select, Price and Punch parts the tests use.
	/// </summary>
	const string Cards = "UIRoot/Main/CharacterScreen/Cards/";

	// Gives a new gang the XP of that level on the server.
	static void GainLevel (string imei, int level)
	{
		Post (imei, "gwslot_login.aspx");
		// The XP posted is 5·level·(level−1), so level 1 gets 0, level 2 gets 10 and level 3 gets
		// 30; ResultScreen_AWinThatLevelsUpShowsTheLevelUp relies on the same 10-XP mark for level
		// 2.
		Post (imei, "gwslot_MissionCompleted.aspx", "ExperiencePointsGained", (5 * level * (level - 1)).ToString (), "CurrentHealth", "100", "CurrentStamina", "100");
	}

	[Fact]
	public void Start_LogsInFillsTheCachesAndOpensTheMainMenuWithTheCoins ()
	{
		string imei = NewDevice ();
		Launch ();
		Assert.Equal (Scenes.MainMenu, Application.loadedLevelName);
		Assert.NotEmpty (Constants.CachedServerData_Weapons);
		// The leaderboard's reward news add their gold on the server: the top bar shows the server's coins.
		int gold = (int)ServerGang (imei) ["gold"];
		// Comparing with the server's gold rather than a fixed number keeps the check right
		// whatever the reward news added.
		Assert.Equal (gold, Constants.getPlayerCoins ());
		Assert.Equal (gold.ToString (), Text ("UIRoot/TopBar/Coins"));
		Assert.Equal ("1", Text ("UIRoot/TopBar/Level"));
		Assert.Equal ("100%", Text ("UIRoot/TopBar/Health"));
		Assert.Equal ("100%", Text ("UIRoot/TopBar/Stamina"));
	}

	[Fact]
	public void MainMenu_ShowsTheCharacterScreenAfterTwoSeconds ()
	{
		Start ();
		// The card screen is hidden at first and appears after a two-second delay; running 2.1 s
		// leaves a margin for frame timing.
		Assert.False (Active ("UIRoot/Main/CharacterScreen"));
		Host.Run (2.1f);
		Assert.True (Active ("UIRoot/Main/CharacterScreen"));
		Assert.Equal ("Selected", Text (Cards + "Character_01/Price"));
	}

	// A gang without a win is in the first-run flow: online fights hidden, tutorials to come.
	[Theory]
	[InlineData (0)]
	[InlineData (2)]
	public void MainMenu_FirstRunRulesFollowTheWins (int wins)
	{
		string imei = NewDevice (false, false);
		Post (imei, "gwslot_login.aspx");
		// Each post records one won gang fight, so the two cases cover no wins and two wins.
		for (int i = 0; i < wins; i++)
			Post (imei, "gwslot_MissionCompleted.aspx", "gangfightResult", "1", "CurrentHealth", "100", "CurrentStamina", "100");
		Launch ();
		// One win opens online fights and sets both tutorial flags, while is2ndWin needs two; the
		// Tutorial root stays closed either way.
		Assert.Equal (wins > 0, Active ("UIRoot/Main/FightOnline"));
		Assert.Equal (wins > 0, PreferenceManager.getGameTutorialShowin ());
		Assert.Equal (wins > 0, PreferenceManager.getStoreTutorialShown ());
		Assert.Equal (wins >= 2, PreferenceManager.is2ndWin);
		Assert.False (Active ("UIRoot/Tutorial"));
	}

	[Fact]
	public void FighterCards_LockedByLevel_BuyThenSelect ()
	{
		string imei = NewDevice ();
		// The level at index 1 unlocks Character_02, while Character_03 waits for the level at
		// index 2, so both a buyable card and a locked card can be checked.
		GainLevel (imei, Scenes.CharacterUnlockLevels [1]);
		Launch ();
		Host.Run (2.1f);
		Assert.True (Active (Cards + "Character_03/Lock"));
		Assert.Equal ("Unlocks at Level " + Scenes.CharacterUnlockLevels [2], Text (Cards + "Character_03/Lock/Text"));
		Assert.False (Active (Cards + "Character_03/Buy"));
		Assert.False (Active (Cards + "Character_02/Lock"));
		// An unlocked card shows the fighter's punch value taken from GPC.
		Assert.Equal (GPC.getPunchValue ("Character_02").ToString (), Text (Cards + "Character_02/Punch"));

		int coins = Constants.getPlayerCoins ();
		// Buying Character_02 costs 250 coins, both on the server and in the top bar, and selects
		// the fighter at once.
		Tap (Cards + "Character_02/Buy");
		Until (() => Text (Cards + "Character_02/Price") == "Selected");
		Assert.Equal (coins - 250, (int)ServerGang (imei) ["gold"]);
		Assert.Equal ((coins - 250).ToString (), Text ("UIRoot/TopBar/Coins"));
		// The server keeps selectedchracterId as a number: 32 after choosing Character_02 and 31
		// after choosing Character_01.
		Assert.Equal (32, (int)ServerGang (imei) ["selectedchracterId"]);
		// A fighter that is owned but no longer selected reads Purchased.
		Assert.Equal ("Purchased", Text (Cards + "Character_01/Price"));

		// Select on an owned card switches back to that fighter, both on the server and in
		// Constants.SelectedCharacter.
		Tap (Cards + "Character_01/Select");
		Until (() => Text (Cards + "Character_01/Price") == "Selected");
		Assert.Equal (31, (int)ServerGang (imei) ["selectedchracterId"]);
		Assert.Equal ("Character_01", Constants.SelectedCharacter);
	}

	// Too few coins opens the coin store, whether the game knows it (no call) or the server says so.
	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void FighterCards_NotEnoughGoldOpensTheCoinStore (bool staleCoins)
	{
		string imei = NewDevice ();
		GainLevel (imei, Scenes.CharacterUnlockLevels [1]);
		// Buying item 6 on the server before launch leaves the gang short of the 250 coins, as the
		// next assertion checks.
		Post (imei, "gwslot_store.aspx", "ItemId", "6");
		Launch ();
		Host.Run (2.1f);
		Assert.True (Constants.getPlayerCoins () < 250);
		// With staleCoins the cached count says 1000, so the game trusts it and calls the server,
		// which refuses. Otherwise the game sees the shortfall itself and never calls, so the
		// Purchasing loading log appears only in the stale case.
		if (staleCoins)
			Constants.setPlayerCoins (1000);
		Tap (Cards + "Character_02/Buy");
		Until (() => Active ("UIRoot/CoinStore"));
		Assert.Equal (staleCoins, Logged ("Loading screen: Purchasing"));
		// In both paths the loading panel is closed when the coin store opens, and no Character_02
		// is recorded.
		Assert.False (Active ("UIRoot/Loading/Panel"));
		Assert.Equal (0, ServerCount (imei, "Character_02"));
	}

	[Fact]
	public void Store_BuyAnItemAndEquipItIntoASlotOfItsType ()
	{
		string imei = NewDevice ();
		Launch ();
		OpenStore ();
		// Server slot 1 is the first slot sprite.
		Assert.Equal ("sprite attack_1", Sprite ("UIRoot/Store/Slots/1/Item"));
		// Item1 is the item already in server slot 1, so tapping it only sets a message.
		Tap ("UIRoot/Store/Items/Item1");
		Assert.Equal ("Item already Equipped", Text ("UIRoot/Store/Message"));

		// Item2 costs 70 coins. Once it is bought, its label reads Purchased, the top bar drops by
		// 70, the server counts one attack_2 and the game asks for a slot.
		Assert.Equal ("70 Coins", Text ("UIRoot/Store/Items/Item2/Cost"));
		int coins = Constants.getPlayerCoins ();
		Tap ("UIRoot/Store/Items/Item2");
		Until (() => Text ("UIRoot/Store/Items/Item2/Cost") == "Purchased");
		Assert.Equal ((coins - 70).ToString (), Text ("UIRoot/TopBar/Coins"));
		Assert.Equal (1, ServerCount (imei, "attack_2"));
		Assert.Equal ("Select a slot to place item", Text ("UIRoot/Store/Message"));

		// With a bought item waiting, tapping slot 3 equips it there, and the message returns to
		// the default prompt.
		Tap ("UIRoot/Store/Slots/3");
		Assert.Equal ("sprite attack_2", Sprite ("UIRoot/Store/Slots/3/Item"));
		int slot;
		Assert.True (Constants.getIsItemEquipped ("attack_2", out slot));
		Assert.Equal (3, slot);
		Assert.Equal ("Select an item to Purchase or Equip", Text ("UIRoot/Store/Message"));
	}

	[Fact]
	public void StartAFight_SavesTheSlotsSpendsStaminaAndLoadsTheFight ()
	{
		string imei = NewDevice ();
		Launch ();
		OpenStore ();
		Tap ("UIRoot/Store/Items/Item2");
		Until (() => Text ("UIRoot/Store/Items/Item2/Cost") == "Purchased");
		// attack_2 goes into slot 2 before Fight is tapped, so the login reply after the scene
		// change shows that the slots were saved.
		Tap ("UIRoot/Store/Slots/2");
		Tap ("UIRoot/Store/Fight");
		Until (() => Application.loadedLevelName == Scenes.SlotsGameplay);
		JObject login = Post (imei, "gwslot_login.aspx");
		Assert.Contains (login ["slots"], s => (int)s ["slot"] == 2 && (string)s ["Itemname"] == "attack_2");
		// A new gang starts at full stamina, so a value below 91 means starting the fight spent
		// stamina on the server.
		Assert.True ((float)login ["stats"] ["stamina"] < 91f);
		// A short run lets the fight scene show its characters: only the player's selected
		// Character_01, and the opponent named by its selected character id.
		Host.Run (0.2f);
		Assert.True (Active ("Gameplay/Player/Character/Character_01"));
		Assert.False (Active ("Gameplay/Player/Character/Character_02"));
		Assert.True (Active ("Gameplay/Opponent/Character/" + Constants.getNameFromItemID (Constants.Opponent_Data.selectedchracterId)));
	}

	// Too little stamina is caught before the call; too little health is the server's answer.
	[Theory]
	[InlineData ("stamina")]
	[InlineData ("health")]
	public void StartAFight_WithoutStaminaOrHealthShowsTheRefillScreen (string stat)
	{
		string imei = NewDevice ();
		Launch ();
		OpenStore ();
		// The low value is set only in the game after launch, so the server's stats stay as they
		// were.
		if (stat == "stamina")
			StaminaManager.SetStaminaValues (5);
		else
			HealthManager.SetHealthValues (5);
		Tap ("UIRoot/Store/Fight");
		// The refill screen names the stat that is missing.
		Until (() => Active ("UIRoot/RefillScreen"));
		Assert.Contains ("Not enough " + stat, Text ("UIRoot/RefillScreen/Message"));
		// A second later the game is still in the main menu with the loading panel closed. The
		// server's stamina is still above 99, so nothing was spent on the refused fight.
		Host.Run (1f);
		Assert.Equal (Scenes.MainMenu, Application.loadedLevelName);
		Assert.False (Active ("UIRoot/Loading/Panel"));
		Assert.True ((float)Post (imei, "gwslot_login.aspx") ["stats"] ["stamina"] > 99f);
	}

	[Fact]
	public void StartAFight_AFailedCallShowsTheErrorScreenAndRetryGoesOn ()
	{
		Start ();
		OpenStore ();
		// Port 1 on the loopback address is not expected to answer, so the fight call fails and
		// the error panel opens while the menu stays loaded.
		ServerConstants.SERVER_URL = "http://127.0.0.1:1/";
		Tap ("UIRoot/Store/Fight");
		Until (() => Active ("UIRoot/Error/Panel"));
		Assert.Contains ("Could not reach the server", Text ("UIRoot/Error/Panel/Message"));
		Assert.Equal (Scenes.MainMenu, Application.loadedLevelName);
		// Url is restored before Retry, so the repeated call reaches the server and the fight
		// scene loads.
		ServerConstants.SERVER_URL = Url;
		Tap ("UIRoot/Error/Panel/Retry");
		Until (() => Application.loadedLevelName == Scenes.SlotsGameplay);
	}

	[Fact]
	public void FightOnline_RegistersAGangNameThenListsAndAttacksAGang ()
	{
		string imei = NewDevice ();
		Launch ();
		Host.Run (2.1f);
		// A new gang's first tap on FightOnline opens the register screen.
		Tap ("UIRoot/Main/FightOnline");
		Host.Run (0.5f);
		Assert.True (Active ("UIRoot/RegisterScreen"));

		// The two-letter name is checked without Until, so it is refused at once without waiting
		// for a server answer.
		Host.TypedText = "ab";
		Host.Step ();
		Tap ("UIRoot/RegisterScreen/Save");
		Assert.Contains ("Invalid Username", Text ("UIRoot/RegisterScreen/Error"));

		// The padded name is refused as already taken, so the spaces are trimmed before the check.
		// Street Kings is the gang the server lists and names in the news, and ispvpactive stays 0
		// after the refusal.
		Host.TypedText = " Street Kings ";
		Host.Step ();
		Tap ("UIRoot/RegisterScreen/Save");
		Until (() => Active ("UIRoot/RegisterScreen/Error"));
		Assert.Contains ("Username already exists", Text ("UIRoot/RegisterScreen/Error"));
		Assert.Equal (0, (int)ServerGang (imei) ["ispvpactive"]);

		// The first eight characters of this device's id make a name no other gang holds, so it is
		// accepted, the PvP screen opens and ispvpactive becomes 1.
		string name = "Gang " + imei.Substring (0, 8);
		Host.TypedText = name;
		Host.Step ();
		Tap ("UIRoot/RegisterScreen/Save");
		Until (() => Active ("UIRoot/PvpScreen"));
		Assert.Equal (name, (string)ServerGang (imei) ["name"]);
		Assert.Equal (1, Constants.CachedServerData_GangBO.ispvpactive);

		// The rows come one by one.
		Transform content = Host.Find ("UIRoot/PvpScreen/Scroll/Content").transform;
		// Counting the rows after 0.1 s and again 2 s later shows the list growing, to at least
		// five rows.
		Host.Run (0.1f);
		int first = content.childCount;
		Host.Run (2f);
		Assert.True (content.childCount >= 5 && content.childCount > first);
		Assert.EndsWith (" PARTICIPANTS", Text ("UIRoot/PvpScreen/Participants"));
		// The Street Kings row is the one shown first; attacking it opens the store for the fight,
		// with opponent gang id 1.
		Assert.Equal ("Street Kings", Text ("UIRoot/PvpScreen/Scroll/Content/Row/Name"));
		Tap ("UIRoot/PvpScreen/Scroll/Content/Row/Attack");
		Host.Run (0.5f);
		Assert.True (Active ("UIRoot/Store"));
		Assert.Equal (1, Constants.Opponent_Gang_ID);
	}

	[Fact]
	public void Leaderboard_LoadingWhilePendingThenRowsTimeRewardsAndRewardPopup ()
	{
		string imei = NewDevice ();
		// Loading the loading scene directly, rather than calling Launch, lets the test tap the
		// leaderboard the moment the menu appears.
		Application.LoadLevel (Scenes.LoadingScene);
		Until (() => Application.loadedLevelName == Scenes.MainMenu);
		// Tapped before the leaderboard's answer is read.
		Assert.True (tk2dUIManager.Tap ("UIRoot/Main/Leaderboard"));
		// The loading panel covers the wait and closes once the leaderboard answer arrives.
		Assert.True (Active ("UIRoot/Loading/Panel"));
		Until (() => !Active ("UIRoot/Loading/Panel"));
		Assert.True (Active ("UIRoot/Leaderboard"));
		Assert.StartsWith ("1. ", Text ("UIRoot/Leaderboard/Row1"));
		// The time left reads like 3D 4h 5m left, and the rewards list 1000 gold for first place.
		Assert.Matches ("^\\d+D \\d+h \\d+m left$", Text ("UIRoot/Leaderboard/TimeLeft"));
		Assert.Contains ("#1: 1000 gold", Text ("UIRoot/Leaderboard/Rewards"));
		Assert.Matches ("^Your position: \\d+ of \\d+$", Text ("UIRoot/Leaderboard/Position"));

		// The new gang's reward news: a popup, and its gold already on the server.
		Assert.True (Active ("UIRoot/RewardPopup"));
		Assert.Equal ("Monthly reward", Text ("UIRoot/RewardPopup/Title"));
		Assert.True (Active ("UIRoot/RewardPopup/CashGold"));
		// The popup's 50 gold is already part of the 350 the server holds before OK is tapped.
		Assert.Equal ("50", Text ("UIRoot/RewardPopup/CashGold/Gold"));
		Assert.Equal (350, (int)ServerGang (imei) ["gold"]);
		Tap ("UIRoot/RewardPopup/OK");
		Host.Run (0.5f);
		Assert.False (Active ("UIRoot/RewardPopup"));

		// A failed leaderboard call closes the loading screen that it kept open.
		Tap ("UIRoot/Back");
		ServerConstants.SERVER_URL = "http://127.0.0.1:1/";
		Application.LoadLevel (Scenes.MainMenu);
		Host.Step ();
		Assert.True (tk2dUIManager.Tap ("UIRoot/Main/Leaderboard"));
		Assert.True (Active ("UIRoot/Loading/Panel"));
		// Until is given 5 s here for the failed call to close the panel.
		Until (() => !Active ("UIRoot/Loading/Panel"), 5f);
	}

	[Fact]
	public void News_ShowsTheServerNewsDeletesThemAndARowStartsARevengeFight ()
	{
		string imei = NewDevice ();
		Launch ();
		Host.Run (2.1f);
		Tap ("UIRoot/Main/News");
		Until (() => Active ("UIRoot/News/Row0"));
		// Newlines are replaced because the message is laid out over more than one line.
		Assert.Equal ("Street Kings attacked you and won", Text ("UIRoot/News/Row0/Message").Replace ('\n', ' '));
		// The portrait shows the attacker's fighter sprite, and the row carries a time.
		Assert.Equal ("sprite Character_02", Sprite ("UIRoot/News/Row0/Portrait"));
		Assert.False (string.IsNullOrEmpty (Text ("UIRoot/News/Row0/Time")));
		// Once the game logs Delete news, a news query from id 0 returns nothing, so showing the
		// news removes it from the server.
		Until (() => Logged ("Delete news"));
		Assert.Empty (Post (imei, "gwslot_getNewsUpdates.aspx", "newsId", "0") ["news"]);

		// A row's Fight button opens the store against that gang and hides the news; Back reverses
		// both.
		Tap ("UIRoot/News/Row0/Fight");
		Host.Run (0.5f);
		Assert.True (Active ("UIRoot/Store"));
		Assert.False (Active ("UIRoot/News"));
		Assert.Equal (1, Constants.Opponent_Gang_ID);
		Tap ("UIRoot/Back");
		Host.Run (0.5f);
		Assert.True (Active ("UIRoot/News/Row0"));
		Assert.False (Active ("UIRoot/Store"));
	}

	[Fact]
	public void CoinStore_EightPacksAndBillingAnswersUnpaidSoTheCancelPathRuns ()
	{
		Start ();
		Tap ("UIRoot/TopBar/CoinButton");
		Host.Run (0.5f);
		// Pack1 gives 10 coins for $ 0.99, and Pack8 gives 1500.
		Assert.Equal ("10", Text ("UIRoot/CoinStore/Pack1/Coins"));
		Assert.Equal ("$ 0.99", Text ("UIRoot/CoinStore/Pack1/Price"));
		Assert.Equal ("1500", Text ("UIRoot/CoinStore/Pack8/Coins"));
		int coins = Constants.getPlayerCoins ();
		// Pack3 is the 60-coin pack, as the Coin60 event shows. The billing stub fails every
		// purchase, so the flow ends in Fail with the coins unchanged and no verification.
		Tap ("UIRoot/CoinStore/Pack3");
		Host.Run (0.2f);
		Assert.EndsWith ("Coin60:BuyButton:Fail", GAEventLogger.MainGameFlow);
		Assert.Equal (coins, Constants.getPlayerCoins ());
		Assert.False (Logged ("Verification "));
	}

	[Fact]
	public void TheFight_SpinsAttacksAndAKillEndsItWithTheServerTold ()
	{
		string imei = EnterFight ();
		// The road eases in: 0.2 s after it starts, its texture has moved by about 0.125 * 0.2 * 0.2.
		Assert.InRange (Host.Find ("Gameplay/Environment/Streets").renderer.sharedMaterial.GetTextureOffset ("_MainTex").x, 0.001f, 0.01f);
		// The opponent's reels give it no defense or energy, so the kick's damage reaches its HP.
		Fight.opponentSpinner.setItems (new List<string> ());
		// Spin stays unusable until the reels stop.
		Tap ("Gameplay/Spin");
		Assert.False (Usable ("Gameplay/Spin"));
		Until (() => Usable ("Gameplay/Spin"));
		// The player's HP bar reads out of 35.
		Assert.EndsWith ("/35", Text ("Gameplay/Player/HP/Value"));
		// All 15 reel cells must carry a sprite. The index i runs row by row over rows R0–R2 and
		// columns C0–C4, so for example i = 7 gives R1C2.
		Assert.All (Enumerable.Range (0, 15), i => Assert.NotEqual ("sprite ", Sprite ("Gameplay/Player/Reels/R" + i / 5 + "C" + i % 5)));
		// The loop spins until the reels have given enough energy for Kick, for at most 50 turns.
		for (int turn = 0; turn < 50 && !Usable ("Gameplay/Player/Energy/Kick"); turn++) {
			Tap ("Gameplay/Spin");
			Until (() => Usable ("Gameplay/Spin"));
		}
		float opponentHp = Fight.opponentSpinner.hpBar.HealthPercentage;
		// The kick lowers the opponent's HP percentage at once, before FightToEnd plays the fight
		// out to a win.
		Tap ("Gameplay/Player/Energy/Kick");
		Assert.True (Fight.opponentSpinner.hpBar.HealthPercentage < opponentHp);
		FightToEnd (true);
		Assert.True (Active ("UI/Result/Components/Win"));
		JObject gang = ServerGang (imei);
		// The win is recorded on the server, together with the XP it earned.
		Assert.Equal (1, (int)gang ["warwons"]);
		Assert.True ((int)gang ["xp"] > 0);
	}

	[Fact]
	public void FightTutorial_IntroSpinsPunchBotPunchAndTheBaseballFinisher ()
	{
		Start (false, false);
		// In the first run Play starts the tutorial fight at once.
		Tap ("UIRoot/Main/Play");
		Until (() => Application.loadedLevelName == Scenes.SlotsGameplay);
		Until (() => Active ("Gameplay/Tutorial/Intro"));
		Assert.False (Usable ("Gameplay/Spin"));
		Tap ("Gameplay/Tutorial/Intro/Continue");
		Until (() => Active ("Gameplay/Tutorial/SpinArrow"));

		Tap ("Gameplay/Spin");
		Until (() => Active ("Gameplay/Tutorial/PunchScreen"));
		// The first scripted spin leaves 9 of 30 energy, which is enough for Punch but not for
		// Kick; tapping Punch closes the punch screen.
		Assert.Equal ("9/30", Text ("Gameplay/Player/Energy/Bar/Value"));
		Assert.True (Usable ("Gameplay/Player/Energy/Punch"));
		Assert.False (Usable ("Gameplay/Player/Energy/Kick"));
		Tap ("Gameplay/Player/Energy/Punch");
		Assert.False (Active ("Gameplay/Tutorial/PunchScreen"));
		Until (() => Active ("Gameplay/Tutorial/SpinArrow"));

		// Second spin: the bot punches back.
		HPBarScript playerHp = Fight.playerSpinner.hpBar;
		Tap ("Gameplay/Spin");
		Until (() => Active ("Gameplay/Tutorial/SpinArrow"));
		// The bot's answer lowers the player's HP below full.
		Assert.True (playerHp.HealthPercentage < 1f);

		// Third spin: the baseball bat on the top line, then the finisher.
		Tap ("Gameplay/Spin");
		Until (() => Active ("Gameplay/Tutorial/BaseballScreen"));
		// The baseball bat, attack_5, lands in the first energy item, and tapping it ends the
		// fight at once.
		Assert.Equal ("sprite attack_5", Sprite ("Gameplay/Player/Energy/Item1"));
		Tap ("Gameplay/Player/Energy/Item1");
		Assert.True (GPC.isGameOver);
		Until (() => Active ("Gameplay/Tutorial/Complete"));
		Tap ("Gameplay/Tutorial/Complete/Continue");
		Until (() => Active ("UI/Result/Components/Win"));
		// The tutorial flag is read only after 0.6 s more on the result screen.
		Host.Run (0.6f);
		Assert.True (PreferenceManager.getGameTutorialShowin ());
	}

	[Fact]
	public void ResultScreen_LossCountsThePlayAndContinueGoesToTheMenu ()
	{
		EnterFight ();
		FightToEnd (false);
		Assert.True (Active ("UI/Result/Components/Lose"));
		Assert.False (Active ("UI/Result/Components/Win"));
		// A loss still counts as a play, but adds no win and shows no level-up.
		Assert.Equal (1, GPC.PlayCount);
		Assert.Equal ("0", Text ("UI/Result/Components/Wins"));
		Assert.False (Active ("UI/LevelUp"));
		Tap ("UI/Result/Components/Continue");
		Until (() => Application.loadedLevelName == Scenes.MainMenu);
		Assert.True (Active ("UIRoot/Main"));
	}

	[Fact]
	public void ResultScreen_AWinThatLevelsUpShowsTheLevelUp ()
	{
		// The gang is a win's XP short of level 2.
		string imei = NewDevice ();
		Post (imei, "gwslot_login.aspx");
		// WIN_XP is a private constant of SlotsGameplayScript, read by reflection so that the
		// setup follows its value. For example, with WIN_XP 4 the gang gets 6 XP, and the win
		// brings it to 10, the start of level 2.
		int winXp = (int)typeof (SlotsGameplayScript).GetField ("WIN_XP", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetRawConstantValue ();
		Post (imei, "gwslot_MissionCompleted.aspx", "ExperiencePointsGained", (10 - winXp).ToString (), "CurrentHealth", "100", "CurrentStamina", "100");
		EnterFight (imei, -1);
		FightToEnd (true);
		// The level-up shows level 2 and the top bar follows it; no one-time offer opens after
		// this fight.
		Assert.True (Active ("UI/LevelUp"));
		Assert.Contains ("2", Text ("UI/LevelUp/Level"));
		Assert.Equal ("2", Text ("UI/TopBar/Level"));
		Assert.False (Active ("UI/OneTimeOffer"));
	}

	// A second match won against a listed gang: the one-time offer opens over the result.
	static string WinTheSecondFight ()
	{
		string imei = NewDevice ();
		// Setting PlayCount to 1 makes the coming fight the second one.
		GPC.PlayCount = 1;
		EnterFight (imei);
		FightToEnd (true);
		Until (() => Active ("UI/OneTimeOffer"));
		return imei;
	}

	[Fact]
	public void OneTimeOffer_BuyWithCoinsEquipsTheWeaponAndGoesToTheMenu ()
	{
		string imei = WinTheSecondFight ();
		// The offer is a Pistol at 50% off for 105 coins, and it takes the place of the level-up
		// screen.
		Assert.Equal ("Pistol", Text ("UI/OneTimeOffer/Name"));
		Assert.Equal ("50%", Text ("UI/OneTimeOffer/Discount"));
		Assert.Equal ("105", Text ("UI/OneTimeOffer/DiscountedPrice"));
		Assert.False (Active ("UI/LevelUp"));

		// Closing asks to confirm; keeping the offer goes back to it.
		Tap ("UI/OneTimeOffer/Close");
		Assert.True (Active ("UI/OneTimeOffer/Warning"));
		Tap ("UI/OneTimeOffer/Warning/Yes");
		Assert.False (Active ("UI/OneTimeOffer/Warning"));

		// Buying takes 105 gold on the server, adds attack_9 and equips it in slot 1, then returns
		// to the menu.
		int gold = (int)ServerGang (imei) ["gold"];
		Tap ("UI/OneTimeOffer/Buy");
		Until (() => Application.loadedLevelName == Scenes.MainMenu);
		Assert.Equal (gold - 105, (int)ServerGang (imei) ["gold"]);
		Assert.Equal (1, ServerCount (imei, "attack_9"));
		Assert.Contains (Post (imei, "gwslot_login.aspx") ["slots"], s => (int)s ["slot"] == 1 && (string)s ["Itemname"] == "attack_9");
	}

	// Without the coins the offer falls back to a coin pack; billing answers unpaid and the coin store opens.
	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void OneTimeOffer_NotEnoughCoinsFallsBackToACoinPack (bool staleCoins)
	{
		string imei = WinTheSecondFight ();
		int gold = (int)ServerGang (imei) ["gold"];
		// The loop buys item 1 on the server, reading the gold from each reply, until less than
		// the offer's 105 remains.
		while (gold >= 105)
			gold = (int)Post (imei, "gwslot_store.aspx", "ItemId", "1") ["gang"] ["gold"];
		// staleCoins gives the cache 1000 coins so the game tries the server, which refuses;
		// otherwise the cache holds the true gold.
		int coins = staleCoins ? 1000 : gold;
		Constants.setPlayerCoins (coins);
		Tap ("UI/OneTimeOffer/Buy");
		Until (() => Active ("UI/CoinStore"));
		// The coin store opens with inAppShowing set and no attack_9 bought.
		Assert.True (GPC.inAppShowing);
		Assert.Equal (0, ServerCount (imei, "attack_9"));
		// Billing is asked for the smallest pack that covers the discounted price.
		int pack = InAppHandler.CoinsQuantityArray.First (quantity => coins + quantity >= 105);
		// With staleCoins the cached 1000 already covers 105, so First picks the array's first
		// quantity.
		Assert.EndsWith (":Coin" + pack + ":Fail:IAPStore", GAEventLogger.OneTimeOfferFlow);
	}

	[Fact]
	public void StoreTutorial_FiveStatesAdvanceOnThePlayersActions ()
	{
		string imei = NewDevice (true, false);
		Launch ();
		// The first tutorial state opens at launch, and OK moves it to state 1 over the character
		// screen.
		Assert.True (Active ("UIRoot/Tutorial/TutorialState0"));
		Tap ("UIRoot/Tutorial/TutorialState0/OK");
		Host.Run (0.2f);
		Assert.False (Active ("UIRoot/Tutorial/TutorialState0"));
		Assert.True (Active ("UIRoot/Tutorial/TutorialState1"));
		Assert.True (Active ("UIRoot/Main/CharacterScreen"));

		// Play leads to state 2 in the store, and buying Item1 leads to state 3, with attack_7
		// counted on the server.
		Tap ("UIRoot/Main/Play");
		Until (() => Active ("UIRoot/Store/TutorialState2"));
		Host.Run (0.5f);
		// The tutorial opens the attack items on their second page.
		Assert.Equal ("Knuckle", Text ("UIRoot/Store/Items/Item1/Name"));
		Tap ("UIRoot/Store/Items/Item1");
		Until (() => Active ("UIRoot/Store/TutorialState3"));
		Assert.Equal (1, ServerCount (imei, "attack_7"));
		// Choosing slot 2 reaches state 4, where the tutorial UI is no longer active.
		Tap ("UIRoot/Store/Slots/2");
		Until (() => Active ("UIRoot/Store/TutorialState4"));
		Assert.False (GangWarSlots_TutorialUI.IsTutorialActive);
	}

	[Fact]
	public void HealthAndStamina_RefillOverTimeAndTheFullBarIsSynced ()
	{
		string imei = NewDevice ();
		Launch ();
		// The game is set to 99 health and 50 stamina and the server to 40 and 40; after one frame
		// the top bar shows the game's values.
		HealthManager.SetHealthValues (99);
		StaminaManager.SetStaminaValues (50);
		Post (imei, "gwslot_sync.aspx", "missionStart", "0", "CurrentHealth", "40", "CurrentStamina", "40");
		Host.Step ();
		Assert.Equal ("99%", Text ("UIRoot/TopBar/Health"));
		Assert.Equal ("50%", Text ("UIRoot/TopBar/Stamina"));
		// In 61 s health caps at 100, and stamina gains two points, to 52.
		Host.Run (61f);
		Assert.Equal ("100%", Text ("UIRoot/TopBar/Health"));
		Assert.Equal ("52%", Text ("UIRoot/TopBar/Stamina"));
		// The sync that follows writes these values over the server's 40s, so the server's stamina
		// ends within a point of 52.
		Until (() => Logged ("Sync: Success"));
		JToken stats = Post (imei, "gwslot_login.aspx") ["stats"];
		Assert.Equal (100f, (float)stats ["health"]);
		Assert.InRange ((float)stats ["stamina"], 51f, 53f);

		// Coming back to the game syncs too.
		Lines.Clear ();
		Post (imei, "gwslot_sync.aspx", "missionStart", "0", "CurrentHealth", "40", "CurrentStamina", "40");
		// Resuming from pause must sync again, which brings the server's health back from 40 to
		// 100.
		Host.ApplicationPause (false);
		Until (() => Logged ("Sync: Success"));
		Assert.Equal (100f, (float)Post (imei, "gwslot_login.aspx") ["stats"] ["health"]);
	}
}
