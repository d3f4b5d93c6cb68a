/*
 * Runs a fixed tutorial sequence by stepping through the states objects, which must hold at least
 * five entries. Show starts a coroutine that activates each state, then waits for an action before
 * moving on. The wait polls a static flag that ActionPerformed clears, so any code can advance the
 * tutorial without a reference to this view. IsTutorialActive stays true until the final state has
 * been shown.
 */
using UnityEngine;

using System.Collections;
using GenericMenus;

public class GangWarSlots_TutorialUI : GM_UIView
{
	[SerializeField]
	private GameObject[] states;

	public static bool IsTutorialActive { get { return isTutorialActive; } }
	private static bool isWaitingForAction;
	private static bool isTutorialActive = false;

	public void Show(GangWarSlotsUIRoot root)
	{
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipWeaponTutorialFlow, "EquipWeaponsDialogue");
		isTutorialActive = true;
		StartCoroutine(tutorialCoRoutine(root));
		base.Show();
	}

	private IEnumerator tutorialCoRoutine(GangWarSlotsUIRoot root)
	{
		// The coroutine runs to this first wait inside Show, so state 0 is active before base.Show
		// is called.
		states[0].SetActive(true);
		yield return StartCoroutine(waitForAction());
		states[0].SetActive(false);

		root.ShowCharacterScreen();
		states[1].SetActive(true);
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipWeaponTutorialFlow, "PlayButton");

		yield return StartCoroutine(waitForAction());
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipWeaponTutorialFlow, "SlotScreen");
		states[0].SetActive(false);
		states[1].SetActive(false);
		Hide();
		states[2].SetActive(true);
		for(int i = 0; i < states[2].transform.childCount; i++)
		{
			GM_UIView view = states[2].transform.GetChild(i).GetComponent<GM_UIView>();
			if(view != null) view.Show();
		}
		yield return StartCoroutine(waitForAction());
		for(int i = 0; i < states[2].transform.childCount; i++)
		{
			GM_UIView view = states[2].transform.GetChild(i).GetComponent<GM_UIView>();
			// Each view's hide callback deactivates the whole state. With several views, it simply
			// runs more than once.
			if(view != null) view.Hide(() => states[2].SetActive(false));
		}
		states[3].SetActive(true);
		for(int i = 0; i < states[3].transform.childCount; i++)
		{
			GM_UIView view = states[3].transform.GetChild(i).GetComponent<GM_UIView>();
			if(view != null) view.Show();
		}
		yield return StartCoroutine(waitForAction());
		for(int i = 0; i < states[3].transform.childCount; i++)
		{
			GM_UIView view = states[3].transform.GetChild(i).GetComponent<GM_UIView>();
			if(view != null) view.Hide(() => states[3].SetActive(false));
		}
		// The final state is shown but never waited on. The tutorial is marked finished right
		// after.
		states[4].SetActive(true);
		for(int i = 0; i < states[4].transform.childCount; i++)
		{
			GM_UIView view = states[4].transform.GetChild(i).GetComponent<GM_UIView>();
			if(view != null) view.Show();
		}
		isTutorialActive = false;
	}

	private IEnumerator waitForAction()
	{
		// The flag is set again at each wait, so an ActionPerformed call made before a wait starts
		// does not count for it.
		isWaitingForAction = true;
		while(isWaitingForAction)
			yield return null;
	}

	public static void ActionPerformed()
	{
		isWaitingForAction = false;
	}

	/// <summary>
	/// Gives scene objects an instance method that advances the tutorial, and forwards to the
	/// static version.
	/// </summary>
	public void ActionPerformedLocal()
	{
		GangWarSlots_TutorialUI.ActionPerformed();
	}
}
