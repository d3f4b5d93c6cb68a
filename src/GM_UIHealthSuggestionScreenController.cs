// Refill screen: says that health or stamina is too low to fight, and how much is left; closed by back.
using UnityEngine;

namespace GenericMenus
{
	public class GM_UIHealthSuggestionScreenController : GM_UIView
	{
		[SerializeField]
		private TextMesh message;
		[SerializeField]
		private TextMesh value;

		public void Show(string text, float percentage)
		{
			Debug.Log("Refill screen: " + text);
			message.text = GM_UIConstants.ResolveTextSize(text, 30);
			value.text = Mathf.RoundToInt(Mathf.Clamp01(percentage) * 100) + "%";
			Show();
			GM_UIRootController.PushBackButtonEventForScreen(() => { Hide(); });
		}
	}
}
