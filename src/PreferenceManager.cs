using UnityEngine;

/// <summary>
/// What the device keeps between runs, in PlayerPrefs: the tutorial and offer flags and the news
/// cache; also the player's level worked out from the XP.
/// </summary>
public static class PreferenceManager
{
	private const string K_GAME_TUTORIAL_SHOWN = "GameTutorialShown";
	private const string K_STORE_TUTORIAL_SHOWN = "StoreTutorialShown";
	private const string K_PROMO_SHOWN = "PromoShown";
	private const string K_2ND_WIN = "Is2ndWin";
	private const string K_NEWS_JSON = "NewsJSON";

	/// <summary>
	/// Level L starts at XP_PER_LEVEL * L * (L - 1) / 2: level 1 at 0, level 2 at 10, level 3 at 30,
	/// level 4 at 60.
	/// </summary>
	private const int XP_PER_LEVEL = 10;

	public static bool getGameTutorialShowin()
	{
		return PlayerPrefs.GetInt(K_GAME_TUTORIAL_SHOWN, 0) == 1;
	}

	public static void setGameTutorialShown()
	{
		PlayerPrefs.SetInt(K_GAME_TUTORIAL_SHOWN, 1);
	}

	public static bool getStoreTutorialShown()
	{
		return PlayerPrefs.GetInt(K_STORE_TUTORIAL_SHOWN, 0) == 1;
	}

	public static void setStoreTutorialShown()
	{
		PlayerPrefs.SetInt(K_STORE_TUTORIAL_SHOWN, 1);
	}

	public static bool getIsPromoShown()
	{
		return PlayerPrefs.GetInt(K_PROMO_SHOWN, 0) == 1;
	}

	public static void setIsPromoShown()
	{
		PlayerPrefs.SetInt(K_PROMO_SHOWN, 1);
	}

	public static bool is2ndWin
	{
		get { return PlayerPrefs.GetInt(K_2ND_WIN, 0) == 1; }
		set { PlayerPrefs.SetInt(K_2ND_WIN, value ? 1 : 0); }
	}

	/// <summary>
	/// The cached news list as JSON; an empty list when nothing is saved.
	/// </summary>
	public static string GetNewsJSON()
	{
		return PlayerPrefs.GetString(K_NEWS_JSON, "[]");
	}

	public static void SetNewsJSON(string json)
	{
		PlayerPrefs.SetString(K_NEWS_JSON, json);
	}

	public static int getXP_LEVEL()
	{
		int currentXp, maxXp, minXp;
		return getXP_LEVEL(out currentXp, out maxXp, out minXp);
	}

	/// <summary>
	/// The level of the player's XP, with the XP where it starts (minXp) and where the next starts
	/// (maxXp).
	/// </summary>
	public static int getXP_LEVEL(out int currentXp, out int maxXp, out int minXp)
	{
		currentXp = Constants.getPlayerXp();
		int level = 1;
		while (currentXp >= getLevelMinXp(level + 1))
			level++;
		minXp = getLevelMinXp(level);
		maxXp = getLevelMinXp(level + 1);
		return level;
	}

	private static int getLevelMinXp(int level)
	{
		return XP_PER_LEVEL * level * (level - 1) / 2;
	}
}
