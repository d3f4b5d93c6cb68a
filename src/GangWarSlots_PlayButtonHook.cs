/*
 * Resets the opponent to -1 and turns off the fighters-list mode before a play button acts. It
 * logs play-flow events only if the character screen has already been shown. It then forwards
 * onButtonPressed to the other components on the same object.
 */
using UnityEngine;

public class GangWarSlots_PlayButtonHook : MonoBehaviour {
	private void onButtonPressedHook()
	{
		Constants.Opponent_Gang_ID = -1;
		GangWarSlotsUIRoot.IsUsingFightersList = false;
		if(FindObjectOfType<GangWarSlotsUIRoot>().HasShownCharacterScreen)
		{
			GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "PlayButton");
			GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "SlotScreen");
		}
		gameObject.SendMessage("onButtonPressed");
	}
}
