// Leaderboard screen: ranked gangs, the player's position, the time left and the rewards; its news come as reward popups.
using UnityEngine;
using System;
using System.Collections.Generic;
using GenericMenus;

public class LeaderboardViewHandler : GM_UIView
{
	[SerializeField]
	private TextMesh[] rows;
	[SerializeField]
	private TextMesh position;
	[SerializeField]
	private TextMesh timeLeft;
	[SerializeField]
	private TextMesh rewards;
	/// <summary>
	/// Lies outside this view, as the news popups show while the leaderboard is closed.
	/// </summary>
	[SerializeField]
	private RewardPopupHandler rewardPopup;

	private LeaderBoard board;
	private double remainingSeconds;
	private List<LeaderboarRewardBO> rewardList;
	private Queue<LeaderBoardNewsBo> pendingNews = new Queue<LeaderBoardNewsBo>();

	public void SetupLeaderboard(LeaderBoard leaderBoard, double remaining, List<LeaderboarRewardBO> rewardsOfCategory, int category, List<LeaderBoardNewsBo> news)
	{
		board = leaderBoard;
		remainingSeconds = remaining;
		rewardList = rewardsOfCategory;
		OnMonthlyPressed();
		foreach(LeaderBoardNewsBo item in news)
			pendingNews.Enqueue(item);
		ShowNextNews();
	}

	/// <summary>
	/// Fills the screen with the monthly board; without one loaded it says so.
	/// </summary>
	public void OnMonthlyPressed()
	{
		for(int i = 0; i < rows.Length; i++)
		{
			bool hasGang = board != null && i < board.ListGang.Count;
			rows[i].text = hasGang ? (i + 1) + ". " + board.ListGang[i].name + "  " + board.ListGang[i].warwons + " wins" : string.Empty;
		}
		if(board == null)
		{
			position.text = "Leaderboard not available";
			timeLeft.text = rewards.text = string.Empty;
			return;
		}
		position.text = "Your position: " + board.UserPosition + " of " + board.TotalUserCount;
		TimeSpan left = TimeSpan.FromSeconds(remainingSeconds);
		timeLeft.text = left.Days + "D " + left.Hours + "h " + left.Minutes + "m left";
		List<string> lines = new List<string>();
		foreach(LeaderboarRewardBO reward in rewardList)
			lines.Add("#" + reward.position + ": " + reward.gold + " gold" + (string.IsNullOrEmpty(reward.discription) ? string.Empty : " " + reward.discription));
		rewards.text = string.Join("\n", lines.ToArray());
	}

	/// <summary>
	/// One popup at a time: closing a popup opens the next news.
	/// </summary>
	private void ShowNextNews()
	{
		if(pendingNews.Count == 0 || rewardPopup.gameObject.activeSelf)
			return;
		rewardPopup.SetUp(pendingNews.Dequeue(), () => { ShowNextNews(); });
	}
}
