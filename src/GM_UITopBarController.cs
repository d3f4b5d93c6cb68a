// Top bar: coins, level and its progress, health and stamina, and the button to the coin store.
using UnityEngine;
using System;

namespace GenericMenus
{
	public class GM_UITopBarController : MonoBehaviour
	{
		private const float STAMINA_ANIM_TIME = 0.5f;

		// Assigned by the game: its health and stamina, each from 0 to 1.
		public static Func<float> getHealthPercentage;
		public static Func<float> getStaminaPercentage;

		[SerializeField]
		private TextMesh coins;
		[SerializeField]
		private TextMesh level;
		[SerializeField]
		private Transform levelBar;
		[SerializeField]
		private TextMesh health;
		[SerializeField]
		private Transform healthBar;
		[SerializeField]
		private TextMesh stamina;
		[SerializeField]
		private Transform staminaBar;
		/// <summary>
		/// The coin store opened by the top bar's coin button.
		/// </summary>
		[SerializeField]
		private GM_UIView inAppScreen;

		private bool isAnimatingStamina;

		void Start()
		{
			if(GM_UIConstants.getUserCash != null)
				Refresh();
		}

		/// <summary>
		/// Health and stamina refill over time, so their bars follow the game's values every frame.
		/// </summary>
		void Update()
		{
			if(getHealthPercentage != null)
				SetBar(health, healthBar, getHealthPercentage());
			if(getStaminaPercentage != null && !isAnimatingStamina)
				SetBar(stamina, staminaBar, getStaminaPercentage());
		}

		public void Refresh()
		{
			UpdateCash();
			GM_UIConstants.UserLevelInfo info = GM_UIConstants.getUserLevelInfo();
			float progress = info.USER_LEVEL_MAX_XP > info.USER_LEVEL_MIN_XP ? (float)(info.USER_LEVEL_CURRENT_XP - info.USER_LEVEL_MIN_XP) / (info.USER_LEVEL_MAX_XP - info.USER_LEVEL_MIN_XP) : 0f;
			UpdateLevelUI(info.USER_LEVEL, progress);
		}

		public void UpdateCash()
		{
			coins.text = GM_UIConstants.getUserCash().ToString();
		}

		/// <summary>
		/// progress is the part of the level done, from 0 to 1.
		/// </summary>
		public void UpdateLevelUI(int userLevel, float progress)
		{
			level.text = userLevel.ToString();
			levelBar.localScale = new Vector3(Mathf.Clamp01(progress), levelBar.localScale.y, levelBar.localScale.z);
		}

		/// <summary>
		/// Runs the stamina bar down to the game's new stamina, then calls onComplete.
		/// </summary>
		public void AnimateStamina(Action onComplete)
		{
			isAnimatingStamina = true;
			float value = Mathf.Clamp01(getStaminaPercentage());
			LeanTween.scale(staminaBar.gameObject, new Vector3(value, staminaBar.localScale.y, staminaBar.localScale.z), STAMINA_ANIM_TIME).setOnComplete(() => {
				isAnimatingStamina = false;
				SetBar(stamina, staminaBar, value);
				onComplete();
			});
		}

		public void onTopBarInappPressed()
		{
			inAppScreen.Show();
			GM_UIRootController.PushBackButtonEventForScreen(() => { inAppScreen.Hide(); });
		}

		private void SetBar(TextMesh text, Transform bar, float value)
		{
			value = Mathf.Clamp01(value);
			text.text = Mathf.RoundToInt(value * 100) + "%";
			bar.localScale = new Vector3(value, bar.localScale.y, bar.localScale.z);
		}
	}
}
