// Stands in for the game's ad service bridge (AdManager): it logs each request and shows no ad.
using UnityEngine;

public static class AdManager
{
	public static void ShowPHContent (string placement)
	{
		Debug.Log ("AdManager.ShowPHContent: " + placement + " (no ad shown)");
	}

	public static void ShowAdmonInterstitial ()
	{
		Debug.Log ("AdManager.ShowAdmonInterstitial (no ad shown)");
	}
}
