// Error screen: a message and a retry button that hides the screen and runs the retry action.
using UnityEngine;
using System;

namespace GenericMenus
{
	public class GM_UIErrorScreenController : MonoBehaviour
	{
		private const int LINE_LENGTH = 30;

		private static GM_UIErrorScreenController instance;

		[SerializeField]
		private GameObject panel;
		[SerializeField]
		private TextMesh message;

		private Action onRetry;

		/// <summary>
		/// This object stays active so it can register itself; the panel is what shows.
		/// </summary>
		void Awake()
		{
			instance = this;
		}

		public static void ShowErrorScreen(string text, Action retry)
		{
			Debug.Log("Error screen: " + text);
			instance.onRetry = retry;
			instance.message.text = GM_UIConstants.ResolveTextSize(text, LINE_LENGTH);
			instance.panel.SetActive(true);
		}

		/// <summary>
		/// The retry button's handler.
		/// </summary>
		private void OnRetryPressed()
		{
			panel.SetActive(false);
			onRetry();
		}
	}
}
