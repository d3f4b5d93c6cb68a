using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs a match in the fight scene. In the player's turn the player may make one attack, then
/// spins; the spin ends the turn, and the opponent spins and the bot moves, after which
/// EnergyBarHandler hands the turn back through resumeTurn. The first match is the tutorial. A
/// kill ends the match: the server is told, then the result screen shows.
/// </summary>
public class SlotsGameplayScript : MonoBehaviour
{
	const float BOT_MOVE_DELAY = 0.5f;
	/// <summary>
	/// Lets the last hit and the blast play before the result screen.
	/// </summary>
	const float RESULT_DELAY = 2.5f;
	/// <summary>
	/// Kept small: the main menu marks the one-time offer as shown once the XP passes 4, and the
	/// offer comes at the second match.
	/// </summary>
	const int WIN_XP = 2;
	/// <summary>
	/// The type of each equipped slot, slot 1 first.
	/// </summary>
	static readonly GPC.ItemType[] SLOT_TYPES = {
		GPC.ItemType.attack, GPC.ItemType.attack, GPC.ItemType.attack, GPC.ItemType.attack,
		GPC.ItemType.health, GPC.ItemType.energy, GPC.ItemType.energy, GPC.ItemType.defense
	};

	public SpinnerScript playerSpinner;
	public SpinnerScript opponentSpinner;
	public tk2dUIItem btnSpin;
	public EnvironmentManager environment;
	public GameplayTutorialScript tutorial;
	public FailCompleteScript failComplete;

	private GPC.User userLost;

	void OnEnable ()
	{
		btnSpin.OnClick += OnSpinClicked;
		HPBarScript.OnKilled += OnKilled;
	}

	void OnDisable ()
	{
		btnSpin.OnClick -= OnSpinClicked;
		HPBarScript.OnKilled -= OnKilled;
	}

	void Start ()
	{
		// The opponent is the one the mission start handed back.
		OpponentData opponent = Constants.Opponent_Data;
		playerSpinner.character.setCharacter (Constants.SelectedCharacter);
		playerSpinner.setItems (getItemIds (Constants.CachedServerData_Slots));
		opponentSpinner.character.setCharacter (Constants.getNameFromItemID (opponent.selectedchracterId));
		opponentSpinner.setItems (getItemIds (opponent.slots));

		playerSpinner.hpBar.setHealth ();
		opponentSpinner.hpBar.setHealth ();
		playerSpinner.energyBarHandler.setDefaultAttackButtonValues ();
		opponentSpinner.energyBarHandler.setDefaultAttackButtonValues ();
		playerSpinner.energyBarHandler.setButtonsVisibility ();

		setSpinEnabled (false);
		if (!PreferenceManager.getGameTutorialShowin ())
		{
			// The tutorial starts the road and enables each spin itself.
			tutorial.gameObject.SetActive (true);
			tutorial.showTutorial ();
		}
		else
		{
			environment.startParallax ();
			setSpinEnabled (true);
		}
	}

	/// <summary>
	/// The item ids on the reels: each slot holds its equipped item, or when empty the default item
	/// of its type from GPC.DUMMY_LIST (the n-th slot of a type takes that type's n-th default).
	/// </summary>
	List<string> getItemIds (List<slotsBo> slots)
	{
		List<string> ids = new List<string> ();
		for (int i = 0; i < SLOT_TYPES.Length; i++)
		{
			slotsBo slot = slots.Find (s => s.slot == i + 1);
			if (slot != null && !string.IsNullOrEmpty (slot.Itemname))
			{
				ids.Add (slot.Itemname);
				continue;
			}
			GPC.ItemType type = SLOT_TYPES [i];
			int n = 0;
			for (int j = 0; j < i; j++)
				if (SLOT_TYPES [j] == type)
					n++;
			ids.Add (GPC.DUMMY_LIST.FindAll (id => id.Contains (type.ToString ())) [n]);
		}
		return ids;
	}

	void setSpinEnabled (bool flag)
	{
		btnSpin.collider.enabled = flag;
	}

	void OnSpinClicked ()
	{
		setSpinEnabled (false);
		playerSpinner.energyBarHandler.setButtonsEnabled (false);
		playerSpinner.spin (OnPlayerSpinStopped);
	}

	void OnPlayerSpinStopped ()
	{
		if (GPC.isGameOver) return;
		opponentSpinner.spin (OnOpponentSpinStopped);
	}

	void OnOpponentSpinStopped ()
	{
		if (GPC.isGameOver) return;
		Invoke ("botMove", BOT_MOVE_DELAY);
	}

	void botMove ()
	{
		opponentSpinner.energyBarHandler.botMove ();
	}

	/// <summary>
	/// Called after the bot's move and the player's button refresh. In the tutorial the step
	/// decides: the punch after the first spin, the baseball bat after the third, else the spin.
	/// </summary>
	public void resumeTurn ()
	{
		if (GPC.isGameOver) return;

		if (PreferenceManager.getGameTutorialShowin ())
		{
			setSpinEnabled (true);
			return;
		}
		switch (GPC.TUTORIAL_STEP_NUMBER)
		{
		case 1:
			tutorial.showPunchScreen ();
			break;
		case 3:
			tutorial.showBaseballScreen ();
			break;
		default:
			tutorial.showSpinArrow ();
			break;
		}
	}

	public void tutorialSpinEnable ()
	{
		setSpinEnabled (true);
	}

	void OnKilled (GPC.User user)
	{
		if (GPC.isGameOver) return;
		GPC.isGameOver = true;
		userLost = user;
		setSpinEnabled (false);
		playerSpinner.energyBarHandler.disableAllButtons ();
		environment.stopParallax ();
		syncMissionComplete ();
	}

	/// <summary>
	/// Reports the result with the match's rewards: a win gives a kill point and XP; the gold is the
	/// coins the player won on the reels.
	/// </summary>
	void syncMissionComplete ()
	{
		bool won = userLost == GPC.User.Opponent;
		ServerCallHandler.SyncMissionComplete (this, 10f, HealthManager.HealthValue, StaminaManager.StaminaValue,
		                                       won ? 1 : 0, won ? WIN_XP : 0, playerSpinner.coinsWon, 0, Constants.Opponent_Gang_ID, won,
		                                       (code, message) => {
			if (code == ServerConstants.ResponceStatusCodes.Success)
			{
				ServerCallHandler.PrintMessageInLog ("MC Success: " + message);
				Invoke ("showResult", RESULT_DELAY);
			}
			else
			{
				ServerCallHandler.PrintMessageInLog ("Network error: " + message);
				GenericMenus.GM_UIErrorScreenController.ShowErrorScreen (message, syncMissionComplete);
			}
		});
	}

	void showResult ()
	{
		if (!PreferenceManager.getGameTutorialShowin ())
			tutorial.showTutorialComplete ();
		else
			showNextScreen ();
	}

	/// <summary>
	/// The result screen, after the tutorial's complete screen or at once.
	/// </summary>
	public void showNextScreen ()
	{
		failComplete.showFailComplete (userLost);
	}
}
