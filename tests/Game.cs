// Test harness: the game server stand-in on a free loopback port, and the game started as the example host starts it.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ServerFixture : IDisposable
{
	public readonly GameServer.Server Server;
	public readonly string Url;

	public ServerFixture ()
	{
		TcpListener probe = new TcpListener (IPAddress.Loopback, 0);
		probe.Start ();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop ();
		Server = GameServer.Server.Start (port);
		Url = "http://127.0.0.1:" + port + "/";
		Game.Url = Url;
		Game.Server = Server;
		Scenes.RegisterAll ();
	}

	public void Dispose ()
	{
		Server.Stop ();
	}
}

[CollectionDefinition ("game")]
public class GameCollection : ICollectionFixture<ServerFixture>
{
}

// Each test class derives from this: a test fails when a script threw (the host logs and swallows it).
[Collection ("game")]
public abstract class GameTest : IDisposable
{
	public void Dispose ()
	{
		Game.Server.AcceptReceipts = false;
		Assert.Empty (Host.Exceptions);
	}
}

public static class Game
{
	public static string Url;
	public static GameServer.Server Server;
	static readonly HttpClient http = new HttpClient ();
	// The game's log lines of the current test.
	public static readonly List<string> Lines = new List<string> ();

	// A new device (PlayerPrefs cleared, so a new gang at login) with the game's statics as at launch.
	public static string NewDevice (bool gameTutorialShown = true, bool storeTutorialShown = true)
	{
		Host.Reset ();
		Lines.Clear ();
		Host.Log = line => { lock (Lines) Lines.Add (line); };
		ServerConstants.SERVER_URL = Url;
		Constants.CachedServerData_GangBO = null;
		Constants.CachedServerData_Slots = new List<slotsBo> ();
		Constants.CachedServerData_Weapons = new List<WeaponInfo> ();
		Constants.discountedWeaponInfo = null;
		Constants.shouldShowPromoWeapon = Constants.hasBoughtWithPromo = Constants.isAtOneTimeOffer = false;
		Constants.ShouldShowLevelUp = Constants.isComingFromGameplay = Constants.isPlayedWithFB = false;
		Constants.Opponent_Gang_ID = -1;
		Constants.Opponent_Data = null;
		GPC.isGameOver = GPC.inAppShowing = false;
		GPC.TUTORIAL_STEP_NUMBER = 0;
		GangWarSlotsUIRoot.IsUsingFightersList = false;
		SwitchScreenScript.Target = Scenes.MainMenu;
		typeof (GangWarSlots_TutorialUI).GetField ("isTutorialActive", BindingFlags.Static | BindingFlags.NonPublic).SetValue (null, false);
		foreach (FieldInfo f in typeof (GAEventLogger).GetFields (BindingFlags.Static | BindingFlags.Public))
			if (f.FieldType == typeof (string))
				f.SetValue (null, string.Empty);
		if (gameTutorialShown)
			PreferenceManager.setGameTutorialShown ();
		if (storeTutorialShown)
			PreferenceManager.setStoreTutorialShown ();
		return ServerConstants.IMEI_VALUE;
	}

	// Loads LoadingScene (login and weapons list) and steps frames until the main menu has its leaderboard.
	public static void Launch ()
	{
		Application.LoadLevel (Scenes.LoadingScene);
		Until (() => Application.loadedLevelName == Scenes.MainMenu);
		Until (() => Text ("UIRoot/Leaderboard/Row1") != "");
	}

	public static void Start (bool gameTutorialShown = true, bool storeTutorialShown = true)
	{
		NewDevice (gameTutorialShown, storeTutorialShown);
		Launch ();
	}

	// Steps frames (game time) until done; HTTP gets real time while pending.
	public static void Until (Func<bool> done, float maxGameSeconds = 60f)
	{
		Assert.True (Host.RunUntil (done, maxGameSeconds), "condition not reached in " + maxGameSeconds + " s of game time");
	}

	public static bool Logged (string text)
	{
		lock (Lines)
			return Lines.Exists (l => l.Contains (text));
	}

	public static void Tap (string path)
	{
		Assert.True (tk2dUIManager.Tap (path), "nothing to tap at " + path);
		Host.Step ();
	}

	public static string Text (string path)
	{
		GameObject go = Host.Find (path);
		return go == null ? null : go.GetComponent<TextMesh> ().text;
	}

	public static string Sprite (string path)
	{
		return Host.Find (path).GetComponent<tk2dSprite> ().HostInfo;
	}

	public static bool Active (string path)
	{
		GameObject go = Host.Find (path);
		return go != null && go.activeInHierarchy;
	}

	// Posts a page of the server directly as this device (for a test's setup and its checks); returns the
	// answer's Response with each value parsed.
	public static JObject Post (string imei, string page, params string[] fields)
	{
		Dictionary<string, string> form = new Dictionary<string, string> { { "PageName", page }, { "imeiNumber", imei } };
		for (int i = 0; i + 1 < fields.Length; i += 2)
			form [fields [i]] = fields [i + 1];
		string text = http.PostAsync (Url + page, new FormUrlEncodedContent (form)).Result.Content.ReadAsStringAsync ().Result;
		JObject response = new JObject ();
		foreach (JProperty p in ((JObject)JObject.Parse (text) ["ServerResponse"] ["Response"]).Properties ())
			response [p.Name] = JToken.Parse ((string)p.Value);
		return response;
	}

	public static JObject ServerGang (string imei)
	{
		return (JObject)Post (imei, "gwslot_login.aspx") ["gang"];
	}

	public static int ServerCount (string imei, string item)
	{
		foreach (JToken w in Post (imei, "gwslot_getweaponsList.aspx") ["weapons"])
			if ((string)w ["name"] == item)
				return (int)w ["count"];
		return -1;
	}

	// ---- The ways into the screens, as a player goes ----

	// The character screen comes by itself after 2 s; Play then opens the slot screen (the store).
	public static void OpenStore ()
	{
		Host.Run (2.1f);
		Tap ("UIRoot/Main/Play");
		Host.Run (0.5f);
		Assert.True (Active ("UIRoot/Store"));
	}

	// A gang (a new one unless imei is given) fights from the slot screen against opponentGangId (-1: the server picks).
	public static string EnterFight (string imei = null, int opponentGangId = 5)
	{
		imei = imei ?? NewDevice ();
		Launch ();
		OpenStore ();
		Constants.Opponent_Gang_ID = opponentGangId;
		Tap ("UIRoot/Store/Fight");
		Until (() => Application.loadedLevelName == Scenes.SlotsGameplay);
		Host.Run (0.2f);
		return imei;
	}

	public static SlotsGameplayScript Fight { get { return Host.Find ("Gameplay").GetComponent<SlotsGameplayScript> (); } }

	public static bool Usable (string path)
	{
		return Active (path) && Host.Find (path).collider.enabled;
	}

	// Plays turns until one car is dead: the loser is left 1 HP and reels of coins only (no energy, defense
	// or health); to win the player punches when it can, to lose the bot gets full energy. Ends when the
	// result screen is up.
	public static void FightToEnd (bool win)
	{
		SlotsGameplayScript fight = Fight;
		SpinnerScript loser = win ? fight.opponentSpinner : fight.playerSpinner;
		loser.hpBar.setHpBar (1, 35);
		loser.setItems (new List<string> ());
		if (!win)
			fight.opponentSpinner.energyBarHandler.fillDebug ();
		for (int turn = 0; turn < 30 && !GPC.isGameOver; turn++) {
			if (win && Usable ("Gameplay/Player/Energy/Punch"))
				Tap ("Gameplay/Player/Energy/Punch");
			if (GPC.isGameOver)
				break;
			Tap ("Gameplay/Spin");
			Until (() => GPC.isGameOver || Usable ("Gameplay/Spin"));
		}
		Assert.True (GPC.isGameOver);
		Until (() => Active ("UI/Result"));
		Host.Run (0.6f);
	}
}
