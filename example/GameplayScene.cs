// The SlotsGameplay scene: the two sides (reels, car, energy bar and attack buttons, HP bar), road, effects, tutorial, result and one-time offer.
using UnityEngine;
using GenericMenus;

public static partial class Scenes
{
	// The player's car drives on the right, the opponent's on the left (the player's bullets fly to -x).
	const float CAR_X = 150f;
	// Hand items (HitItem), thrown items (ThrowItem) and dropped items, named by their attack (GPC.CAnim).
	static readonly string[] HandItems = { "Stick", "Pliers", "Wrench", "BaseballBat", "SprayPaint", "Knuckle", "Hammer", "chain" };
	static readonly string[] ThrownItems = { "SlingShot", "Stones" };
	static readonly string[] DroppedItems = { "oil1", "oil2", "Spikes" };

	/// <summary>
	/// Builds the scene under two roots, "Gameplay" and "UI", and links their parts. The order
	/// matters. Both sides and the environment must exist before BuildFightTutorial reads them. The
	/// offer and the level-up screen must exist before BuildResult receives them.
	/// </summary>
	public static void BuildSlotsGameplay ()
	{
		GameObject gameObj = Obj (null, "Gameplay");
		SlotsGameplayScript gameplay = gameObj.AddComponent<SlotsGameplayScript> ();
		// btnSpin is set here, before BuildFightTutorial copies it into tutorial.btnSpin.
		gameplay.btnSpin = Button (gameObj, "Spin");
		gameplay.playerSpinner = BuildSide (gameObj, "Player", GPC.User.Local, gameplay);
		gameplay.opponentSpinner = BuildSide (gameObj, "Opponent", GPC.User.Opponent, gameplay);
		// The spinners point at each other, so both directions are set. A side built on its own
		// would have a null opponentSpinner.
		gameplay.playerSpinner.opponentSpinner = gameplay.opponentSpinner;
		gameplay.opponentSpinner.opponentSpinner = gameplay.playerSpinner;
		// spinner.character is the CharacterHandler that BuildCar adds to the car object. That
		// object also holds the CarScript, so GetComponent finds it there.
		CarScript playerCar = gameplay.playerSpinner.character.GetComponent<CarScript> ();
		CarScript opponentCar = gameplay.opponentSpinner.character.GetComponent<CarScript> ();
		// The cars point at each other as well, mirroring the spinner link above.
		playerCar.opponent = opponentCar.gameObject;
		opponentCar.opponent = playerCar.gameObject;

		// The road: the environments in GPC.Environment order, and the finish line.
		EnvironmentManager environment = gameplay.environment = Add<EnvironmentManager> (gameObj, "Environment");
		environment.environments = new GameObject[] { Environment (environment.gameObject, "Streets"), Environment (environment.gameObject, "Desert") };
		// A fixed speed for the road scroll.
		environment.scrollSpeed = 0.5f;
		environment.FinishLine = Obj (environment.gameObject, "finishLine");
		// The finish line gets a single 2-second "FinishLine" clip with no events.
		environment.FinishLine.AddComponent<Animation> ().AddClip ("FinishLine", 2f);

		// The effect spawner goes under "Gameplay". Its prefabs go under a separate "Prefabs"
		// root.
		BuildEffects (gameObj);
		gameplay.tutorial = BuildFightTutorial (gameObj, gameplay);

		// The UI is a second root, not a child of "Gameplay".
		GameObject ui = Obj (null, "UI");
		// Besides the top bar, this also builds the coin store, the loading screen and the error
		// screen under "UI". The returned top bar is handed to both the offer and the result
		// screen.
		GM_UITopBarController topBar = BuildCommonUI (ui);
		GM_UILevelUpScreenController levelUp = Inactive (Add<GM_UILevelUpScreenController> (ui, "LevelUp"));
		// The level-up fields are filled through Set by field name, and the OK button sends
		// OnOKPressed to the level-up object itself.
		Set (levelUp, "level", Text (levelUp.gameObject, "Level"));
		Set (levelUp, "reward", Text (levelUp.gameObject, "Reward"));
		Button (levelUp.gameObject, "OK", levelUp.gameObject, "OnOKPressed");
		// C# evaluates arguments left to right, so BuildOneTimeOffer runs inside this call. Its
		// return value becomes result.oneTimeOffer.
		gameplay.failComplete = BuildResult (ui, topBar, levelUp, BuildOneTimeOffer (ui, topBar));
	}

	// One side: its reels and pay lines, its car, its energy bar with the attack buttons, and its HP bar.
	static SpinnerScript BuildSide (GameObject parent, string name, GPC.User user, SlotsGameplayScript gameplay)
	{
		SpinnerScript spinner = Add<SpinnerScript> (parent, name);
		GameObject side = spinner.gameObject;
		spinner.currentUser = user;
		// A flat, row-major array: index = r * COLUMNS + c. For example, with five columns, the
		// sprite "R1C2" lands at 1 * 5 + 2 = 7.
		spinner.symbols = new tk2dSprite[SpinnerScript.ROWS * SpinnerScript.COLUMNS];
		GameObject reels = Obj (side, "Reels");
		for (int r = 0; r < SpinnerScript.ROWS; r++)
			for (int c = 0; c < SpinnerScript.COLUMNS; c++)
				spinner.symbols [r * SpinnerScript.COLUMNS + c] = Sprite (reels, "R" + r + "C" + c, "");
		spinner.txtResult = Text (side, "Result");

		// Pay lines: one line renderer per line drawn in a spin, over a 3 by 5 grid of points named "0".."4" per row.
		LineDrawHandler lines = spinner.lineDrawer = Add<LineDrawHandler> (side, "Lines");
		// There are three renderers, "Line1" to "Line3", independent of ROWS.
		lines.lines = new LineRenderer[3];
		for (int i = 0; i < lines.lines.Length; i++)
			lines.lines [i] = Inactive (Add<LineRenderer> (lines.gameObject, "Line" + (i + 1)));
		lines.lineRows = new GameObject[SpinnerScript.ROWS];
		for (int r = 0; r < SpinnerScript.ROWS; r++) {
			lines.lineRows [r] = Obj (lines.gameObject, "Row" + r);
			for (int c = 0; c < SpinnerScript.COLUMNS; c++)
				Obj (lines.lineRows [r], c.ToString ()).transform.localPosition = new Vector3 (c * 60f, -r * 60f, 0f);
		}

		// Only the local user gets AnimTag.User. In BuildCar the tag picks the car's side of the
		// road and the prefix of every clip name.
		spinner.character = BuildCar (side, user == GPC.User.Local ? CarScript.AnimTag.User : CarScript.AnimTag.Opponent);

		EnergyBarHandler energy = spinner.energyBarHandler = Add<EnergyBarHandler> (side, "Energy");
		// The energy handler keeps links back to both the gameplay script and its own spinner.
		energy.gameplay = gameplay;
		energy.spinner = spinner;
		energy.energyBarUI = Add<EnergyBarScript> (energy.gameObject, "Bar");
		energy.energyBarUI.bar = Obj (energy.energyBarUI.gameObject, "Fill");
		energy.energyBarUI.txtVal = Text (energy.energyBarUI.gameObject, "Value");
		// Punch and Kick show the fixed sprites "punch" and "kick".
		energy.btnPunch = AttackButton (energy.gameObject, "Punch", "punch");
		energy.btnKick = AttackButton (energy.gameObject, "Kick", "kick");
		// Three item buttons, "Item1" to "Item3", each with an empty sprite, a "Count" text, and
		// wrapped in Inactive. BuildFightTutorial uses index 0 as the baseball-bat button, so this
		// array must keep at least one entry.
		energy.btnAttackItems = new eButtonScript[3];
		for (int i = 0; i < energy.btnAttackItems.Length; i++) {
			energy.btnAttackItems [i] = Inactive (AttackButton (energy.gameObject, "Item" + (i + 1), ""));
			energy.btnAttackItems [i].txtCount = Text (energy.btnAttackItems [i].gameObject, "Count");
		}

		HPBarScript hp = spinner.hpBar = Add<HPBarScript> (side, "HP");
		hp.parentSpinner = spinner;
		hp.hpBar = Obj (hp.gameObject, "Fill");
		hp.txtHpVal = Text (hp.gameObject, "Value");
		hp.txtDefenseVal = Text (hp.gameObject, "Defense");
		// The defence shield is created through Inactive, unlike the HP fill and texts.
		hp.defenseShield = Inactive (Obj (hp.gameObject, "Shield"));
		return spinner;
	}

	/// <summary>
	/// Button creates the object with its tk2dUIItem. The sprite and the eButtonScript are added to
	/// that same object, so the returned script shares a GameObject with the clickable item.
	/// </summary>
	static eButtonScript AttackButton (GameObject parent, string name, string sprite)
	{
		tk2dUIItem item = Button (parent, name);
		item.gameObject.AddComponent<tk2dSprite> ().SetSprite (sprite);
		return item.gameObject.AddComponent<eButtonScript> ();
	}

	// The car ("Character" under its spinner): one child per fighter with its damage smoke and blast, the
	// road tracks, the rocket, the hand and thrown items, the gun particles, and its animation clips.
	static CharacterHandler BuildCar (GameObject side, CarScript.AnimTag tag)
	{
		GameObject car = Obj (side, "Character");
		// The tag is the enum name GPC.TriggerItems.Character. The drop and bullet prefabs take
		// their tags (Drop, Fire) from the same enum.
		car.tag = GPC.TriggerItems.Character.ToString ();
		// The user's car sits at x = 150 and the opponent's at x = -150. These positions match the
		// effect points in BuildEffects, whose throws run from CAR_X to -CAR_X.
		car.transform.localPosition = new Vector3 (tag == CarScript.AnimTag.User ? CAR_X : -CAR_X, 0f, 0f);
		car.AddComponent<BoxCollider2D> ().size = new Vector2 (150f, 80f);
		// CharacterIds is declared in the main-menu part of this class. Each fighter gets one body
		// that starts on "Car-Damage_01", with its "EngineSmoke" and "Blast" children passed
		// through Inactive.
		foreach (string id in CharacterIds) {
			GameObject body = Sprite (car, id, "Car-Damage_01").gameObject;
			Inactive (Obj (body, "EngineSmoke"));
			Inactive (Add<tk2dSpriteAnimator> (body, "Blast"));
		}

		// t is "User" or "Opponent" and prefixes every clip name below. For example, the third hit
		// clip of the opponent's car is "OpponentHit3".
		string t = tag.ToString ();
		Animation anim = car.AddComponent<Animation> ();
		// The event at time 0 fires OnStartCarAnim as soon as the clip starts.
		anim.AddClip (t + "Start", 1f, new AnimationEvent (0f, "OnStartCarAnim"));
		for (int i = 1; i <= 4; i++)
			anim.AddClip (t + "Hit" + i, 0.8f, new AnimationEvent (0.8f, "OnHitComplete"));
		for (int i = 1; i <= 3; i++)
			anim.AddClip (t + "Wobble" + i, 1f, new AnimationEvent (0f, "cartrack"), new AnimationEvent (1f, "OnWobbleComplete"));
		// OnInfrontOfOpponentComplete fires halfway, at 0.5, and OnDropEnd at the end of the clip.
		anim.AddClip (t + "Infront1", 1f, new AnimationEvent (0.5f, "OnInfrontOfOpponentComplete"), new AnimationEvent (1f, "OnDropEnd"));
		anim.AddClip (t + "BulletHit1", 0.5f, new AnimationEvent (0.5f, "OnBulletHitEnd"));
		// NearTo and Rocket both end in OnHandItemEnd at 1.2 seconds. NearTo lands its hit at 0.6,
		// while Rocket fires at 0.3.
		anim.AddClip (t + "NearTo", 1.2f, new AnimationEvent (0.6f, "OnHandItemHit"), new AnimationEvent (1.2f, "OnHandItemEnd"));
		anim.AddClip (t + "Rocket", 1.2f, new AnimationEvent (0.3f, "FireRocket"), new AnimationEvent (1.2f, "OnHandItemEnd"));

		CarScript script = car.AddComponent<CarScript> ();
		// script.tag is CarScript's AnimTag field, since an AnimTag is assigned to it. It is not
		// the GameObject tag string set above.
		script.tag = tag;
		script.smokeParticle = Add<ParticleSystem> (car, "Smoke");
		script.mgParticle = Add<ParticleSystem> (car, "MgParticle");
		script.pistolParticle = Add<ParticleSystem> (car, "PistolParticle");
		script.ShotgunParticle = Add<ParticleSystem> (car, "ShotgunParticle");
		script.carTracks = Inactive (Obj (car, "Tracks"));
		script.Rocket = Inactive (Obj (car, "Rocket"));
		// The rocket's own clip is also prefixed, for example "UserRocketFire", and lasts 0.5
		// seconds.
		script.Rocket.AddComponent<Animation> ().AddClip (t + "RocketFire", 0.5f);
		script.HitItem = ItemHolder (car, "HitItem", HandItems);
		script.ThrowItem = ItemHolder (car, "ThrowItem", ThrownItems);
		// CharacterHandler is added last and returned. BuildSide stores it as spinner.character.
		return car.AddComponent<CharacterHandler> ();
	}

	// An object with a short animation and one inactive child per item.
	static GameObject ItemHolder (GameObject parent, string name, string[] items)
	{
		GameObject holder = Obj (parent, name);
		// The holder's single clip takes the holder's own name, "HitItem" or "ThrowItem", and
		// lasts 0.5 seconds.
		holder.AddComponent<Animation> ().AddClip (name, 0.5f);
		foreach (string item in items)
			Inactive (Sprite (holder, item, item));
		return holder;
	}

	static GameObject Environment (GameObject parent, string name)
	{
		// Each environment is passed through Inactive and gets its own new Material.
		GameObject env = Inactive (Obj (parent, name));
		env.AddComponent<Renderer> ().sharedMaterial = new Material ();
		return env;
	}

	// The effect spawner and its prefabs (kept under an inactive root, as prefabs are not in the scene).
	static void BuildEffects (GameObject parent)
	{
		EyeCandyManager effects = Add<EyeCandyManager> (parent, "Effects");
		// Obj with a null parent makes "Prefabs" a separate root, outside "Gameplay".
		GameObject prefabs = Inactive (Obj (null, "Prefabs"));
		effects.powPrefab = Add<PowAnimScript> (prefabs, "Pow");
		effects.powPrefab.gameObject.AddComponent<tk2dSprite> ().SetSprite ("pow");
		// The pow effects appear at (150, 40) and (180, 60), from a pool of 4, with a 0.1-second
		// delay.
		effects.powTransforms = new Transform[] { Point (effects.gameObject, "Pow1", CAR_X, 40f), Point (effects.gameObject, "Pow2", CAR_X + 30f, 60f) };
		effects.powPoolSize = 4;
		effects.powDelay = 0.1f;
		effects.txtPrefab = Add<TextEffectScript> (prefabs, "Text");
		effects.txtPrefab.gameObject.AddComponent<TextMesh> ();
		effects.txtTransforms = new Transform[] { Point (effects.gameObject, "Text1", CAR_X, 80f) };
		effects.txtPoolSize = 2;
		effects.txtDelay = 0.1f;
		effects.throwItemPrefab = Add<ThrowItemScript> (prefabs, "Throw");
		// The throw prefab holds one child per entry of ThrownItems, the same names the car's
		// ThrowItem holder uses.
		foreach (string item in ThrownItems)
			Inactive (Sprite (effects.throwItemPrefab.gameObject, item, item));
		// The throw path runs from (150, 0) to (-150, 0), that is, from the user car's x to the
		// opponent car's x.
		effects.start = Point (effects.gameObject, "ThrowStart", CAR_X, 0f);
		effects.end = Point (effects.gameObject, "ThrowEnd", -CAR_X, 0f);
		effects.tiPoolSize = 2;

		effects.dropItemPrefab = Add<DropItemScript> (prefabs, "Drop");
		effects.dropItemPrefab.gameObject.tag = GPC.TriggerItems.Drop.ToString ();
		// The drop prefab collider is 40 by 40. The bullet collider below is 10 by 10.
		effects.dropItemPrefab.gameObject.AddComponent<BoxCollider2D> ().size = new Vector2 (40f, 40f);
		foreach (string item in DroppedItems)
			Inactive (Sprite (effects.dropItemPrefab.gameObject, item, item));
		effects.bulletPrefab = Add<BulletScript> (prefabs, "Bullet");
		effects.bulletPrefab.gameObject.tag = GPC.TriggerItems.Fire.ToString ();
		effects.bulletPrefab.gameObject.AddComponent<BoxCollider2D> ().size = new Vector2 (10f, 10f);
		effects.bulletPrefab.gameObject.AddComponent<tk2dSprite> ().SetSprite ("bullet");
		effects.hitPrefab = Add<HitEffectScript> (prefabs, "Hit");
		// The hit prefab's child is named after HitEffectScript.HitEff.PistolMg and drawn with the
		// "hit" sprite.
		Inactive (Sprite (effects.hitPrefab.gameObject, HitEffectScript.HitEff.PistolMg.ToString (), "hit"));
	}

	static Transform Point (GameObject parent, string name, float x, float y)
	{
		Transform t = Obj (parent, name).transform;
		// Position is local to the parent, here the "Effects" object.
		t.localPosition = new Vector3 (x, y, 0f);
		return t;
	}

	// The fight tutorial's screens: intro, spin dialog and arrow, punch, kick and baseball bat hints, complete.
	static GameplayTutorialScript BuildFightTutorial (GameObject parent, SlotsGameplayScript gameplay)
	{
		// The tutorial reads gameplay.environment, btnSpin and both spinners, so it must be built
		// after they are set.
		GameplayTutorialScript tutorial = Inactive (Add<GameplayTutorialScript> (parent, "Tutorial"));
		GameObject tut = tutorial.gameObject;
		EnergyBarHandler player = gameplay.playerSpinner.energyBarHandler;
		tutorial.environment = gameplay.environment;
		tutorial.gameplayScript = gameplay;
		tutorial.btnSpin = gameplay.btnSpin;
		tutorial.btnPunch = player.btnPunch.UiItem;
		tutorial.btnKick = player.btnKick.UiItem;
		// The baseball-bat hint targets the first item button of the player's energy bar.
		tutorial.btnBaseball = player.btnAttackItems [0].UiItem;
		tutorial.user = gameplay.playerSpinner.character.gameObject;
		tutorial.opponent = gameplay.opponentSpinner.character.gameObject;

		tutorial.introScreen = Hint (tut, "Intro", "Win the fight: spin the reels and attack");
		// The intro's Continue button sends introContinue to the tutorial object, not to the
		// screen itself.
		Button (tutorial.introScreen, "Continue", tut, "introContinue");
		tutorial.spinDialog = Inactive (Obj (tut, "SpinDialog"));
		tutorial.txtSpinHeading = Text (tutorial.spinDialog, "Heading");
		tutorial.txtSpinMessage = Text (tutorial.spinDialog, "Message");
		tutorial.spinArrow = Inactive (Obj (tut, "SpinArrow"));
		tutorial.punchScreen = Hint (tut, "PunchScreen", "Tap Punch");
		tutorial.punchArrow = Inactive (Obj (tut, "PunchArrow"));
		tutorial.kickScreen = Hint (tut, "KickScreen", "Tap Kick");
		tutorial.kickArrow = Inactive (Obj (tut, "KickArrow"));
		tutorial.bballScreen = Hint (tut, "BaseballScreen", "Finish him with the baseball bat");
		tutorial.bballArrow = Inactive (Obj (tut, "BaseballArrow"));
		tutorial.completeScreen = Hint (tut, "Complete", "Tutorial complete");
		Button (tutorial.completeScreen, "Continue", tut, "OnTutorialCompleteContinue");
		return tutorial;
	}

	static GameObject Hint (GameObject parent, string name, string text)
	{
		// A hint is an object passed through Inactive, holding one text child, "Text", with the
		// given fixed string.
		GameObject screen = Inactive (Obj (parent, name));
		Text (screen, "Text", text);
		return screen;
	}

	// The result screen: win or lose dialog, wins, coins, and the continue button.
	static FailCompleteScript BuildResult (GameObject parent, GM_UITopBarController topBar, GM_UILevelUpScreenController levelUp, OneTimeOfferScript offer)
	{
		FailCompleteScript result = Inactive (Add<FailCompleteScript> (parent, "Result"));
		// The dialogs, texts and buttons sit under "Components", which the script keeps as
		// result.components. The sounds sit directly on the result object.
		GameObject components = result.components = Obj (result.gameObject, "Components");
		result.winDialog = Hint (components, "Win", "You win");
		result.loseDialog = Hint (components, "Lose", "You lose");
		result.winSound = Add<AudioSource> (result.gameObject, "WinSound");
		// Both result clips, "win" and "fail", are given a length of 2 seconds.
		result.winSound.clip = new AudioClip ("win", 2f);
		result.failSound = Add<AudioSource> (result.gameObject, "FailSound");
		result.failSound.clip = new AudioClip ("fail", 2f);
		result.txtWin = Text (components, "Wins");
		result.txtPos = Text (components, "Position");
		result.txtCoins = Text (components, "Coins");
		result.btnContinue = Button (components, "Continue");
		result.btnShare = Button (components, "Share");
		// The result screen holds the offer, the level-up screen and the top bar built earlier in
		// BuildSlotsGameplay.
		result.oneTimeOffer = offer;
		result.levelUpScreen = levelUp;
		result.topBar = topBar;
		return result;
	}

	// The one-time offer: the discounted weapon (one sprite per attack item), buy and close, and the
	// dialogs for a purchase and for closing.
	static OneTimeOfferScript BuildOneTimeOffer (GameObject parent, GM_UITopBarController topBar)
	{
		OneTimeOfferScript offer = Inactive (Add<OneTimeOfferScript> (parent, "OneTimeOffer"));
		GameObject o = offer.gameObject;
		offer.btnCross = Button (o, "Close");
		offer.btnBuy = Button (o, "Buy");
		offer.itemSprites = Obj (o, "Items");
		// One sprite per attack item, named and drawn with its itemId, each passed through
		// Inactive.
		foreach (SlotItemDO item in ItemsOfType (GPC.ItemType.attack))
			Inactive (Sprite (offer.itemSprites, item.itemId, item.itemId));
		offer.txtItemName = Text (o, "Name");
		offer.txtDiscountPercent = Text (o, "Discount");
		offer.txtOriginalPrice = Text (o, "Price");
		offer.txtDiscountedPrice = Text (o, "DiscountedPrice");
		offer.txtDamage = Text (o, "Damage");
		offer.topBar = topBar;
		offer.boughtDialog = Hint (o, "Bought", "Purchased");
		offer.warningDialog = Hint (o, "Warning", "Keep the discount?");
		// On the warning dialog, Yes sends OnAvailOffer and No sends OnCloseOffer, both to the
		// offer object.
		Button (offer.warningDialog, "Yes", o, "OnAvailOffer");
		Button (offer.warningDialog, "No", o, "OnCloseOffer");
		return offer;
	}
}
