// Level-up screen: the new level and its reward, closed by its OK button.
using UnityEngine;

namespace GenericMenus
{
	public class GM_UILevelUpScreenController : GM_UIView
	{
		[SerializeField]
		private TextMesh level;
		[SerializeField]
		private TextMesh reward;

		public void Show(int userLevel, int rewardValue)
		{
			Debug.Log("Level up: level " + userLevel);
			level.text = "Level " + userLevel;
			reward.text = rewardValue.ToString();
			Show();
		}

		private void OnOKPressed()
		{
			Hide();
		}
	}
}
