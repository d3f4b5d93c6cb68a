using System.Collections.Generic;

/// <summary>
/// The opponent that a mission start hands back (Constants.Opponent_Data): the gang and its fighter, as
/// in the fighters list, and its equipped slots.
/// </summary>
public class OpponentData : fightersBo
{
	public List<slotsBo> slots = new List<slotsBo>();
}
