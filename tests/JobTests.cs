// One test a job of the plan, through the scenes as the example builds them and the server stand-in.
using UnityEngine;
using Xunit;
using static Game;

public class JobTests : GameTest
{
	[Fact]
	public void Start_LogsInFillsTheCachesAndOpensTheMainMenuWithTheCoins ()
	{
		string imei = NewDevice ();
		Launch ();
		Assert.Equal (Scenes.MainMenu, Application.loadedLevelName);
		Assert.NotEmpty (Constants.CachedServerData_Weapons);
		// The leaderboard's reward news add their gold on the server: the top bar shows the server's coins.
		int gold = (int)ServerGang (imei) ["gold"];
		Assert.Equal (gold, Constants.getPlayerCoins ());
		Assert.Equal (gold.ToString (), Text ("UIRoot/TopBar/Coins"));
		Assert.Equal ("1", Text ("UIRoot/TopBar/Level"));
	}
}
