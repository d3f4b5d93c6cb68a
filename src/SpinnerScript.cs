using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One side's slot reels. They hold the side's equipped items and the coin items; a spin stops on a
/// 3 by 5 grid, and each pay line of Patterns.Pat5 whose first 3, 4 or 5 symbols are the same item is
/// drawn and handed to its handler: energy to the energy bar, attack items to the attack buttons,
/// defense and health to the HP bar, coins to the player's coins.
/// </summary>
public class SpinnerScript : MonoBehaviour
{
	public const int ROWS = 3;
	public const int COLUMNS = 5;
	const float SPIN_TIME = 1.5f;
	const float RESULT_POP_TIME = 0.25f;
	/// <summary>
	/// Chance that a symbol stops beside the same symbol on the reel to its left, so that about one
	/// pay line wins a spin.
	/// </summary>
	const float HOLD_CHANCE = 0.5f;

	public GPC.User currentUser;
	public CharacterHandler character;
	public SpinnerScript opponentSpinner;
	public EnergyBarHandler energyBarHandler;
	public HPBarScript hpBar;
	public LineDrawHandler lineDrawer;
	/// <summary>
	/// The 15 reel symbols, row by row: row r, column c is at r * COLUMNS + c.
	/// </summary>
	public tk2dSprite[] symbols;
	public TextMesh txtResult;

	/// <summary>
	/// Coins this side won in the match; only the player's are added to the player's coins.
	/// </summary>
	public int coinsWon;

	private List<SlotItemDO> reelItems = new List<SlotItemDO> ();
	private SlotItemDO[,] grid = new SlotItemDO[ROWS, COLUMNS];

	public CharacterHandler Character
	{
		get { return character; }
	}

	/// <summary>
	/// Puts the items with these ids and the coin items on the reels.
	/// </summary>
	public void setItems (List<string> itemIds)
	{
		reelItems.Clear ();
		foreach (string id in itemIds)
		{
			SlotItemDO item = ItemManager.Instance.getItem (id);
			if (item != null)
				reelItems.Add (item);
		}
		reelItems.AddRange (ItemManager.Instance.getTypeList (GPC.ItemType.coin));
	}

	public void spin (System.Action onStopped)
	{
		lineDrawer.disableLines ();
		txtResult.text = string.Empty;
		StartCoroutine (spinRoutine (onStopped));
	}

	IEnumerator spinRoutine (System.Action onStopped)
	{
		yield return new WaitForSeconds (SPIN_TIME);

		if (PreferenceManager.getGameTutorialShowin ())
			fillGrid ();
		else
			fillTutorialGrid ();
		for (int r = 0; r < ROWS; r++)
			for (int c = 0; c < COLUMNS; c++)
				symbols [r * COLUMNS + c].SetSprite (grid [r, c].itemId);

		int lines = 0;
		MatchFoundDO match;
		for (int p = findPattern (0, out match); p != GPC.NO_PATTERN_FOUND; p = findPattern (p + 1, out match))
		{
			lines++;
			if (lines <= lineDrawer.lines.Length)
				lineDrawer.drawLine (lines, p);
			applyResult (match);
		}
		if (lines == 0)
			Debug.Log (currentUser + " spin: no match");
		onStopped ();
	}

	void fillGrid ()
	{
		for (int c = 0; c < COLUMNS; c++)
			for (int r = 0; r < ROWS; r++)
				grid [r, c] = c > 0 && Random.value < HOLD_CHANCE ? grid [r, c - 1] : reelItems [Random.Range (0, reelItems.Count)];
	}

	/// <summary>
	/// The tutorial's spins are set: the top row is all energy, except on the player's third spin,
	/// where it is all baseball bat with the energy in the middle row. The other symbols change from
	/// column to column, so no other line wins.
	/// </summary>
	void fillTutorialGrid ()
	{
		SlotItemDO energy = findItem (GPC.ItemType.energy);
		SlotItemDO top = energy, middle = null;
		if (GPC.TUTORIAL_STEP_NUMBER == 3 && !GPC.isOpponent (this))
		{
			top = ItemManager.Instance.getTypeList (GPC.ItemType.attack).Find (i => i.optionalName == GPC.CAnim.BaseballBat.ToString ());
			middle = energy;
		}
		List<SlotItemDO> others = new List<SlotItemDO> ();
		foreach (SlotItemDO item in reelItems)
			if (item.itemId != top.itemId && item.itemId != energy.itemId && !others.Exists (o => o.itemId == item.itemId))
				others.Add (item);

		for (int c = 0; c < COLUMNS; c++)
			for (int r = 0; r < ROWS; r++)
				grid [r, c] = r == 0 ? top : (r == 1 && middle != null) ? middle : others [c % others.Count];
	}

	SlotItemDO findItem (GPC.ItemType type)
	{
		SlotItemDO item = reelItems.Find (i => i.type == type);
		return item != null ? item : ItemManager.Instance.getTypeList (type) [0];
	}

	/// <summary>
	/// The first pay line from start on whose first 3, 4 or 5 symbols are the same item, with that
	/// match; GPC.NO_PATTERN_FOUND when there is none.
	/// </summary>
	int findPattern (int start, out MatchFoundDO match)
	{
		for (int p = start; p < Patterns.Pat5.Length; p++)
		{
			int[][] line = Patterns.Pat5 [p];
			string id = grid [line [0] [0], line [0] [1]].itemId;
			int count = 1;
			while (count < line.Length && grid [line [count] [0], line [count] [1]].itemId == id)
				count++;
			if (count >= 3)
			{
				match = new MatchFoundDO (id, count);
				return p;
			}
		}
		match = null;
		return GPC.NO_PATTERN_FOUND;
	}

	/// <summary>
	/// The number of matching symbols is the pay line that picks the item's value.
	/// </summary>
	void applyResult (MatchFoundDO match)
	{
		SlotItemDO item = ItemManager.Instance.getItem (match.ItemId);
		float value = item.getUsageValue (match.Count);
		switch (item.type)
		{
		case GPC.ItemType.energy:
			energyBarHandler.processEnergy (item, match.Count);
			break;
		case GPC.ItemType.attack:
			resultTextAnimator (item.optionalName + " ");
			energyBarHandler.processAttackData (item, match.Count);
			break;
		case GPC.ItemType.defense:
			resultTextAnimator (value + " Defense ");
			hpBar.addDefenseValue (value);
			break;
		case GPC.ItemType.health:
			resultTextAnimator (value + " Health ");
			hpBar.fillHp (value);
			break;
		case GPC.ItemType.coin:
			resultTextAnimator (value + " Coins ");
			coinsWon += (int)value;
			if (!GPC.isOpponent (this))
				Constants.setPlayerCoins (Constants.getPlayerCoins () + (int)value);
			break;
		}
	}

	/// <summary>
	/// Adds a line to this spin's result text and pops it up.
	/// </summary>
	public void resultTextAnimator (string txt)
	{
		Debug.Log (currentUser + " won: " + txt);
		txtResult.text = txtResult.text.Length == 0 ? txt : txtResult.text + "\n" + txt;
		txtResult.transform.localScale = Vector3.zero;
		Methods.scalePopUp (txtResult.gameObject, 1f, RESULT_POP_TIME, null);
	}
}
