/*
 * Drives one fighter's energy-based attacks. It enables punch, kick and up to three item buttons
 * according to the energy held by its EnergyBarScript, and turns presses into animations on the
 * spinner's character and into energy deductions. It also routes slot results into instant
 * attacks, stored inventory items or energy refills. The same class serves the local player and
 * the bot-controlled opponent: for the opponent, taps are blocked and botMove calls the press
 * handlers directly. Each bot move ends by scheduling setOpponentButtonVisibility through Invoke,
 * which refreshes the other handler's buttons and resumes the gameplay turn.
 */
using UnityEngine;
using System.Collections.Generic;
using Engine.Serialization;
using System;

public class EnergyBarHandler : MonoBehaviour {

    /// <summary>
    /// Seconds to wait after an opponent attack before the turn resumes, so the move can be seen;
    /// turns with no move wait only 0.25 seconds.
    /// </summary>
    private const float OPPONENT_VISIBILITY_TIME = 1.5f;

	public SlotsGameplayScript    gameplay;
	public SpinnerScript          spinner;
    
	public EnergyBarScript        energyBarUI;

	private AttackItemInventory   inventory;

	public eButtonScript          btnPunch;
	public eButtonScript          btnKick;
	public eButtonScript[]        btnAttackItems;

    /// <summary>
    /// Strategy weights for botMove, in the order random, greedy, intelligent, seeded from GPC and
    /// changed after every weighted choice.
    /// </summary>
    private float[] botProb = new float[3] { GPC.AI_SEED_RANDOM, GPC.AI_SEED_GREEDY, GPC.AI_SEED_INTELLIGENT };
    /// <summary>
    /// Running sums of botProb, rebuilt on each weighted botMove; these starting values are
    /// overwritten before they are read.
    /// </summary>
    private float[] botProbCum = new float[3] { 1.0f, 1.0f, 1.0f };
	// Use this for initialization

	void Awake () 
    {
		// Every handler starts with an empty inventory and an energy bar at zero out of
		// GPC.MAX_ENERGY.
		inventory = new AttackItemInventory();

		energyBarUI.setEnergyBar (GPC.MAX_ENERGY);

        // The opponent's punch and item buttons lose their colliders so the player can't tap them;
        // its attacks come from the bot methods instead.
        if (GPC.isOpponent(spinner))
        {
            btnPunch.collider.enabled = false;
            for (int i = 0; i < 3; i++)
                btnAttackItems[i].collider.enabled = false;
        }
	}

	/// <summary>
	/// Gives the punch button the configured punch cost both as its default consumption and as the
	/// value for its position.
	/// </summary>
	public void setDefaultAttackButtonValues()
	{
		btnPunch.defaultEnergyConsumption = GPC.PunchEnergyConsuption;
		Debug.Log ("Set Default Button Pos");
		btnPunch.setPosition (GPC.PunchEnergyConsuption);
	}

	/// <summary>
	/// Switches off the touch colliders of the punch button and of every item button.
	/// </summary>
	public void disableAllButtons()
	{
		for (int i = 0;i<btnAttackItems.Length;i++)
		{
			btnAttackItems[i].UiItem.collider.enabled = false;
		}
		btnPunch.UiItem.collider.enabled = false;
	}

	void OnEnable()
	{
		// Only the local player's handler listens for clicks; the opponent's presses arrive as
		// direct calls from the bot methods. OnDisable removes exactly these handlers, so the two
		// lists must stay matched.
		if (GPC.isOpponent(spinner)) return;

		btnPunch.UiItem.OnClick += OnPunchPressed;
		btnKick.UiItem.OnClick += OnKickPressed;
		btnAttackItems [0].UiItem.OnClick += OnAttackItemOne;
		btnAttackItems [1].UiItem.OnClick += OnAttackItemTwo;
		btnAttackItems [2].UiItem.OnClick += OnAttackItemThree;
	}

	void OnDisable()
	{
        if (GPC.isOpponent(spinner)) return;

		btnPunch.UiItem.OnClick -= OnPunchPressed;
		btnKick.UiItem.OnClick -= OnKickPressed;
		btnAttackItems [0].UiItem.OnClick -= OnAttackItemOne;
		btnAttackItems [1].UiItem.OnClick -= OnAttackItemTwo;
		btnAttackItems [2].UiItem.OnClick -= OnAttackItemThree;
	}

	private void OnPunchPressed()
	{
        useAttack(GPC.ID_PUNCH, null);
	}

	private void OnKickPressed()
	{
		useAttack(GPC.ID_KICK, null);
	}

	/// <summary>
	/// Each item handler passes the SlotItem its own button slot currently holds, so the slot index
	/// decides which stored item is used.
	/// </summary>
	private void OnAttackItemOne()
	{
        Debug.Log(btnAttackItems[0].SlotItem.optionalName + " pressed");
		useAttack(GPC.ID_DYNAMIC, btnAttackItems[0].SlotItem);
	}

	private void OnAttackItemTwo()
	{
        Debug.Log(btnAttackItems[1].SlotItem.optionalName + " pressed");
		useAttack(GPC.ID_DYNAMIC, btnAttackItems[1].SlotItem);
	}

	private void OnAttackItemThree()
	{
        Debug.Log(btnAttackItems[2].SlotItem.optionalName + " pressed");
		useAttack(GPC.ID_DYNAMIC, btnAttackItems[2].SlotItem);
	}

	/// <summary>
	/// Punch and kick follow setPunchKickState, and each active item button becomes usable only if
	/// current energy covers that item's energyConsumed; inactive slots are skipped. Nothing
	/// changes once the game is over.
	/// </summary>
	public void setButtonsVisibility()
	{
	    if (GPC.isGameOver) return;

		setPunchKickState ();

        for (int i = 0; i < btnAttackItems.Length; i++)
        {
            if (btnAttackItems[i].gameObject.activeSelf)
            {
				btnAttackItems[i].setUseState(energyBarUI.Energy >= btnAttackItems[i].SlotItem.energyConsumed);  
            }
        }
	}

    /// <summary>
    /// The tutorial rules apply while the gameplay tutorial is not marked shown and this is the
    /// local player's handler. Step 3 disables both buttons. Step 2 disables punch and re-enables
    /// it when punch is affordable, switching kick off only when it is not. Step 1 keeps kick off
    /// and enables punch by energy. In every other case each button is usable exactly when energy
    /// reaches its own cost. For example, energy 30 with punch cost 20 and kick cost 40 enables
    /// punch only.
    /// </summary>
    private void setPunchKickState()
    {
		if(!PreferenceManager.getGameTutorialShowin())
		{
			if(GPC.TUTORIAL_STEP_NUMBER == 3 && !GPC.isOpponent(spinner))
			{
				btnPunch.setUseState (false);
				btnKick.setUseState (false);
			}
			else if(GPC.TUTORIAL_STEP_NUMBER == 2 && !GPC.isOpponent(spinner))
			{
				btnPunch.setUseState (false);
				if (energyBarUI.Energy >= GPC.PunchEnergyConsuption)
				{
					btnPunch.setUseState(true);
				}
				else
				{
					btnKick.setUseState (false);
				}
			}
			else if(GPC.TUTORIAL_STEP_NUMBER == 1 && !GPC.isOpponent(spinner))
			{
				btnKick.setUseState (false);
				if(energyBarUI.Energy >= GPC.PunchEnergyConsuption)
				{
					btnPunch.setUseState(true);
				}
				else
				{
					btnPunch.setUseState(false);
				}
			}
			else
			{
				if(energyBarUI.Energy >= GPC.PunchEnergyConsuption)
				{
					btnPunch.setUseState (true);
				}
				else
				{
					btnPunch.setUseState (false);
				}
				if(energyBarUI.Energy >= GPC.KickEnergyConsuption)
				{
					btnKick.setUseState (true);
				}
				else
				{
					btnKick.setUseState (false);
				}
			}
		}
		else
		{
			if(energyBarUI.Energy >= GPC.PunchEnergyConsuption)
			{
				Debug.Log("active punch");
				btnPunch.setUseState (true);
			}
			else
			{
				btnPunch.setUseState (false);
			}
			if(energyBarUI.Energy >= GPC.KickEnergyConsuption)
			{
				btnKick.setUseState (true);
			}
			else
			{
				btnKick.setUseState (false);
			}
		}
    }

	/// <summary>
	/// Sets punch, kick and every active item button to the same usable state; inactive item slots
	/// keep theirs.
	/// </summary>
	public void setButtonsEnabled(bool flag)
	{
        btnPunch.setUseState(flag);
		btnKick.setUseState (flag);

        for (int i = 0; i < btnAttackItems.Length; i++)
        {
            if (btnAttackItems[i].gameObject.activeSelf)
            {
                btnAttackItems[i].setUseState(flag);
            }
        }
	}

	/// <summary>
	/// Puts the item into the first inactive slot, visible but unusable until setButtonsVisibility
	/// checks its cost. When all slots are already active the item gets no button.
	/// </summary>
	public void addButtonUi(SlotItemDO item, int count)
	{
		for (int i = 0; i < btnAttackItems.Length; i++)
		{
			if (!btnAttackItems[i].gameObject.activeSelf)
			{
				btnAttackItems[i].gameObject.SetActive (true);
                btnAttackItems[i].setButtonProperties (item, count);
                btnAttackItems[i].setUseState(false);
				break;
			}
		}
	}

	/// <summary>
	/// Hides the first slot whose item has the same itemId; any later match is left as it is.
	/// </summary>
	public void removeButtonUi(SlotItemDO item)
	{
		for (int i = 0;i<btnAttackItems.Length;i++)
		{
			if(btnAttackItems[i].SlotItem.itemId.Equals(item.itemId))
			{
				btnAttackItems[i].gameObject.SetActive (false);
				break;
			}
		}
	}

	/// <summary>
	/// Updates the count shown on the first slot holding an item with the same itemId.
	/// </summary>
	public void updateButtonUi(SlotItemDO item, int count)
	{
		for (int i = 0;i<btnAttackItems.Length;i++)
		{
			if(btnAttackItems[i].SlotItem.itemId.Equals(item.itemId))
			{
				btnAttackItems[i].setCount(count);
				break;
			}
		}
	}

	/// <summary>
	/// Automatic items act at once: their cost is deducted and the character plays the animation
	/// named by optionalName, with the value the item gives for this pay line. Quantity and
	/// AttackValue items are handed to the inventory together with this handler. Any other attack
	/// type only reaches the inventory printout.
	/// </summary>
	public void processAttackData(SlotItemDO pItem, int payLine)
	{
		switch(pItem.attackType)
		{
		case GPC.AttackItemType.Automatic:

			energyBarUI.deductEnergy(pItem.energyConsumed);
			
            // The name match ignores case, but Enum.Parse throws if optionalName names no
            // GPC.CAnim value, so each automatic item's optionalName must match an animation.
            GPC.CAnim anim = (GPC.CAnim) Enum.Parse(typeof(GPC.CAnim),pItem.optionalName,true);
            spinner.character.playAnimation(anim, pItem.getUsageValue(payLine));

			break;
		case GPC.AttackItemType.Quantity:
			
			inventory.addItem(this, pItem, payLine);

			break;
		case GPC.AttackItemType.AttackValue:

			inventory.addItem(this, pItem, payLine);

			break;
		}

		inventory.printInventory ();
	}

	/// <summary>
	/// Punch and kick use the character's own damage and the fixed GPC costs. Dynamic attacks need
	/// pItem: its cost is deducted before the inventory hands back the item whose Damage drives the
	/// animation.
	/// </summary>
	public void useAttack(string itemName, SlotItemDO pItem)
	{
		switch (itemName)
		{
		case GPC.ID_PUNCH:

            spinner.character.playAnimation(GPC.CAnim.FrontHit, spinner.Character.PunchDamage);

			energyBarUI.deductEnergy(GPC.PunchEnergyConsuption);

			break;

		case GPC.ID_KICK:

            spinner.character.playAnimation(GPC.CAnim.SideHit, spinner.Character.KickDamage);

			energyBarUI.deductEnergy(GPC.KickEnergyConsuption);

			break;

		case GPC.ID_DYNAMIC:
			
			energyBarUI.deductEnergy(pItem.energyConsumed);

			InventoryItemDO inventoryItem = inventory.useItem(this, pItem);

            GPC.CAnim anim = (GPC.CAnim) Enum.Parse(typeof(GPC.CAnim),pItem.optionalName,true);
            spinner.character.playAnimation(anim, inventoryItem.Damage);

			break;
		}
        // After a local attack, all of this player's buttons are set unusable;
        // setButtonsVisibility later re-enables them by energy.
        if (!GPC.isOpponent(spinner))
        {
            setButtonsEnabled(false);
        }
	}

	/// <summary>
	/// The refill amount is the item's value for the pay line. It is shown as floating text and
	/// added to the bar, which caps it at the maximum.
	/// </summary>
	public void processEnergy(SlotItemDO energyItem, int payLine)
	{
		float energyVal = energyItem.getUsageValue (payLine);
		string txt = energyVal + " Energy ";
        spinner.resultTextAnimator(txt);
		energyBarUI.fillEnergy(energyVal);
	}

	/// <summary>
	/// Adds 9999 energy, which EnergyBarScript limits to the bar maximum.
	/// </summary>
	public void fillDebug()
	{
        energyBarUI.fillEnergy (9999);
	}

    /// <summary>
    /// While the tutorial is not marked shown, the bot always uses botMoveRandom, whose tutorial
    /// branch takes over. Otherwise one strategy is drawn with chance proportional to its weight,
    /// and the two strategies not drawn each gain 1, so a strategy grows likelier the longer it
    /// goes unpicked. With weights 1, 1, 1 the sums are 1, 2, 3; a draw of 0.5 picks random, and
    /// the weights become 1, 2, 2.
    /// </summary>
    public void botMove()
    {
        if (GPC.isGameOver) return;

        if (!PreferenceManager.getGameTutorialShowin())
        {
            this.botMoveRandom();
        }
        else
        {
            float total = 0.0f;
            for (int i = 0; i < botProb.Length; ++i)
            {
                total += botProb[i];
                botProbCum[i] = total;
            }
            // The float overload of Random.Range can return its upper bound, and such a value
            // falls through to the intelligent branch.
            float val = UnityEngine.Random.Range(0.0f, total);
            if (val < botProbCum[0])
            {
                this.botMoveRandom();
                botProb[1]++;
                botProb[2] += 1.0f;
            }
            else if (val < botProbCum[1])
            {
                this.botMoveGreedy();
                botProb[0]++;
                botProb[2] += 1.0f;
            }
            else
            {
                this.botMoveIntelligent();
                botProb[1]++;
                botProb[0]++;
            }
        }
    }

	/// <summary>
	/// Offers every affordable move and plays the one with the largest DoBotMove id; with no
	/// affordable move it makes no move and uses the short delay.
	/// </summary>
	private void botMoveGreedy()
	{
		float energy = energyBarUI.Energy;

		bool canPunch = energy >= GPC.PunchEnergyConsuption;
		bool canKick = energy >= GPC.KickEnergyConsuption;
		bool[] canUseItem = new bool[3];
        List<DoBotMove> lMoves = new List<DoBotMove>();
        float turnDelay = 0.0f;
		int rand, moveId, i, j;

        // Tutorial turns skip the choice: step 2 punches and waits the full visibility time, and
        // any other step passes after 0.25 seconds.
        if (!PreferenceManager.getGameTutorialShowin())
        {

            turnDelay = 0.25f;
            if (GPC.TUTORIAL_STEP_NUMBER == 2)
            {
                this.OnPunchPressed();
                turnDelay = OPPONENT_VISIBILITY_TIME;
            }

            // Invoke finds the method by its name string, so setOpponentButtonVisibility must keep
            // this exact name.
            Invoke("setOpponentButtonVisibility", turnDelay);
            return;

        }

        rand = UnityEngine.Random.Range(0, 100);

        if (canPunch)
        {
            lMoves.Add(new DoBotMove(DoBotMove.PUNCH));
        }

        if (canKick)
        {
            lMoves.Add(new DoBotMove(DoBotMove.KICK));
        }

        for (i = 0; i < btnAttackItems.Length; i++)
        {
            if (btnAttackItems[i].gameObject.activeSelf)
            {
                canUseItem[i] = energy >= btnAttackItems[i].SlotItem.energyConsumed;
                if (canUseItem[i])
                {
                    lMoves.Add(new DoBotMove(DoBotMove.DYNAMIC_START + i));
                }
            }
        }

        j = 0;
        if (lMoves.Count > 1)
        {
            j = UnityEngine.Random.Range(0, lMoves.Count-1);
        }

        moveId = DoBotMove.NO_MOVE;
        if (lMoves.Count != 0)
        {
            for (int k = 0; k < lMoves.Count; ++k)
            {
                if (lMoves[k].id > moveId)
                    moveId = lMoves[k].id;
            }
        }
		// A real move waits the full visibility time, while NO_MOVE waits only 0.25 seconds.
		turnDelay = OPPONENT_VISIBILITY_TIME;
        if (moveId == DoBotMove.NO_MOVE)
        {
            turnDelay = 0.25f;
        }
        switch (moveId)
        {
            case DoBotMove.PUNCH:
                this.OnPunchPressed();
                Debug.Log("Bot Punch");
                break;
            case DoBotMove.KICK:
                Debug.Log("Bot Kick");
                this.OnKickPressed();
                break;
            case DoBotMove.D1:
                this.OnAttackItemOne();
                Debug.Log("D1");
                break;
            case DoBotMove.D2:
                this.OnAttackItemTwo();
                Debug.Log("D2");
                break;
            case DoBotMove.D3:
                this.OnAttackItemThree();
                Debug.Log("D3");
                break;
            default:
                Debug.Log("Bot No Move");
                break;
        }
        Invoke("setOpponentButtonVisibility", turnDelay);
    }

    /// <summary>
    /// Works like botMoveGreedy, except that the item scan stops at the first active item the bot
    /// can't afford. In that case it makes no move at all, even when punch or kick is affordable.
    /// </summary>
    private void botMoveIntelligent()
    {
        float energy = energyBarUI.Energy;

        bool canPunch = energy >= GPC.PunchEnergyConsuption;
        bool canKick = energy >= GPC.KickEnergyConsuption;
        bool[] canUseItem = new bool[3];
        List<DoBotMove> lMoves = new List<DoBotMove>();
        float turnDelay = 0.0f;
        int rand, moveId, i, j;

        if (!PreferenceManager.getGameTutorialShowin())
        {

            turnDelay = 0.25f;
            if (GPC.TUTORIAL_STEP_NUMBER == 2)
            {
                this.OnPunchPressed();
                turnDelay = OPPONENT_VISIBILITY_TIME;
            }

            Invoke("setOpponentButtonVisibility", turnDelay);
            return;

        }

        rand = UnityEngine.Random.Range(0, 100);

        if (canPunch)
        {
            lMoves.Add(new DoBotMove(DoBotMove.PUNCH));
        }

        if (canKick)
        {
            lMoves.Add(new DoBotMove(DoBotMove.KICK));
        }

        // Stays true only when every active item slot is affordable.
        bool greedy = true;
        for (i = 0; i < btnAttackItems.Length; i++)
        {
            if (btnAttackItems[i].gameObject.activeSelf)
            {
                canUseItem[i] = energy >= btnAttackItems[i].SlotItem.energyConsumed;
                if (canUseItem[i])
                {
                    lMoves.Add(new DoBotMove(DoBotMove.DYNAMIC_START + i));
                }
                else
                {
                    greedy = false;
                    break;
                }
            }
        }

        j = 0;
        if (lMoves.Count > 1)
        {
            j = UnityEngine.Random.Range(0, lMoves.Count - 1);
        }

        moveId = DoBotMove.NO_MOVE;
        if (lMoves.Count != 0 && greedy)
        {
            for (int k=0; k < lMoves.Count; ++k)
            {
                if (lMoves[k].id > moveId)
                    moveId = lMoves[k].id;
            }
        }
        turnDelay = OPPONENT_VISIBILITY_TIME;
        if (moveId == DoBotMove.NO_MOVE)
        {
            turnDelay = 0.25f;
        }
        switch (moveId)
        {
            case DoBotMove.PUNCH:
                this.OnPunchPressed();
                break;
            case DoBotMove.KICK:
                this.OnKickPressed();
                break;
            case DoBotMove.D1:
                this.OnAttackItemOne();
                break;
            case DoBotMove.D2:
                this.OnAttackItemTwo();
                break;
            case DoBotMove.D3:
                this.OnAttackItemThree();
                break;
            default:
                break;
        }
        Invoke("setOpponentButtonVisibility", turnDelay);
    }

    /// <summary>
    /// Collects the affordable moves, with a 75 in 100 chance of an extra NO_MOVE entry, and picks
    /// one entry uniformly. With NO_MOVE, punch and kick in the list, each has a one in three
    /// chance.
    /// </summary>
    private void botMoveRandom()
    {
        float energy = energyBarUI.Energy;

        bool canPunch = energy >= GPC.PunchEnergyConsuption;
        bool canKick = energy >= GPC.KickEnergyConsuption;
        bool[] canUseItem = new bool[3];
        List<DoBotMove> lMoves = new List<DoBotMove>();
        float turnDelay = 0.0f;
        int rand, moveId, i, j;

        if (!PreferenceManager.getGameTutorialShowin())
        {

            turnDelay = 0.25f;
            if (GPC.TUTORIAL_STEP_NUMBER == 2)
            {
                GAEventLogger.AppendAndLogEvent(ref  GAEventLogger.GameplayTutorialFlow, "EnemyAttack");
                this.OnPunchPressed();
                turnDelay = OPPONENT_VISIBILITY_TIME;
            }

            Invoke("setOpponentButtonVisibility", turnDelay);
            return;

        }

        rand = UnityEngine.Random.Range(0, 100);
        // Random.Range(0, 100) returns 0 to 99, so the values 0 to 74 add the no-move option.
        if (rand < 75)
        {
            lMoves.Add(new DoBotMove(DoBotMove.NO_MOVE));
        }

        if (canPunch)
        {
            lMoves.Add(new DoBotMove(DoBotMove.PUNCH));
        }

        if (canKick)
        {
            lMoves.Add(new DoBotMove(DoBotMove.KICK));
        }

        for (i = 0; i < btnAttackItems.Length; i++)
        {
            if (btnAttackItems[i].gameObject.activeSelf)
            {
                canUseItem[i] = energy >= btnAttackItems[i].SlotItem.energyConsumed;
                if (canUseItem[i])
                {
                    lMoves.Add(new DoBotMove(DoBotMove.DYNAMIC_START + i));
                }
            }
        }

        j = 0;
        if (lMoves.Count > 1)
        {
            // The int Range leaves out its upper bound, so any possible move can be chosen.
            j = UnityEngine.Random.Range(0, lMoves.Count);
        }

        moveId = DoBotMove.NO_MOVE;
        if (lMoves.Count == 0)
        {

        }
        else
        {
            moveId = lMoves[j].id;
        }
        turnDelay = OPPONENT_VISIBILITY_TIME;
        if (moveId == DoBotMove.NO_MOVE)
        {
            turnDelay = 0.25f;
        }
        switch (moveId)
        {
            case DoBotMove.PUNCH:
                this.OnPunchPressed();
                Debug.Log("Bot Punch");
                break;
            case DoBotMove.KICK:
                Debug.Log("Bot Kick");
                this.OnKickPressed();
                break;
            case DoBotMove.D1:
                this.OnAttackItemOne();
                Debug.Log("D1");
                break;
            case DoBotMove.D2:
                this.OnAttackItemTwo();
                Debug.Log("D2");
                break;
            case DoBotMove.D3:
                this.OnAttackItemThree();
                Debug.Log("D3");
                break;
            default:
                Debug.Log("Bot No Move");
                break;
        }
        Invoke("setOpponentButtonVisibility", turnDelay);
    }

	// function added to batch bot visibilty 
	private void setOpponentButtonVisibility()
	{
        // Runs after the bot's delay: the other side's handler re-enables its buttons by its own
        // energy, and then the gameplay script resumes the turn.
        spinner.opponentSpinner.energyBarHandler.setButtonsVisibility();
        gameplay.resumeTurn();
	}
}
