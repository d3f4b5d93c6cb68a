using System.Collections.Generic;

/// <summary>
/// The opponent that a mission start hands back (Constants.Opponent_Data): the gang, its fighter and
/// its equipped slots.
/// </summary>
public class OpponentData
{
	public int GangId;
	public string name;
	public int Level;
	public int selectedchracterId;
	public List<slotsBo> slots = new List<slotsBo>();
}
