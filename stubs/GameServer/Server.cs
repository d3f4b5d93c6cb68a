// Stand-in for the game's HTTP server: one handler per page that RequestBuilder names, state in memory seeded from ServerData.json.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	class Stat { public float max, secondsPerPoint; }
	class Weapon { public int id; public string name; public float buyingAmount; public int discount; public float discountedbuyingAmount; }
	class Slot { public int slot, itemId; public string Itemname; }
	class News { public int NewsId, InitiatorId, initiatorcharacterId; public string Result; public double EventBeforeMinutes; public DateTime Time; }
	class LeaderboardNews { public int id, gangid, sent, gold, itemid; public string news, newsTitle; public DateTime datetime; public double cash, newscategory; }
	class Reward { public int id, leaderboardType, Category, gold, position, itemid; public string discription; public double cash; }

	class Gang
	{
		public int GangId, gold, xp, warwons, ispvpactive, ispvFBactive, selectedchracterId;
		public string imei, name, email, fbid;
		public float energy, health, stamina;
		public DateTime statsTime;
		public List<int> owned = new List<int>();
		public List<Slot> slots = new List<Slot>();
		public List<News> news = new List<News>();
		public List<LeaderboardNews> leaderboardNews = new List<LeaderboardNews>();
	}

	class Data
	{
		public int xpPerLevel, missionStaminaCost, missionHealthCost, refillCost, leaderboardSize;
		public Stat health, stamina, energy;
		public Dictionary<string, int> coinPacks;
		public List<Weapon> weapons;
		public Gang newGang;
		public List<Gang> gangs;
		public List<Reward> rewards;
	}

	public class Server
	{
		const string Success = "Success", Failure = "Failure";

		/// <summary>No payment can be checked here: receipts are refused unless a test sets this.</summary>
		public bool AcceptReceipts;
		public readonly int Port;

		readonly HttpListener listener = new HttpListener();
		readonly Data data;
		readonly Random random = new Random();
		readonly Dictionary<string, Func<Gang, NameValueCollection, Reply>> pages;
		int nextNewsId = 1;

		class Reply { public string status = Success, message; public object data; }

		Server (int port)
		{
			Port = port;
			data = JsonConvert.DeserializeObject<Data>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ServerData.json")));
			foreach (Gang g in data.gangs) Prepare(g);
			pages = new Dictionary<string, Func<Gang, NameValueCollection, Reply>>
			{
				{ "gwslot_login.aspx", Login },
				{ "gwslot_register.aspx", Register },
				{ "gwslot_updatefbId.aspx", (g, f) => { g.fbid = f["fbid"]; return Ok("Facebook id saved"); } },
				{ "gwslot_changeName.aspx", ChangeName },
				{ "gwslot_getweaponsList.aspx", (g, f) => Ok("Weapons list", new { weapons = data.weapons.Select(w => new { w.id, w.name, w.buyingAmount, count = g.owned.Count(o => o == w.id), w.discount, w.discountedbuyingAmount }) }) },
				{ "gwslot_getFighterlist.aspx", (g, f) => Ok("Fighters list", new { fighters = Fighters(data.gangs.Where(o => o != g && o.ispvpactive == 1)), totalUsers = data.gangs.Count }) },
				{ "gwslot_getUsersfbids.aspx", (g, f) => Ok("Facebook fighters", new { fighters = Fighters(data.gangs.Where(o => o != g && o.fbid != null && f["Allgangs"].Split(',').Contains(o.fbid))) }) },
				{ "gwslot_store.aspx", Store },
				{ "gwslot_AvailstatsRefill.aspx", Refill },
				{ "gwslot_sync.aspx", Sync },
				{ "gwslot_MissionCompleted.aspx", MissionCompleted },
				{ "gwslot_LeadersBoard.aspx", Leaderboard },
				{ "gwslot_InappGoldPurchase.aspx", InappGoldPurchase },
				{ "gwslot_equipedSlots.aspx", EquippedSlots },
				{ "gwslot_updateRegistrationId.aspx", (g, f) => Ok("Registration id received") },
				{ "gwslot_getNewsUpdates.aspx", (g, f) => Ok("News list", new { news = g.news.Where(n => n.NewsId > Int(f, "newsId")).Select(n => new { n.NewsId, n.InitiatorId, n.initiatorcharacterId, n.Result, EventBeforeMinutes = (DateTime.UtcNow - n.Time).TotalMinutes, EventBefore = Age(DateTime.UtcNow - n.Time) }) }) },
				{ "gwslot_deleteNewsUpdates.aspx", (g, f) => { g.news.RemoveAll(n => n.NewsId <= Int(f, "newsId")); return Ok("News deleted"); } },
			};
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		/// <summary>Starts a server on 127.0.0.1:port with fresh state; Stop ends it.</summary>
		public static Server Start (int port)
		{
			Server server = new Server(port);
			server.listener.Start();
			new Thread(server.Serve) { IsBackground = true }.Start();
			return server;
		}

		public void Stop () { listener.Close(); }

		void Serve ()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; }
				string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
				byte[] answer = Encoding.UTF8.GetBytes(Handle(context.Request.Url.AbsolutePath, HttpUtility.ParseQueryString(body)));
				context.Response.ContentType = "application/json";
				context.Response.OutputStream.Write(answer, 0, answer.Length);
				context.Response.Close();
			}
		}

		/// <summary>The answer is a FinalServerResponse: each key of its Response holds JSON, "status" a ResponseStatus.</summary>
		string Handle (string path, NameValueCollection form)
		{
			string page = form["PageName"] ?? path.Trim('/');
			Reply reply;
			lock (data)
			{
				Gang gang = data.gangs.Find(g => g.imei != null && g.imei == form["imeiNumber"]);
				if (!pages.ContainsKey(page)) reply = Fail(Failure, "Unknown page " + page);
				else if (gang == null && page != "gwslot_login.aspx") reply = Fail(Failure, "Unknown device");
				else
					try { reply = pages[page](gang, form); }
					catch (Exception e) { reply = Fail(Failure, "Bad request: " + e.Message); }
			}
			Console.WriteLine(page + " " + form["imeiNumber"] + ": " + reply.status + " " + reply.message);
			Dictionary<string, string> response = new Dictionary<string, string>();
			response["status"] = JsonConvert.SerializeObject(new { status = reply.status, info = new Dictionary<int, string> { { 0, reply.message } } });
			if (reply.data != null)
				foreach (JProperty p in JObject.FromObject(reply.data).Properties())
					response[p.Name] = p.Value.ToString(Formatting.None);
			return JsonConvert.SerializeObject(new { ServerResponse = new { Response = response } });
		}

		static Reply Ok (string message, object data = null) { return new Reply { message = message, data = data }; }
		static Reply Fail (string status, string message) { return new Reply { status = status, message = message }; }
		static int Int (NameValueCollection f, string key) { return (int)Num(f, key); }
		static double Num (NameValueCollection f, string key) { return double.Parse(f[key] ?? "0", CultureInfo.InvariantCulture); }

		/// <summary>The age text of a news entry, such as "2h ago".</summary>
		static string Age (TimeSpan t) { return t.TotalDays >= 1 ? (int)t.TotalDays + "D ago" : t.TotalHours >= 1 ? (int)t.TotalHours + "h ago" : t.TotalMinutes >= 1 ? (int)t.TotalMinutes + "m ago" : "just now"; }

		/// <summary>Seeded news get their times from their age, and their ids.</summary>
		void Prepare (Gang g)
		{
			g.statsTime = DateTime.UtcNow;
			foreach (News n in g.news) { n.NewsId = nextNewsId++; n.Time = DateTime.UtcNow.AddMinutes(-n.EventBeforeMinutes); }
			for (int i = 0; i < g.leaderboardNews.Count; i++) { g.leaderboardNews[i].id = i + 1; g.leaderboardNews[i].gangid = g.GangId; g.leaderboardNews[i].datetime = DateTime.UtcNow; }
		}

		int Level (int xp)
		{
			int level = 1;
			while (xp >= data.xpPerLevel * (level + 1) * level / 2) level++;
			return level;
		}

		object GangBO (Gang g) { return new { g.GangId, g.name, g.gold, g.xp, g.warwons, g.ispvpactive, g.ispvFBactive, g.selectedchracterId }; }
		object Stats (Gang g) { return new { g.energy, g.health, g.stamina, maxEnergy = data.energy.max, maxHealth = data.health.max, maxStamina = data.stamina.max, energySecondsPerPoint = data.energy.secondsPerPoint, healthSecondsPerPoint = data.health.secondsPerPoint, staminaSecondsPerPoint = data.stamina.secondsPerPoint }; }
		IEnumerable<object> Fighters (IEnumerable<Gang> gangs) { return gangs.Select(o => new { o.GangId, o.name, Level = Level(o.xp), o.selectedchracterId }).ToList(); }
		bool NameTaken (Gang g, string name) { return data.gangs.Any(o => o != g && string.Equals(o.name, name, StringComparison.OrdinalIgnoreCase)); }

		/// <summary>Energy, health and stamina refill by one point every secondsPerPoint up to their maxima.</summary>
		void RefillOverTime (Gang g, DateTime now)
		{
			float seconds = (float)(now - g.statsTime).TotalSeconds;
			g.energy = Math.Min(data.energy.max, g.energy + seconds / data.energy.secondsPerPoint);
			g.health = Math.Min(data.health.max, g.health + seconds / data.health.secondsPerPoint);
			g.stamina = Math.Min(data.stamina.max, g.stamina + seconds / data.stamina.secondsPerPoint);
			g.statsTime = now;
		}

		/// <summary>The client's current values, as it has refilled and spent them.</summary>
		void SetStats (Gang g, NameValueCollection f)
		{
			g.energy = Math.Min(data.energy.max, (float)Num(f, "CurrentEnergy"));
			g.health = Math.Min(data.health.max, (float)Num(f, "CurrentHealth"));
			g.stamina = Math.Min(data.stamina.max, (float)Num(f, "CurrentStamina"));
			g.statsTime = DateTime.UtcNow;
		}

		/// <summary>A new device gets a gang made from the newGang template.</summary>
		Reply Login (Gang g, NameValueCollection f)
		{
			if (g == null)
			{
				g = JsonConvert.DeserializeObject<Gang>(JsonConvert.SerializeObject(data.newGang));
				g.GangId = data.gangs.Max(o => o.GangId) + 1;
				g.imei = f["imeiNumber"];
				Prepare(g);
				data.gangs.Add(g);
			}
			RefillOverTime(g, DateTime.UtcNow);
			return Ok("Logged in", new { gang = GangBO(g), slots = g.slots, stats = Stats(g), appInfo = new { appId = 1, appType = Int(f, "appType"), latestBuildNumber = Int(f, "buildType"), marketURL = "", isUpdateAvailable = "false", message = "", isResetLocalLists = "false" } });
		}

		Reply Register (Gang g, NameValueCollection f)
		{
			if (NameTaken(g, f["name"]) || data.gangs.Any(o => o != g && o.email != null && o.email == f["eid"]))
				return Fail("DuplicateValues_EMAIL_IMEI_NAME", "Name or email already taken");
			g.name = f["name"];
			g.email = f["eid"];
			return Ok("Registered", new { gang = GangBO(g) });
		}

		Reply ChangeName (Gang g, NameValueCollection f)
		{
			if (NameTaken(g, f["name"]))
				return Fail("DuplicateValues_EMAIL_IMEI_NAME", "Name already taken");
			g.name = f["name"];
			g.ispvpactive = g.ispvFBactive = 1;
			return Ok("Name saved", new { gang = GangBO(g) });
		}

		/// <summary>IsDiscounted 1 buys at the weapon's discounted price, when it has one.</summary>
		Reply Store (Gang g, NameValueCollection f)
		{
			Weapon w = data.weapons.Find(o => o.id == Int(f, "ItemId"));
			if (w == null)
				return Fail(Failure, "Unknown item");
			int price = (int)(Int(f, "IsDiscounted") == 1 && w.discount > 0 ? w.discountedbuyingAmount : w.buyingAmount);
			if (g.gold < price)
				return Fail("StoreNotEnoughGold", "Not enough gold for " + w.name);
			g.gold -= price;
			g.owned.Add(w.id);
			return Ok("Bought " + w.name + " for " + price, new { gang = GangBO(g), ItemId = w.id });
		}

		/// <summary>Id 1 fills energy, 2 health, 3 stamina, for refillCost gold.</summary>
		Reply Refill (Gang g, NameValueCollection f)
		{
			int type = Int(f, "Id");
			if (type < 1 || type > 3)
				return Fail(Failure, "Unknown refill");
			if (g.gold < data.refillCost)
				return Fail("StoreNotEnoughGold", "Not enough gold to refill");
			g.gold -= data.refillCost;
			RefillOverTime(g, DateTime.UtcNow);
			if (type == 1) g.energy = data.energy.max;
			else if (type == 2) g.health = data.health.max;
			else g.stamina = data.stamina.max;
			return Ok("Refilled", new { gang = GangBO(g), stats = Stats(g) });
		}

		/// <summary>missionStart 0 stores the values; 1 also checks and spends stamina and health and picks the opponent (any other gang for opponentGangid -1).</summary>
		Reply Sync (Gang g, NameValueCollection f)
		{
			SetStats(g, f);
			if (Int(f, "missionStart") == 0)
				return Ok("Synced", new { stats = Stats(g) });
			if (g.stamina < data.missionStaminaCost)
				return Fail("NotEnoughStamina", "Not enough stamina");
			if (g.health < data.missionHealthCost)
				return Fail("NotEnoughHealth", "Not enough health");
			int opponentId = Int(f, "opponentGangid");
			List<Gang> others = data.gangs.Where(o => o != g).ToList();
			Gang opponent = opponentId == -1 ? others[random.Next(others.Count)] : others.Find(o => o.GangId == opponentId);
			if (opponent == null)
				return Fail(Failure, "No such gang " + opponentId);
			g.stamina -= data.missionStaminaCost;
			g.health -= data.missionHealthCost;
			return Ok("Mission started against " + opponent.name, new { stats = Stats(g), opponent = new { opponent.GangId, opponent.name, Level = Level(opponent.xp), opponent.selectedchracterId, opponent.slots } });
		}

		/// <summary>Adds XP, gold and the win; the gang fought gets a news of it.</summary>
		Reply MissionCompleted (Gang g, NameValueCollection f)
		{
			SetStats(g, f);
			bool won = Int(f, "gangfightResult") == 1;
			g.xp += Int(f, "ExperiencePointsGained");
			g.gold += Int(f, "GoldGained");
			if (won) g.warwons++;
			Gang opponent = data.gangs.Find(o => o != g && o.GangId == Int(f, "opponentGangid"));
			if (opponent != null)
				opponent.news.Add(new News { NewsId = nextNewsId++, InitiatorId = g.GangId, initiatorcharacterId = g.selectedchracterId, Time = DateTime.UtcNow, Result = (string.IsNullOrEmpty(g.name) ? "A gang" : g.name) + " attacked you and " + (won ? "won" : "lost") });
			return Ok("Mission completed", new { gang = GangBO(g) });
		}

		/// <summary>Gangs ranked by wins, then XP; leaderBoardCategory 1 daily, 2 weekly, 3 monthly. Unsent reward news are handed over once and their gold credited.</summary>
		Reply Leaderboard (Gang g, NameValueCollection f)
		{
			List<Gang> ranked = data.gangs.OrderByDescending(o => o.warwons).ThenByDescending(o => o.xp).ToList();
			DateTime now = DateTime.UtcNow, day = now.Date.AddDays(1), month = new DateTime(now.Year, now.Month, 1).AddMonths(1);
			DateTime week = day.AddDays(((int)DayOfWeek.Monday - (int)day.DayOfWeek + 7) % 7);
			int type = Int(f, "leaderBoardCategory");
			var board = new
			{
				leaderBoardCategory = type, Type = type, LimitSize = data.leaderboardSize,
				ListGang = ranked.Take(data.leaderboardSize).Select(GangBO), count = Math.Min(ranked.Count, data.leaderboardSize),
				UserPosition = ranked.IndexOf(g) + 1, TotalUserCount = ranked.Count,
				dailyRemainingSeconds = (day - now).TotalSeconds, WeeklyRemainingSeconds = (week - now).TotalSeconds, MonthlyRemainingSeconds = (month - now).TotalSeconds,
				dilyRewardLeaderBoard = data.rewards.Where(r => r.leaderboardType == 1), WeeklyRewardLeaderBoard = data.rewards.Where(r => r.leaderboardType == 2), MonthlyRewardLeaderBoard = data.rewards.Where(r => r.leaderboardType == 3),
			};
			List<LeaderboardNews> news = g.leaderboardNews.Where(n => n.sent == 0).ToList();
			foreach (LeaderboardNews n in news) { n.sent = 1; g.gold += n.gold; }
			return Ok("Leaderboard", new { leaderBoard = board, news, gang = GangBO(g) });
		}

		/// <summary>jsonData is the store's purchase record; its productId names the coin pack.</summary>
		Reply InappGoldPurchase (Gang g, NameValueCollection f)
		{
			if (!AcceptReceipts)
				return Fail(Failure, "The receipt could not be verified");
			string sku = (string)JObject.Parse(f["jsonData"])["productId"];
			if (sku == null || !data.coinPacks.ContainsKey(sku))
				return Fail(Failure, "Unknown product " + sku);
			g.gold += data.coinPacks[sku];
			return Ok("Purchase verified", new { inApp = new { gangId = g.GangId, status = Success, g.gold, CashInHand = 0 }, sku, gang = GangBO(g) });
		}

		/// <summary>calltype 1: AllSlots is "slot:itemId,..." and replaces the equipped slots; calltype 2: AllSlots is the fighter's id. Only owned items.</summary>
		Reply EquippedSlots (Gang g, NameValueCollection f)
		{
			string all = f["AllSlots"] ?? "";
			if (Int(f, "calltype") == 2)
			{
				int id = int.Parse(all);
				if (!g.owned.Contains(id))
					return Fail(Failure, "Fighter not owned");
				g.selectedchracterId = id;
				return Ok("Fighter selected", new { gang = GangBO(g) });
			}
			List<Slot> slots = new List<Slot>();
			foreach (string pair in all.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] parts = pair.Split(':');
				Weapon w = data.weapons.Find(o => o.id == int.Parse(parts[1]));
				if (w == null || !g.owned.Contains(w.id))
					return Fail(Failure, "Item not owned: " + parts[1]);
				slots.Add(new Slot { slot = int.Parse(parts[0]), itemId = w.id, Itemname = w.name });
			}
			g.slots = slots;
			return Ok("Slots saved", new { slots });
		}
	}
}
