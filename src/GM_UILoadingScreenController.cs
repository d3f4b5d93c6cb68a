// Loading screen: one panel with a text, shown while a server call is pending (one Hide closes it, however often shown).
using UnityEngine;

namespace GenericMenus
{
	public class GM_UILoadingScreenController : MonoBehaviour
	{
		private static GM_UILoadingScreenController instance;

		[SerializeField]
		private GameObject panel;
		[SerializeField]
		private TextMesh message;

		/// <summary>
		/// This object stays active so it can register itself; the panel is what shows.
		/// </summary>
		void Awake()
		{
			instance = this;
		}

		public static void ShowLoadingScreen(string text = "Loading")
		{
			Debug.Log("Loading screen: " + text);
			instance.message.text = text;
			instance.panel.SetActive(true);
		}

		public static void HideLoadingScreen()
		{
			instance.panel.SetActive(false);
		}
	}
}
