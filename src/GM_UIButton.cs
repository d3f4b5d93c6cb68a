// Menu button: brings in the screen it is set to (the Play button STORE, the slot screen's fight button GAMEPLAY).
using UnityEngine;

namespace GenericMenus
{
	public class GM_UIButton : MonoBehaviour
	{
		public GM_UIConstants.UI_Screens screen;

		/// <summary>
		/// Sent by the button's click (or by GangWarSlots_PlayButtonHook on the same object).
		/// </summary>
		private void onButtonPressed()
		{
			FindObjectOfType<GM_UIRootController>().BringScreenInView(screen);
		}
	}
}
