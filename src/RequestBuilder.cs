/*
 * Builds the parameter sets for the client's server calls. Each Get...RequestObject method creates
 * a new request and fills its call_params with a fixed build type and app type, a page name that
 * picks the server endpoint, and the IMEI value from ServerConstants. It then adds that call's own
 * fields under keys taken from RequestParamKeys. Every builder except login and registration also
 * reads the gang id cached in Constants.CachedServerData_GangBO at the moment it is called, so
 * those requests carry whichever gang is cached then. Nothing is sent here; callers receive the
 * filled request and pass it on.
 */
using UnityEngine;

/// <summary>
/// The class is static and holds no fields; each call constructs a new request object, so builders
/// keep no state between calls.
/// </summary>
public static class RequestBuilder
{
    /// <summary>
    /// String keys under which values are stored in call_params. Changing a value here renames that
    /// parameter in every builder that uses it.
    /// </summary>
    public static class RequestParamKeys
    {
		public const string IMEI_Alias = "imeiNumber";
		public const string FbID_Alias = "fbid";
		
		public const string BuildTypeAlias = "buildType";
        public const string AppTypeAlias = "appType";

        public const string PageNameAlias = "PageName";
        public const string EmailAlias = "eid";
		public const string GangNameAlias = "name";
		public const string GangIDAlias = "gangId";

        public const string AllgangsAlias = "Allgangs";
		public const string ItemIDAlias = "ItemId";
        public const string IsDiscountedAlias = "IsDiscounted";

        /// <summary>
        /// RefillTpyeAlias maps to the plain key "Id" and is used only by
        /// GetRefillPurchaseRequestObject.
        /// </summary>
        public const string RefillTpyeAlias = "Id";

		public const string SyncEnergyAlias = "CurrentEnergy";
		public const string SyncHealthAlias = "CurrentHealth";
		public const string SyncStaminaAlias = "CurrentStamina";
		
		/// <summary>
		/// The sync, mission start and mission complete builders share missionStart and set it to
		/// 0, 1 and 1 respectively.
		/// </summary>
		public const string SyncMissionStartStatusAlias = "missionStart";
		public const string SyncMissionTypeAlias = "missionType";
		public const string SyncMissionIDAlias = "missionID";
		
		public const string MissionCompleteKillPointsAlias = "KillPointsGained";
		public const string MissionCompleteXPPointsAlias = "ExperiencePointsGained";
		public const string MissionCompleteCashAlias = "CashGained";
		public const string MissionCompleteGoldAlias = "GoldGained";
        /// <summary>
        /// gangfightResult carries the won flag of GetMissionCompleteRequestObject as 1 or 0.
        /// </summary>
        public const string MissionCompleteResultsAlias = "gangfightResult";
		
		public const string LeaderboardTypeAlias = "leaderBoardCategory";

        public const string InAppSignatureAlias = "signature";
        public const string InAppJSONDataAlias = "jsonData";
        public const string InAppActionTypeAlias = "actionType";
        public const string InAppOrderIDAlias = "orderId";
        public const string InAppMarketAlias = "market";

        public const string EquipCallTypeAlias = "calltype";
        public const string EquipCallSlotsAlias = "AllSlots";

        /// <summary>
        /// Used by both the mission start and the mission complete builders.
        /// </summary>
        public const string OpponentGangIDAlias = "opponentGangid";

		public const string GCMRegisterationIDAlias = "registrationid";

        /// <summary>
        /// Shared by the fetch news and delete news builders, which differ only in page name.
        /// </summary>
        public const string NewsIDAlias = "newsId";
    }
    
    
    /***************************************************************************************************************************
	                                   REQUEST FUNCTIONS
	****************************************************************************************************************************/
    
    public static request GetLoginRequestObject ()
	{
		// Login sends only the common fields and no gang id, so it does not depend on any cached
		// gang data.
		request requestObj = new request();
		// The build type 2 and app type 2600 literals are repeated in every builder, so a change
		// to either must be made in each method.
		requestObj.call_params.Add (RequestParamKeys.BuildTypeAlias, 		2);
		requestObj.call_params.Add (RequestParamKeys.AppTypeAlias,  		2600);
		requestObj.call_params.Add (RequestParamKeys.PageNameAlias, 		   "gwslot_login.aspx");
		requestObj.call_params.Add (RequestParamKeys.IMEI_Alias, 			   ServerConstants.IMEI_VALUE);

		return requestObj;
	}

    
    
    /// <summary>
    /// Registration sends the email under eid and the chosen gang name under name. Like login, it
    /// does not read the cached gang id.
    /// </summary>
    public static request GetRegistrationRequestObject (string email, string gangName)
	{
		var requestObj = new request();
        requestObj.call_params.Add (RequestParamKeys.BuildTypeAlias, 		2);
        requestObj.call_params.Add (RequestParamKeys.AppTypeAlias, 			2600);
        requestObj.call_params.Add (RequestParamKeys.IMEI_Alias, 			   ServerConstants.IMEI_VALUE);
        requestObj.call_params.Add (RequestParamKeys.PageNameAlias, 		   "gwslot_register.aspx");
		requestObj.call_params.Add (RequestParamKeys.EmailAlias, 			email);
        requestObj.call_params.Add (RequestParamKeys.GangNameAlias, 		gangName);

        return requestObj;

	}
    
    /// <summary>
    /// Sends fbid together with the cached gang id to the update page.
    /// </summary>
    public static request GetUpdateFBwithIMEIRequestObject (string IMEI, string fbid)
	{
		var requestObj = new request();
		requestObj.call_params.Add (RequestParamKeys.BuildTypeAlias, 		2);
		requestObj.call_params.Add (RequestParamKeys.AppTypeAlias, 			2600);
        requestObj.call_params.Add (RequestParamKeys.IMEI_Alias, 			   ServerConstants.IMEI_VALUE);
		requestObj.call_params.Add (RequestParamKeys.PageNameAlias, 		   "gwslot_updatefbId.aspx");
        requestObj.call_params.Add (RequestParamKeys.GangIDAlias, 			   Constants.CachedServerData_GangBO.GangId);
        requestObj.call_params.Add (RequestParamKeys.FbID_Alias, 			fbid);
		return requestObj;
	}
	
	/// <summary>
	/// Reuses the name key from registration, here paired with the cached gang id.
	/// </summary>
	public static request GetChangeNameRequestObject (string gangName)
	{
		var requestObj = new request();
		requestObj.call_params.Add (RequestParamKeys.BuildTypeAlias, 		2);
		requestObj.call_params.Add (RequestParamKeys.AppTypeAlias, 			2600);
		requestObj.call_params.Add (RequestParamKeys.IMEI_Alias, 			   ServerConstants.IMEI_VALUE);
		requestObj.call_params.Add (RequestParamKeys.PageNameAlias, 		   "gwslot_changeName.aspx");
		requestObj.call_params.Add (RequestParamKeys.GangNameAlias, 		   gangName);
		requestObj.call_params.Add (RequestParamKeys.GangIDAlias, 			   Constants.CachedServerData_GangBO.GangId);
		return requestObj;
	}
	
	/// <summary>
	/// The weapons list and fighters list builders carry only the common fields and the cached gang
	/// id; the page name alone selects which list is asked for.
	/// </summary>
	public static request GetWeaponsRequestObject ()
	{
		var requestObj = new request();
        requestObj.call_params.Add (RequestParamKeys.BuildTypeAlias, 		2);
        requestObj.call_params.Add (RequestParamKeys.AppTypeAlias, 			2600);
        requestObj.call_params.Add (RequestParamKeys.PageNameAlias,			   "gwslot_getweaponsList.aspx");
        requestObj.call_params.Add (RequestParamKeys.IMEI_Alias, 			   ServerConstants.IMEI_VALUE);
        requestObj.call_params.Add (RequestParamKeys.GangIDAlias, 			   Constants.CachedServerData_GangBO.GangId);
		return requestObj;
	}
	
	public static request GetFightersRequestObject ()
	{
		var requestObj = new request();
		requestObj.call_params.Add (RequestParamKeys.BuildTypeAlias, 		2);
        requestObj.call_params.Add (RequestParamKeys.AppTypeAlias, 			2600);
        requestObj.call_params.Add (RequestParamKeys.PageNameAlias, 		   "gwslot_getFighterlist.aspx");
        requestObj.call_params.Add (RequestParamKeys.IMEI_Alias, 			   ServerConstants.IMEI_VALUE);
        requestObj.call_params.Add (RequestParamKeys.GangIDAlias, 			   Constants.CachedServerData_GangBO.GangId);
		return requestObj;
	}

	/// <summary>
	/// AllGangs goes out as a single string under Allgangs, so any joining of several values has to
	/// be done by the caller.
	/// </summary>
	public static request GetFBFightersRequestObject (string AllGangs)
	{
		var requestObj = new request();
		requestObj.call_params.Add (RequestParamKeys.BuildTypeAlias, 		2);
        requestObj.call_params.Add (RequestParamKeys.AppTypeAlias, 			2600);
        requestObj.call_params.Add (RequestParamKeys.AllgangsAlias, 			AllGangs);
        requestObj.call_params.Add (RequestParamKeys.PageNameAlias,			   "gwslot_getUsersfbids.aspx");
        requestObj.call_params.Add (RequestParamKeys.IMEI_Alias, 			   ServerConstants.IMEI_VALUE);
        requestObj.call_params.Add (RequestParamKeys.GangIDAlias, 			   Constants.CachedServerData_GangBO.GangId);
		return requestObj;
	}	
	
	/// <summary>
	/// discounted is an int rather than a bool, so the caller supplies the exact value sent under
	/// IsDiscounted.
	/// </summary>
	public static request GetWeaponsPurchaseRequestObject (int itemID, int discounted)
	{
		var requestObj = new request();
		requestObj.call_params.Add (RequestParamKeys.BuildTypeAlias, 		2);
        requestObj.call_params.Add (RequestParamKeys.AppTypeAlias, 			2600);
        requestObj.call_params.Add (RequestParamKeys.PageNameAlias, 		   "gwslot_store.aspx");
        requestObj.call_params.Add (RequestParamKeys.IMEI_Alias, 			   ServerConstants.IMEI_VALUE);
        requestObj.call_params.Add (RequestParamKeys.GangIDAlias, 			   Constants.CachedServerData_GangBO.GangId);
        requestObj.call_params.Add (RequestParamKeys.ItemIDAlias, 			   itemID);
        requestObj.call_params.Add (RequestParamKeys.IsDiscountedAlias,		   discounted);		
		return requestObj;
	}
	
	/// <summary>
	/// The refill type is sent under the generic key Id.
	/// </summary>
	public static request GetRefillPurchaseRequestObject (int refillTpye)
	{
		var requestObj = new request();
		requestObj.call_params.Add (RequestParamKeys.BuildTypeAlias, 		2);
        requestObj.call_params.Add (RequestParamKeys.AppTypeAlias, 			2600);
        requestObj.call_params.Add (RequestParamKeys.PageNameAlias, 		   "gwslot_AvailstatsRefill.aspx");
        requestObj.call_params.Add (RequestParamKeys.IMEI_Alias, 			   ServerConstants.IMEI_VALUE);
		requestObj.call_params.Add (RequestParamKeys.GangIDAlias, 			   Constants.CachedServerData_GangBO.GangId);
        requestObj.call_params.Add (RequestParamKeys.RefillTpyeAlias, 		   refillTpye);
		return requestObj;
	}

	/// <summary>
	/// A plain sync sets missionStart to 0 and sends the current energy, health and stamina as
	/// given. It posts to the same page as GetMissionStartRequestObject.
	/// </summary>
	public static request GetSyncRequestObject (int energy, int health, int stamina)
	{
		var requestObj = new request();
        requestObj.call_params.Add (RequestParamKeys.BuildTypeAlias, 		2);
        requestObj.call_params.Add (RequestParamKeys.AppTypeAlias, 			2600);
        requestObj.call_params.Add (RequestParamKeys.PageNameAlias, 		   "gwslot_sync.aspx");
		requestObj.call_params.Add (RequestParamKeys.IMEI_Alias, 			   ServerConstants.IMEI_VALUE);
        requestObj.call_params.Add (RequestParamKeys.GangIDAlias, 			   Constants.CachedServerData_GangBO.GangId);
		requestObj.call_params.Add (RequestParamKeys.SyncMissionStartStatusAlias,	0);
		requestObj.call_params.Add (RequestParamKeys.SyncEnergyAlias,		   energy);
		requestObj.call_params.Add (RequestParamKeys.SyncHealthAlias,		   health);
        requestObj.call_params.Add (RequestParamKeys.SyncStaminaAlias,		   stamina);
		return requestObj;
	}

	/// <summary>
	/// Uses the same page and fields as GetSyncRequestObject, except that missionStart is 1 and the
	/// opponent gang id is added. These two fields are the only difference between the builders.
	/// </summary>
	public static request GetMissionStartRequestObject (int energy, int health, int stamina, int opponentGangID)
	{
		var requestObj = new request();
		requestObj.call_params.Add (RequestParamKeys.BuildTypeAlias, 		2);
        requestObj.call_params.Add (RequestParamKeys.AppTypeAlias, 			2600);
        requestObj.call_params.Add (RequestParamKeys.PageNameAlias, 		   "gwslot_sync.aspx");
		requestObj.call_params.Add (RequestParamKeys.IMEI_Alias, 			   ServerConstants.IMEI_VALUE);
        requestObj.call_params.Add (RequestParamKeys.GangIDAlias, 			   Constants.CachedServerData_GangBO.GangId);
		requestObj.call_params.Add (RequestParamKeys.SyncMissionStartStatusAlias,		1);
		requestObj.call_params.Add (RequestParamKeys.SyncEnergyAlias,		   energy);
		requestObj.call_params.Add (RequestParamKeys.SyncHealthAlias,		   health);
		requestObj.call_params.Add (RequestParamKeys.SyncStaminaAlias,		   stamina);
		requestObj.call_params.Add (RequestParamKeys.OpponentGangIDAlias,		   opponentGangID);
		return requestObj;
	}

    /// <summary>
    /// Reports a finished fight to its own page, still with missionStart 1, the current stats, the
    /// gains and the opponent gang id. Cash is the only double parameter; every other gain is an
    /// int.
    /// </summary>
    public static request GetMissionCompleteRequestObject (int energy, int health, int stamina, 
                                                            int killPoints, int xp, int gold, double cash, int opGangID, bool won)
    {
        var requestObj = new request();
		requestObj.call_params.Add (RequestParamKeys.BuildTypeAlias, 		2);
		requestObj.call_params.Add (RequestParamKeys.AppTypeAlias, 			2600);
		requestObj.call_params.Add (RequestParamKeys.PageNameAlias,				"gwslot_MissionCompleted.aspx");
		requestObj.call_params.Add (RequestParamKeys.IMEI_Alias, 			   ServerConstants.IMEI_VALUE);
		requestObj.call_params.Add (RequestParamKeys.GangIDAlias, 			   Constants.CachedServerData_GangBO.GangId);
		requestObj.call_params.Add (RequestParamKeys.SyncMissionStartStatusAlias,	1);
		requestObj.call_params.Add (RequestParamKeys.SyncEnergyAlias,			energy);
		requestObj.call_params.Add (RequestParamKeys.SyncHealthAlias,			health);
		requestObj.call_params.Add (RequestParamKeys.SyncStaminaAlias,		 stamina);
		requestObj.call_params.Add (RequestParamKeys.MissionCompleteKillPointsAlias, killPoints);
		requestObj.call_params.Add (RequestParamKeys.MissionCompleteXPPointsAlias,	   xp);
		requestObj.call_params.Add (RequestParamKeys.MissionCompleteGoldAlias,		gold);
		requestObj.call_params.Add (RequestParamKeys.MissionCompleteCashAlias,		cash);
		requestObj.call_params.Add (RequestParamKeys.OpponentGangIDAlias,				opGangID);
		
		// The won flag is sent as an int: true adds gangfightResult = 1 and false adds
		// gangfightResult = 0.
		if (won)
		{
			requestObj.call_params.Add(RequestParamKeys.MissionCompleteResultsAlias, 1);
		}
		else
		{
			requestObj.call_params.Add (RequestParamKeys.MissionCompleteResultsAlias, 0);
		}

		return requestObj;
	}
	
	/// <summary>
	/// leaderboardType is sent unchanged under leaderBoardCategory; this builder does not check its
	/// range.
	/// </summary>
	public static request GetLoadLeaderboardRequestObject (int leaderboardType)
	{
		var requestObj = new request();
		requestObj.call_params.Add (RequestParamKeys.BuildTypeAlias, 		2);
        requestObj.call_params.Add (RequestParamKeys.AppTypeAlias, 			2600);
        requestObj.call_params.Add (RequestParamKeys.PageNameAlias, 		   "gwslot_LeadersBoard.aspx");
		requestObj.call_params.Add (RequestParamKeys.IMEI_Alias, 			   ServerConstants.IMEI_VALUE);
        requestObj.call_params.Add (RequestParamKeys.GangIDAlias, 			   Constants.CachedServerData_GangBO.GangId);
		requestObj.call_params.Add (RequestParamKeys.LeaderboardTypeAlias,		   leaderboardType);
		return requestObj;

	}

    /// <summary>
    /// Every verify request is tagged with the market "google". jsonData, signature and orderID are
    /// passed through from the caller without change.
    /// </summary>
    public static request GetInAppVerifyRequestObject (int actionType, string jsonData, string signature, string orderID)
    {
        var requestObj = new request();
        requestObj.call_params.Add (RequestParamKeys.BuildTypeAlias,        2);
        requestObj.call_params.Add (RequestParamKeys.AppTypeAlias,          2600);
        requestObj.call_params.Add (RequestParamKeys.PageNameAlias,             "gwslot_InappGoldPurchase.aspx");
        requestObj.call_params.Add (RequestParamKeys.IMEI_Alias,                ServerConstants.IMEI_VALUE);
        requestObj.call_params.Add (RequestParamKeys.GangIDAlias,               Constants.CachedServerData_GangBO.GangId);
        requestObj.call_params.Add (RequestParamKeys.InAppMarketAlias,          "google");
        requestObj.call_params.Add (RequestParamKeys.InAppActionTypeAlias,      actionType);
        requestObj.call_params.Add (RequestParamKeys.InAppJSONDataAlias,        jsonData); 
        requestObj.call_params.Add (RequestParamKeys.InAppSignatureAlias,       signature);
        requestObj.call_params.Add (RequestParamKeys.InAppOrderIDAlias,         orderID);

        return requestObj;
    }

    /// <summary>
    /// slots goes out as one string under AllSlots and calltype as an int under calltype, both
    /// unchanged.
    /// </summary>
    public static request GetUpdateEquippedSlotsRequestObject (int calltype, string slots)
    {
        var requestObj = new request();
        requestObj.call_params.Add (RequestParamKeys.BuildTypeAlias,        2);
        requestObj.call_params.Add (RequestParamKeys.AppTypeAlias,          2600);
        requestObj.call_params.Add (RequestParamKeys.PageNameAlias,             "gwslot_equipedSlots.aspx");
        requestObj.call_params.Add (RequestParamKeys.IMEI_Alias,                ServerConstants.IMEI_VALUE);
        requestObj.call_params.Add (RequestParamKeys.GangIDAlias,               Constants.CachedServerData_GangBO.GangId);
        requestObj.call_params.Add (RequestParamKeys.EquipCallTypeAlias,      calltype);
        requestObj.call_params.Add (RequestParamKeys.EquipCallSlotsAlias,        slots); 

        return requestObj;
    }

	/// <summary>
	/// Sends the registration id under registrationid together with the cached gang id.
	/// </summary>
	public static request GetRegisterGCMRequestObject (string regID)
	{
		var requestObj = new request();
        requestObj.call_params.Add (RequestParamKeys.BuildTypeAlias,        2);
        requestObj.call_params.Add (RequestParamKeys.AppTypeAlias,          2600);
        requestObj.call_params.Add (RequestParamKeys.PageNameAlias,             "gwslot_updateRegistrationId.aspx");
        requestObj.call_params.Add (RequestParamKeys.IMEI_Alias,                ServerConstants.IMEI_VALUE);
        requestObj.call_params.Add (RequestParamKeys.GangIDAlias,               Constants.CachedServerData_GangBO.GangId);
        requestObj.call_params.Add (RequestParamKeys.GCMRegisterationIDAlias,    regID);
       
		return requestObj;	
	}
    
    /// <summary>
    /// The fetch and delete news builders send identical fields apart from the page name, so the
    /// same newsID value reaches both pages.
    /// </summary>
    public static request GetNewsRequestObject (int newsID)
    {
        var requestObj = new request();
        requestObj.call_params.Add (RequestParamKeys.BuildTypeAlias,        2);
        requestObj.call_params.Add (RequestParamKeys.AppTypeAlias,          2600);
        requestObj.call_params.Add (RequestParamKeys.PageNameAlias,             "gwslot_getNewsUpdates.aspx");
        requestObj.call_params.Add (RequestParamKeys.IMEI_Alias,                ServerConstants.IMEI_VALUE);
        requestObj.call_params.Add (RequestParamKeys.GangIDAlias,               Constants.CachedServerData_GangBO.GangId);
        requestObj.call_params.Add (RequestParamKeys.NewsIDAlias, newsID);
        
        return requestObj;   
    }
    
    public static request GetDeleteNewsRequestObject (int newsID)
    {
        var requestObj = new request();
        requestObj.call_params.Add (RequestParamKeys.BuildTypeAlias,        2);
        requestObj.call_params.Add (RequestParamKeys.AppTypeAlias,          2600);
        requestObj.call_params.Add (RequestParamKeys.PageNameAlias,             "gwslot_deleteNewsUpdates.aspx");
        requestObj.call_params.Add (RequestParamKeys.IMEI_Alias,                ServerConstants.IMEI_VALUE);
        requestObj.call_params.Add (RequestParamKeys.GangIDAlias,               Constants.CachedServerData_GangBO.GangId);
        requestObj.call_params.Add (RequestParamKeys.NewsIDAlias, newsID);
        
        return requestObj;
    }

}
