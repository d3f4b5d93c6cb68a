// Root of the menu: brings the main and store screens into view, starts the fight, and keeps the back actions.
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GenericMenus
{
	public class GM_UIRootController : MonoBehaviour
	{
		private const string GAMEPLAY_SCENE = "SlotsGameplay";

		private static GM_UIRootController instance;
		/// <summary>
		/// Back actions of the open screens; the back button runs and drops the last one.
		/// </summary>
		private static List<Action> backActions = new List<Action>();

		[SerializeField]
		protected GM_UITopBarController topBar;
		[SerializeField]
		private GM_UIView mainScreen;
		[SerializeField]
		private GM_UIView storeScreen;
		[SerializeField]
		private GM_UIHealthSuggestionScreenController refillScreen;

		/// <summary>
		/// The game assigns the GM_UIConstants and GM_UITopBarController delegates before this runs.
		/// </summary>
		public virtual void Start()
		{
			backActions.Clear();
			mainScreen.Show();
			topBar.Refresh();
		}

		public virtual void OnEnable()
		{
			instance = this;
		}

		public virtual void OnDisable()
		{
		}

		public virtual void BringScreenInView(GM_UIConstants.UI_Screens screen)
		{
			switch(screen)
			{
			case GM_UIConstants.UI_Screens.MAIN:
				storeScreen.Hide();
				mainScreen.Show();
				break;
			case GM_UIConstants.UI_Screens.STORE:
				mainScreen.Hide();
				storeScreen.Show();
				PushBackButtonEventForScreen(() => { BringScreenInView(GM_UIConstants.UI_Screens.MAIN); });
				break;
			case GM_UIConstants.UI_Screens.GAMEPLAY:
				Debug.Log("Loading " + GAMEPLAY_SCENE);
				Application.LoadLevel(GAMEPLAY_SCENE);
				break;
			}
		}

		public void UpdateCash()
		{
			topBar.UpdateCash();
		}

		/// <summary>
		/// Opens the coin store (through the top bar, which holds it).
		/// </summary>
		public static void ShowInAppScreen()
		{
			instance.topBar.onTopBarInappPressed();
		}

		protected void ShowEnergyRefillScreen()
		{
			refillScreen.Show("Not enough stamina to fight. Wait for it to refill.", GM_UITopBarController.getStaminaPercentage());
		}

		protected void ShowHealthRefillScreen()
		{
			refillScreen.Show("Not enough health to fight. Wait for it to refill.", GM_UITopBarController.getHealthPercentage());
		}

		public static void PushBackButtonEventForScreen(Action onBack)
		{
			backActions.Add(onBack);
		}

		/// <summary>
		/// Replaces the last back action (adds it when there is none).
		/// </summary>
		public static void ReplaceBackButtonEventForScreen(Action onBack)
		{
			if(backActions.Count > 0)
				backActions.RemoveAt(backActions.Count - 1);
			backActions.Add(onBack);
		}

		public static void OnBackPressed()
		{
			if(backActions.Count == 0)
				return;
			Action onBack = backActions[backActions.Count - 1];
			backActions.RemoveAt(backActions.Count - 1);
			onBack();
		}

		/// <summary>
		/// The scene's back button (a tk2d button on this object) calls this.
		/// </summary>
		private void onBackButtonPressed()
		{
			OnBackPressed();
		}
	}
}
