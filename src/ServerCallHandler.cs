using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Code = ServerConstants.ResponceStatusCodes;

/// <summary>
/// The game's calls to its server. Each runs as a coroutine on the MonoBehaviour passed first: it
/// posts a RequestBuilder request's call_params as a form to SERVER_URL plus the request's page and
/// reads the answer, a FinalServerResponse whose Response holds JSON under each key ("status" is a
/// ResponseStatus). On success it updates the cached data, then calls back with the status code and
/// message. A call that gets no readable answer calls back with NetworkError.
/// </summary>
public static class ServerCallHandler
{
	/// <summary>
	/// calltype of the equipped-slots page: the slots, or the selected fighter.
	/// </summary>
	private const int EQUIP_SLOTS = 1;
	private const int EQUIP_CHARACTER = 2;
	private const int IN_APP_ACTION_GOLD = 1;

	/// <summary>
	/// Raised when an answer changes the player's coins.
	/// </summary>
	public static event Action cashValuesChanged;

	private class Stats
	{
		public float health, stamina, maxHealth, maxStamina, healthSecondsPerPoint, staminaSecondsPerPoint;
	}

	public static void PrintMessageInLog(string message)
	{
		Debug.Log(message);
	}

	public static void Login(MonoBehaviour caller, Action<Code, string> callback)
	{
		Call(caller, RequestBuilder.GetLoginRequestObject(), (code, message, r) => {
			if (code == Code.Success)
			{
				Constants.CachedServerData_GangBO = Get<gangBO>(r, "gang");
				Constants.CachedServerData_Slots = Get<List<slotsBo>>(r, "slots");
				SetStats(r);
				AppInfo app = Get<AppInfo>(r, "appInfo");
				if (app.isUpdateAvailable == "true")
					PrintMessageInLog("Update available: " + app.message);
				RaiseCashChanged();
			}
			callback(code, message);
		});
	}

	/// <summary>
	/// The items and fighters with their prices and owned counts; the discounted one is the one-time offer.
	/// </summary>
	public static void GetWeaponsList(MonoBehaviour caller, Action<Code, string> callback)
	{
		Call(caller, RequestBuilder.GetWeaponsRequestObject(), (code, message, r) => {
			if (code == Code.Success)
			{
				Constants.CachedServerData_Weapons = Get<List<WeaponInfo>>(r, "weapons");
				Constants.discountedWeaponInfo = Constants.CachedServerData_Weapons.Find(w => w.discount > 0);
				Constants.shouldShowPromoWeapon = Constants.discountedWeaponInfo != null;
			}
			callback(code, message);
		});
	}

	public static void SyncEnergyHealthStamina(MonoBehaviour caller, float energy, float health, float stamina)
	{
		Call(caller, RequestBuilder.GetSyncRequestObject((int)energy, (int)health, (int)stamina), (code, message, r) => {
			PrintMessageInLog("Sync: " + code + " " + message);
		});
	}

	/// <summary>
	/// The server checks and spends stamina and health and hands back the opponent.
	/// </summary>
	public static void SyncMissionStart(MonoBehaviour caller, float energy, float health, float stamina, int opponentGangId, Action<Code, string, OpponentData> callback)
	{
		Call(caller, RequestBuilder.GetMissionStartRequestObject((int)energy, (int)health, (int)stamina, opponentGangId), (code, message, r) => {
			OpponentData opponent = null;
			if (code == Code.Success)
			{
				SetStats(r);
				opponent = Get<OpponentData>(r, "opponent");
			}
			callback(code, message, opponent);
		});
	}

	public static void SyncMissionComplete(MonoBehaviour caller, float energy, float health, float stamina, int killPoints, int xp, int gold, double cash, int opGangID, bool won, Action<Code, string> callback)
	{
		Call(caller, RequestBuilder.GetMissionCompleteRequestObject((int)energy, (int)health, (int)stamina, killPoints, xp, gold, cash, opGangID, won), (code, message, r) => {
			if (code == Code.Success)
				UpdateGang(r);
			callback(code, message);
		});
	}

	public static void BuyWeapon(MonoBehaviour caller, int itemId, Action<Code, string, int> callback)
	{
		BuyWeapon(caller, itemId, 0, callback);
	}

	/// <summary>
	/// discounted 1 buys at the one-time offer's price.
	/// </summary>
	public static void BuyWeapon(MonoBehaviour caller, int itemId, int discounted, Action<Code, string, int> callback)
	{
		Call(caller, RequestBuilder.GetWeaponsPurchaseRequestObject(itemId, discounted), (code, message, r) => {
			if (code == Code.Success)
				UpdateGang(r);
			callback(code, message, itemId);
		});
	}

	/// <summary>
	/// Sends every slot as "slot:itemId", comma separated.
	/// </summary>
	public static void UpdateEquippedSlots(MonoBehaviour caller, List<slotsBo> slots, Action<Code, string> callback)
	{
		string all = string.Join(",", slots.ConvertAll(s => s.slot + ":" + s.itemId).ToArray());
		Call(caller, RequestBuilder.GetUpdateEquippedSlotsRequestObject(EQUIP_SLOTS, all), (code, message, r) => callback(code, message));
	}

	public static void UpdateEquippedCharacter(MonoBehaviour caller, int characterItemId, Action<Code, string> callback)
	{
		Call(caller, RequestBuilder.GetUpdateEquippedSlotsRequestObject(EQUIP_CHARACTER, characterItemId.ToString()), (code, message, r) => callback(code, message));
	}

	public static void GetFightersList(MonoBehaviour caller, Action<Code, string, List<fightersBo>, int> callback)
	{
		Call(caller, RequestBuilder.GetFightersRequestObject(), (code, message, r) => {
			if (code == Code.Success)
				callback(code, message, Get<List<fightersBo>>(r, "fighters"), Get<int>(r, "totalUsers"));
			else
				callback(code, message, null, 0);
		});
	}

	/// <summary>
	/// The board of leaderboardType and the reward news not shown yet, whose gold the server has added.
	/// </summary>
	public static void LoadLeaderboard(MonoBehaviour caller, int leaderboardType, Action<Code, string, LeaderBoard, List<LeaderBoardNewsBo>> callback)
	{
		Call(caller, RequestBuilder.GetLoadLeaderboardRequestObject(leaderboardType), (code, message, r) => {
			if (code == Code.Success)
			{
				UpdateGang(r);
				callback(code, message, Get<LeaderBoard>(r, "leaderBoard"), Get<List<LeaderBoardNewsBo>>(r, "news"));
			}
			else
				callback(code, message, null, null);
		});
	}

	/// <summary>
	/// The news after newsId.
	/// </summary>
	public static void GetNewsList(MonoBehaviour caller, int newsId, Action<Code, string, List<NewsBO>> callback)
	{
		Call(caller, RequestBuilder.GetNewsRequestObject(newsId), (code, message, r) => {
			callback(code, message, code == Code.Success ? Get<List<NewsBO>>(r, "news") : null);
		});
	}

	/// <summary>
	/// Deletes the news up to newsId.
	/// </summary>
	public static void DeleteNews(MonoBehaviour caller, int newsId)
	{
		Call(caller, RequestBuilder.GetDeleteNewsRequestObject(newsId), (code, message, r) => {
			PrintMessageInLog("Delete news: " + code + " " + message);
		});
	}

	public static void ChangeNameForPVP(MonoBehaviour caller, string gangName, Action<Code, string> callback)
	{
		Call(caller, RequestBuilder.GetChangeNameRequestObject(gangName), (code, message, r) => callback(code, message));
	}

	/// <summary>
	/// purchaseData is the store's purchase record (Purchase); on success the server's coin total is
	/// taken and the callback gets the record's product id.
	/// </summary>
	public static void VerifyInappPurchase(MonoBehaviour caller, string purchaseData, string signature, Action<Code, string, string> callback)
	{
		Purchase purchase = ServerConstants.GetValueFromJSON<Purchase>(purchaseData);
		Call(caller, RequestBuilder.GetInAppVerifyRequestObject(IN_APP_ACTION_GOLD, purchaseData, signature, purchase.orderId), (code, message, r) => {
			if (code == Code.Success)
			{
				Constants.setPlayerCoins(Get<InAppResponseBO>(r, "inApp").gold);
				RaiseCashChanged();
			}
			callback(code, message, purchase.productId);
		});
	}

	private static void Call(MonoBehaviour caller, request req, Action<Code, string, Dictionary<string, string>> done)
	{
		caller.StartCoroutine(Post(req, done));
	}

	private static IEnumerator Post(request req, Action<Code, string, Dictionary<string, string>> done)
	{
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, object> param in req.call_params)
			form.AddField(param.Key, Convert.ToString(param.Value, CultureInfo.InvariantCulture));
		WWW www = new WWW(ServerConstants.SERVER_URL + req.call_params[RequestBuilder.RequestParamKeys.PageNameAlias], form);
		yield return www;

		Dictionary<string, string> response = null;
		ResponseStatus status = null;
		string error = www.error;
		if (string.IsNullOrEmpty(error))
		{
			try
			{
				response = ServerConstants.GetValueFromJSON<FinalServerResponse>(www.text).ServerResponse.Response;
				status = ServerConstants.GetValueFromJSON<ResponseStatus>(response["status"]);
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}
		if (status == null)
		{
			done(Code.NetworkError, "Could not reach the server: " + error, null);
			yield break;
		}
		Code code;
		if (!Enum.TryParse(status.status, out code))
			code = Code.Failure;
		done(code, status.info.Count > 0 ? string.Join(" ", new List<string>(status.info.Values).ToArray()) : status.status, response);
	}

	private static T Get<T>(Dictionary<string, string> response, string key)
	{
		return ServerConstants.GetValueFromJSON<T>(response[key]);
	}

	private static void SetStats(Dictionary<string, string> response)
	{
		Stats stats = Get<Stats>(response, "stats");
		HealthManager.SetHealthValues(stats.health, stats.maxHealth, stats.healthSecondsPerPoint);
		StaminaManager.SetStaminaValues(stats.stamina, stats.maxStamina, stats.staminaSecondsPerPoint);
	}

	/// <summary>
	/// Takes the server's gang record; a higher level sets ShouldShowLevelUp, other coins raise cashValuesChanged.
	/// </summary>
	private static void UpdateGang(Dictionary<string, string> response)
	{
		int level = PreferenceManager.getXP_LEVEL();
		int coins = Constants.getPlayerCoins();
		Constants.CachedServerData_GangBO = Get<gangBO>(response, "gang");
		if (PreferenceManager.getXP_LEVEL() > level)
			Constants.ShouldShowLevelUp = true;
		if (Constants.getPlayerCoins() != coins)
			RaiseCashChanged();
	}

	private static void RaiseCashChanged()
	{
		if (cashValuesChanged != null)
			cashValuesChanged();
	}
}
