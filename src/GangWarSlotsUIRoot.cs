/*
 * Runs the main menu. Start points the shared GM_UI hooks at this game's health, stamina, coin and
 * XP sources, starts the leaderboard request and sets tutorial state from the war-wins count. It
 * also schedules the character screen after 2 s. BringScreenInView intercepts two screens. STORE
 * may jump straight into a match. GAMEPLAY first saves the equipped slots, then goes through
 * CheckAndLoadGameplay and GameStartServerCall before the base class switches screens. The PvP,
 * leaderboard and news handlers load their data once and keep a flag, register a back-button
 * action, and on a network error show an error screen whose retry calls the same method again.
 */
using UnityEngine;
using GenericMenus;
using ServerCommunicationInterface;
using GALREVIKSharedResources;
using System;
using System.Collections;
using System.Collections.Generic;

public class GangWarSlotsUIRoot : GM_UIRootController {
	
	/// <summary>
	/// Static, so it keeps its value when the scene reloads. LoadLeaderboard reads it after a match
	/// to reopen the leaderboard and then the fighters list.
	/// </summary>
	public static bool IsUsingFightersList = false;
	
	/// <summary>
	/// Set once, so the character screen animates only once, whether it is opened by the 2 s Invoke
	/// or by a button.
	/// </summary>
	bool hasShownCharacterScreen;
	public bool HasShownCharacterScreen{
		get{
			return hasShownCharacterScreen;
		}
	}
	
	[SerializeField] AnimateTweenUsingPositionArray logo;
	[SerializeField] AnimateTweenUsingPositionArray characterScreen;
	[SerializeField] GangWarSlotsPVPScreen pvpScreen;
	[SerializeField] GangWarSlotsPVPScreen pvFBScreen;
	[SerializeField] GangWarSlots_RegisterScreenHandler registerScreen;
	[SerializeField] LeaderboardViewHandler leaderboard;
	[SerializeField] NewsViewHandler newsScreen;
	
	[SerializeField] GameObject invisibleScreenBlocker;
	[SerializeField] LightAnimScript topBarLights;
	[SerializeField] GameObject fightOnlineButton;
	
	[SerializeField] GangWarSlots_TutorialUI tutorialScreen;
	
	[SerializeField] GM_UIHealthSuggestionScreenController	healthRefillSuggestion;
	
	private FBRootObject obj;
	
	/// <summary>
	/// Once true, the fighters list is reopened from what pvpScreen already holds, without a server
	/// call.
	/// </summary>
	bool fightersListLoaded;
	bool FBfightersListLoaded;
	/// <summary>
	/// 0 while the request is pending, 1 on success, -1 on failure; OnLeaderboardPressed branches
	/// on it.
	/// </summary>
	int leaderboardStatus;
	
	void OnApplicationPause(bool pauseStatus) {
		// A false pauseStatus means the app has resumed, so current health and stamina are sent to
		// the server.
		if(!pauseStatus){
			print("OnApplicationResume");
			ServerCallHandler.SyncEnergyHealthStamina(this, 10f,
			                                          HealthManager.HealthValue, StaminaManager.StaminaValue);
		}
	}
	
	
	public override void Start () {
		GPC.reset();
		// Invoke finds the method by its string name, so renaming ShowCharacterScreen stops the
		// call without a compile error.
		Invoke("ShowCharacterScreen", 2f);
		
		// These static hooks let the shared GM_UI code read this game's values; they are assigned
		// before base.Start() runs.
		GM_UITopBarController.getHealthPercentage = () => { return HealthManager.HealthPercentage; };
		GM_UITopBarController.getStaminaPercentage = () => { return StaminaManager.StaminaPercentage; };
		GM_UIConstants.setUserCash = (obj) => { Constants.setPlayerCoins(obj); };
		GM_UIConstants.getUserCash = () => { return Constants.getPlayerCoins(); };
		GM_UIConstants.getUserLevelInfo = () => {
			GM_UIConstants.UserLevelInfo info = new GM_UIConstants.UserLevelInfo();
			// Returns the level and fills the current, max and min XP through the out parameters.
			info.USER_LEVEL = PreferenceManager.getXP_LEVEL(out info.USER_LEVEL_CURRENT_XP, out info.USER_LEVEL_MAX_XP, out info.USER_LEVEL_MIN_XP);
			return info;
		};
		
		base.Start();
		
		LoadLeaderboard();
		Debug.Log("Player Wins : " + Constants.CachedServerData_GangBO.warwons);
		if(Constants.getPlayerXp() > 4){
			PreferenceManager.setIsPromoShown();
		}
		// While the game tutorial is unfinished, a player with no wins gets the online-fight
		// button hidden. A player with at least one win has both tutorials marked done. If the
		// game tutorial is done but the store tutorial is not, the store tutorial opens.
		if(!PreferenceManager.getGameTutorialShowin()){
			if(Constants.CachedServerData_GangBO.warwons < 1){
				fightOnlineButton.SetActive(false);
				GAEventLogger.AppendAndLogEvent(ref GAEventLogger.RegistrationFlow, "Welcome", "SplashScreen");
			}else{
				PreferenceManager.setStoreTutorialShown();
				PreferenceManager.setGameTutorialShown();
			}
			if(Constants.CachedServerData_GangBO.warwons >= 2)
				PreferenceManager.is2ndWin = true;
		}else{
			if(!PreferenceManager.getStoreTutorialShown()){
				tutorialScreen.gameObject.SetActive(true);
				tutorialScreen.Show(this);
				print("Show store tutorial");
			}
		}
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.RegistrationFlow, "MainScreen", "SplashScreen");
        GAEventLogger.AppendEvent(ref GAEventLogger.EquipCharacterFlow, "MainScreen");
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "MainScreen");
	}
	
	public override void OnEnable() {
		// Subscribed here and removed in OnDisable, so the static events never call a disabled
		// instance.
		ServerCallHandler.cashValuesChanged += UpdateCash;
		InAppHandler.CashPurchased += UpdateCashInapp;
		base.OnEnable();
	}
	
	public override void OnDisable() {
		ServerCallHandler.cashValuesChanged -= UpdateCash;
		InAppHandler.CashPurchased -= UpdateCashInapp;
		base.OnDisable();
	}
	
	/// <summary>
	/// Matches the event's signature; the purchased amount is not used.
	/// </summary>
	void UpdateCashInapp(int val){
		UpdateCash();
	}
	
	public void ShowCharacterScreen(){
		if(hasShownCharacterScreen)
			return;
		hasShownCharacterScreen = true;
		characterScreen.gameObject.SetActive(true);
		characterScreen.MoveToPostion(0);
		logo.MoveToPostion(0, true, 0f);
	}
	
	public override void BringScreenInView (GM_UIConstants.UI_Screens screen)
	{
		if(screen == GM_UIConstants.UI_Screens.STORE){
			GangWarSlots_TutorialUI.ActionPerformed();
			// A first-time player, with no wins and the tutorial not done, skips the store and
			// goes straight to a match. Otherwise the store opens only after the character screen
			// has been shown, and until then the press just shows it.
			if(Constants.CachedServerData_GangBO.warwons < 1 && !PreferenceManager.getGameTutorialShowin()){
				//currently tutorial
				GAEventLogger.AppendAndLogEvent(ref GAEventLogger.RegistrationFlow, "PlayButton", "SplashScreen");
				CheckAndLoadGameplay();
			}else{
				if(hasShownCharacterScreen){
					AdManager.ShowPHContent("store_open");
					base.BringScreenInView(screen);
				}else{
					ShowCharacterScreen();
				}
			}
		}else if(screen == GM_UIConstants.UI_Screens.GAMEPLAY){
			GM_UILoadingScreenController.ShowLoadingScreen();
			// The equipped slots must be saved before a match. The error retry re-enters this
			// method, so the save is repeated too.
			ServerCallHandler.UpdateEquippedSlots(this, Constants.CachedServerData_Slots, (code,message)=>{
				switch (code) {
				case ServerConstants.ResponceStatusCodes.Success:
					ServerCallHandler.PrintMessageInLog("Equip Success: " + message);
		            GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "SaveSlotDone");
					CheckAndLoadGameplay();
					break;
				default:
					ServerCallHandler.PrintMessageInLog("Network error: " + message);
			        GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "Fail");
					GM_UILoadingScreenController.HideLoadingScreen();
					GM_UIErrorScreenController.ShowErrorScreen(message, ()=>{
						BringScreenInView(screen);	
					});
					break;
				}
			});
		}else{
			base.BringScreenInView (screen);
		}
	}
	
	void CheckAndLoadGameplay(){
		// Needs at least 10% stamina, so 0.08 shows the refill screen. The server can still answer
		// NotEnoughStamina.
		if(StaminaManager.StaminaPercentage >= 0.1f){
			GameStartServerCall();
		}else{
			ShowEnergyRefillScreen();
			GM_UILoadingScreenController.HideLoadingScreen();
		}
	}
	
	void GameStartServerCall(){
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.RegistrationFlow, "LoadingStart", "SplashScreen");
		// The tutorial analytics steps are logged only when that flow already holds "SelectSlot".
		if(GAEventLogger.EquipWeaponTutorialFlow.Contains("SelectSlot")){
			GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipWeaponTutorialFlow, "SaveSlotDone");
			GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipWeaponTutorialFlow, "Callsent");
		}
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.RegistrationFlow, "CallSent", "SplashScreen");
		GM_UILoadingScreenController.ShowLoadingScreen();
		ServerCallHandler.SyncMissionStart(this, 10f, HealthManager.HealthValue, StaminaManager.StaminaValue, Constants.Opponent_Gang_ID,(code, message, opData)=>{
			GAEventLogger.AppendAndLogEvent(ref GAEventLogger.RegistrationFlow, "CallReceive", "SplashScreen");
			switch (code){
			case ServerConstants.ResponceStatusCodes.Success:
				ServerCallHandler.PrintMessageInLog("Start Success: " + message);
				Constants.Opponent_Data = opData;
				// The blocker stays on while the stamina bar animates. The callback calls
				// base.BringScreenInView directly, because the override would save the slots
				// again.
				invisibleScreenBlocker.SetActive(true);
				topBar.AnimateStamina(()=>{
					GAEventLogger.AppendAndLogEvent(ref GAEventLogger.RegistrationFlow, "LoadingEnd", "SplashScreen");
					base.BringScreenInView(GM_UIConstants.UI_Screens.GAMEPLAY);
				});
		        GAEventLogger.AppendAndLogEvent(ref GAEventLogger.RegistrationFlow, "Success", "SplashScreen");
		        if(GAEventLogger.EquipWeaponTutorialFlow.Contains("Callsent")){
		            GAEventLogger.AppendAndLogEvent(ref GAEventLogger.EquipWeaponTutorialFlow, "CallReceiveSuccess");
				}
				break;
			case ServerConstants.ResponceStatusCodes.NotEnoughStamina:
				ShowEnergyRefillScreen();
				GAEventLogger.AppendAndLogEvent(ref GAEventLogger.RegistrationFlow, "NotEnoughStamina", "SplashScreen");
				break;
			case ServerConstants.ResponceStatusCodes.NotEnoughHealth:
				ShowHealthRefillScreen();
				GAEventLogger.AppendAndLogEvent(ref GAEventLogger.RegistrationFlow, "NotEnoughHealth", "SplashScreen");
				break;
			default:
				ServerCallHandler.PrintMessageInLog("Network error: " + message);
				GM_UIErrorScreenController.ShowErrorScreen(message, ()=>{
					CheckAndLoadGameplay();
				});
				GAEventLogger.AppendAndLogEvent(ref GAEventLogger.RegistrationFlow, "Fail", "SplashScreen");
				break;
			}
			// Runs for every answer, including success, while the stamina animation plays.
			GM_UILoadingScreenController.HideLoadingScreen();
		});
	}
	
	/// <summary>
	/// Stops the current light animation and starts Blink after a 0.2 s pause.
	/// </summary>
	IEnumerator lightsBlink(){
		topBarLights.stopCurrentAnim();
		yield return new WaitForSeconds(0.2f);
		topBarLights.playAnimation(LightAnimScript.AnimationType.Blink, 3);
	}
	
	void missionCompleteTest(){
		// On success it reloads through LoadingScene with MainMenu as the target; on failure its
		// retry calls itself again.
		ServerCallHandler.SyncMissionComplete(this, 10f,
		                                      HealthManager.HealthValue, StaminaManager.StaminaValue, 
		                                      0, 10, 10, 0, Constants.Opponent_Gang_ID, true,
		                                      (code,message)=>{
			switch (code) {
			case ServerConstants.ResponceStatusCodes.Success:
				ServerCallHandler.PrintMessageInLog("MC Success: " + message);
				SwitchScreenScript.Target = "MainMenu";
				Application.LoadLevel("LoadingScene");
				break;
			default:
				ServerCallHandler.PrintMessageInLog("Network error: " + message);
				GM_UIErrorScreenController.ShowErrorScreen(message, ()=>{
					missionCompleteTest();
				});
				break;
			}
		});
	}	
	
	void OnPvpScreenButtonPressed(){
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "FightOnline");
		// The bool overload never reads its argument; retries call it so that "FightOnline" is not
		// logged again.
		OnPvpScreenButtonPressed(true);
	}
	
	void OnPvpScreenButtonPressed(bool noEvent){
		Constants.isPlayedWithFB = false;
		ShowCharacterScreen();
		// When ispvpactive is not 1, the register screen opens instead, and its completion
		// callback re-runs this method.
		if(Constants.CachedServerData_GangBO.ispvpactive == 1){
			IsUsingFightersList = true;
			if(fightersListLoaded){
				pvpScreen.gameObject.SetActive(true);
				GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "FightOnlineScreen");
				pvpScreen.Show();
				GM_UIRootController.PushBackButtonEventForScreen(()=>{
					pvpScreen.Hide();
					IsUsingFightersList = false;
				});
			}else{
				GM_UILoadingScreenController.ShowLoadingScreen();
				ServerCallHandler.GetFightersList(this, (code, message, list, totalUsers)=>{
					switch (code) {
					case ServerConstants.ResponceStatusCodes.Success:
						ServerCallHandler.PrintMessageInLog("Fighters list Success: " + message);
						pvpScreen.gameObject.SetActive(true);
						GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "FightOnlineScreen");
						pvpScreen.Show(list, totalUsers);
						GM_UIRootController.PushBackButtonEventForScreen(()=>{
							pvpScreen.Hide();
							IsUsingFightersList = false;
						});
						fightersListLoaded = true;
						// The PvP list is now cached, and the Facebook fighters flag is cleared.
						FBfightersListLoaded = false;
						break;
					default:
						ServerCallHandler.PrintMessageInLog("Network error: " + message);
						GM_UIErrorScreenController.ShowErrorScreen(message, ()=>{
							OnPvpScreenButtonPressed(true);
						});
						break;
					}
					GM_UILoadingScreenController.HideLoadingScreen();
				});
			}
		}else{
			registerScreen.Show(()=>{
				OnPvpScreenButtonPressed(true);
			});
			GM_UIRootController.PushBackButtonEventForScreen(()=>{
				registerScreen.Hide();
			});
		}
	}
	
	void LoadLeaderboard(){
		// Reset to pending before the request, so a press during the wait shows a loading screen.
		leaderboardStatus = 0;
		ServerCallHandler.LoadLeaderboard(this, 3, (code, message, leaderBoard, news)=>{
			switch (code) {
			case ServerConstants.ResponceStatusCodes.Success:
				ServerCallHandler.PrintMessageInLog("Leaderboard Success: " + message);
				leaderboardStatus = 1;
				LoadValuesFromLeaderboard(leaderBoard, news);
				break;
			default:
				ServerCallHandler.PrintMessageInLog("Network error: " + message);
				leaderboardStatus = -1;
				break;
			}
			// If the user opened the leaderboard before the answer arrived, the loading screen
			// shown then is hidden here, whatever the answer.
			if(isShowingConnectingForLeaderboard){
				isShowingConnectingForLeaderboard = false;
				GM_UILoadingScreenController.HideLoadingScreen();
			}
		});
		// Runs as soon as the request is sent, not when it answers. After a match, a player who
		// came from the fighters list gets the leaderboard reopened.
		if(Constants.isComingFromGameplay && PreferenceManager.getStoreTutorialShown()){
			if(IsUsingFightersList){
				OnLeaderboardPressed();
			}
			AdManager.ShowAdmonInterstitial();
		}
	}
	
	public void LoadValuesFromLeaderboard(LeaderBoard board, List<LeaderBoardNewsBo> news){
		leaderboard.SetupLeaderboard(board, board.MonthlyRemainingSeconds, board.MonthlyRewardLeaderBoard, 
			3, news);
	}
	
	bool isShowingConnectingForLeaderboard;
	private void OnLeaderboardPressed(){
		leaderboard.OnMonthlyPressed();
		leaderboard.Show();
		// Read before isComingFromGameplay is cleared. The back action then returns the player to
		// the PvP list they came from.
		bool shouldOpenPVP = Constants.isComingFromGameplay && IsUsingFightersList;
		Constants.isComingFromGameplay = false;
		GM_UIRootController.PushBackButtonEventForScreen(()=>{
			leaderboard.Hide();
			if(shouldOpenPVP){
				OnPvpScreenButtonPressed();
			}
		});
		// Pending: the loading screen stays until the LoadLeaderboard callback hides it. Failed:
		// OnMonthlyPressed is called a second time.
		if(leaderboardStatus == 0){
			GM_UILoadingScreenController.ShowLoadingScreen("Loading");
			isShowingConnectingForLeaderboard = true;
		}else if(leaderboardStatus < 0){
			leaderboard.OnMonthlyPressed();
		}
		AdManager.ShowPHContent("gangwars_leaderboard_promo");
	}
	
	bool isNewsLoaded;
	public void OnNewsPressed(){
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "News");
		// After the first successful load the cached news screen is reused.
		if(isNewsLoaded){
			newsScreen.Show();
			GM_UIRootController.PushBackButtonEventForScreen(()=>{
				newsScreen.Hide();
			});
		}else{
			GM_UILoadingScreenController.ShowLoadingScreen();
			ServerCallHandler.GetNewsList(this, 0, (code, message, list)=>{
				switch (code) {
				case ServerConstants.ResponceStatusCodes.Success:
					ServerCallHandler.PrintMessageInLog("News list Success: " + message);
					LoadAndShowNewsList(list);
					break;
				default:
					ServerCallHandler.PrintMessageInLog("Network error: " + message);
					GM_UIErrorScreenController.ShowErrorScreen(message, ()=>{
						OnNewsPressed();
					});
					break;
				}
				GM_UILoadingScreenController.HideLoadingScreen();
			});
		}
	}
	private void LoadAndShowNewsList(List<NewsBO> list){
		// Becomes the highest NewsId from the server. Each server item's EventDate is now minus
		// EventBeforeMinutes, so 90 gives 1.5 hours ago.
		int lastNewsId = -1;

		if(list.Count > 0){
			lastNewsId = list[0].NewsId;
			for(int i = 0; i < list.Count; i ++){
				if(list[i].NewsId > lastNewsId){
					lastNewsId = list[i].NewsId;
				}
				TimeSpan age = TimeSpan.FromMinutes(list[i].EventBeforeMinutes);
				list[i].EventDate = DateTime.Now.Subtract(age);
			}
		}
		
		List<NewsBO> existingList = ServerConstants.GetValueFromJSON<List<NewsBO>>(PreferenceManager.GetNewsJSON());
		// Stored items missing from the new list get an age label from their saved EventDate and
		// are appended after the server items. The labels read: 1 day 3 hours as "1D 3h ago", 2
		// hours 0 minutes as "2h", 45 minutes as "45m ago", under a minute as "just now".
		if(existingList.Count > 0){
			for(int x = 0; x < existingList.Count; x ++){
				bool isRepeat = false;
				for(int y = 0; y < list.Count; y ++){
					if(list[y].NewsId == existingList[x].NewsId){
						isRepeat = true;
						break;
					}
				}
				if(!isRepeat){
					TimeSpan age = DateTime.Now - existingList[x].EventDate;
					if(age.Days > 0){
						existingList[x].EventBefore = age.Days + "D";
						if(age.Hours > 0)
							existingList[x].EventBefore += " " + age.Hours + "h ago";
					}else if(age.Hours > 0){
						existingList[x].EventBefore = age.Hours + "h";
						if(age.Minutes > 0)
							existingList[x].EventBefore += " " + age.Minutes + "m ago";
					}else if(age.Minutes > 0){
						existingList[x].EventBefore = age.Minutes + "m ago";
					}else{
						existingList[x].EventBefore = "just now";
					}
					list.Add(existingList[x]);
				}
			}
		}
		// Trims from the end, which drops stored items first: 48 new plus 10 stored makes 58, and
		// 8 stored items are removed.
		while(list.Count > 50){
			list.RemoveAt(list.Count - 1);
		}
		// The saved list becomes the stored list on the next load.
		PreferenceManager.SetNewsJSON(ServerConstants.GetJSONFromObjectNoEncryption(list));	
		isNewsLoaded = true;
		newsScreen.Show(list);
		GM_UIRootController.PushBackButtonEventForScreen(()=>{
			newsScreen.Hide();
		});
		// Skipped when the response was empty, because lastNewsId stays -1.
		if(lastNewsId > 0)
		    ServerCallHandler.DeleteNews(this, lastNewsId);
	}
	
}
