/*
 * Holds shared game constants and enums, plus static state that other classes read and write
 * directly, such as the game-over, debug, tutorial-step and in-app flags. It also maps a character
 * id to its base health, punch and kick values. The play count persists through PlayerPrefs rather
 * than in memory. Only isGameOver is cleared by reset; every other static flag keeps its value
 * across calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class GPC 
{
    public const int NO_PATTERN_FOUND = -404;

    public enum Environment { Streets, Desert }
    public enum Effects { POW, }
    public enum SceneName { SlotsGameplay, MainMenu }
	public enum AttackItemType {Automatic, Quantity, AttackValue, None}
    public enum CAnim {FrontHit, SideHit, Stick, Pliers, Wrench, SlingShot, BaseballBat, SprayPaint, Knuckle, Stones, Pistol, Hammer, Spikes, chain, Rifile, ShotGun, Rocket, Oil}
	public enum User {Local, Opponent}
    public enum TriggerItems { Character, Drop, Fire }
    /// <summary>
    /// Members carry explicit integer values, so casting yields the amount directly, e.g.
    /// (int)EnergyConsumption.TwentyOne is 21.
    /// </summary>
    public enum EnergyConsumption { Fifteen = 15, TwentyOne = 21, TwentyEight = 28 }

    public const string ID_PUNCH = "punch";
    public const string ID_KICK = "kick";
    public const string ID_DYNAMIC = "dynamic";

    public const string ID_ITEM1 = "item1";
    public const string ID_ITEM2 = "item2";
    public const string ID_ITEM3 = "item3";

    public const float MAX_ENERGY = 30f;
    public const int COIN_REWARD = 2;
    public const float AI_SEED_RANDOM = 5;
    public const float AI_SEED_GREEDY = 1;
    public const float AI_SEED_INTELLIGENT = 3;

    public const float PunchEnergyConsuption = 2f;
	public const float KickEnergyConsuption = 2f;

    public enum ItemType { attack, defense, health, energy, coin, none }

    /// <summary>
    /// Static, so it is shared by every user of GPC; reset() is the only method here that clears
    /// it.
    /// </summary>
    public static bool isGameOver = false;
    public const string T_GAMEPLAY = "Gameplay";

    public static bool isDebugMode = false;

    public static int TUTORIAL_STEP_NUMBER = 0;

    public static List<string> DUMMY_LIST = new List<string>() {"attack_1","attack_2","attack_3","attack_4","energy_1","defense_1","health_1","energy_2"};

    public static bool inAppShowing = false;

    public static void reset()
    {
        isGameOver = false;
    }

    /// <summary>
    /// Reads currentUser straight off the argument, so a null spinner throws.
    /// </summary>
    public static bool isOpponent(SpinnerScript spinner)
    {
        return spinner.currentUser == GPC.User.Opponent;
    }

    /// <summary>
    /// Matches the id exactly and case-sensitively; any other id, including null (a switch on a
    /// null string takes no case), leaves the result at 0, e.g. "character_01" gives 0.
    /// </summary>
    public static float getCharacterHealth(string charId)
    {
        float healthVal = 0;
        
        switch(charId)
        {
            case "Character_01":
                healthVal = 35;
                break;            
            case "Character_02":
                healthVal = 50;
                break;            
            case "Character_03":
                healthVal = 70;
                break;            
            case "Character_04":
                healthVal = 80;
                break;
        }
        return healthVal;
    }

    /// <summary>
    /// Same lookup shape as getCharacterHealth; Character_03 and Character_04 share 6, and an
    /// unknown id gives 0.
    /// </summary>
    public static float getPunchValue(string charId)
    {
        float punchVal = 0;
        
        switch(charId)
        {
            case "Character_01":
                punchVal = 3f;
                break;            
            case "Character_02":
                punchVal = 5f;
                break;            
            case "Character_03":
                punchVal = 6f;
                break;            
            case "Character_04":
                punchVal = 6f;
                break;
        }
        return punchVal;
    }

    /// <summary>
    /// Returns the same values as getPunchValue for each id, with 0 for an unknown id.
    /// </summary>
    public static float getKickValue(string charId)
    {
        float kickVal = 0;
        
        switch(charId)
        {
            case "Character_01":
                kickVal = 3f;
                break;            
            case "Character_02":
                kickVal = 5f;
                break;            
            case "Character_03":
                kickVal = 6f;
                break;            
            case "Character_04":
                kickVal = 6f;
                break;
        }
        return kickVal;
    }

	/// <summary>
	/// A static field, not a const, so reassigning it changes the key PlayCount reads and writes.
	/// </summary>
	public static string K_PlayCount = "PlayCount";
    /// <summary>
    /// Each get reads PlayerPrefs, returning 0 when the key is absent; each set writes the value to
    /// PlayerPrefs immediately.
    /// </summary>
    public static int PlayCount
    {
        get { return PlayerPrefs.GetInt(K_PlayCount, 0); }
		set { PlayerPrefs.SetInt(K_PlayCount, value); }
    }
}
