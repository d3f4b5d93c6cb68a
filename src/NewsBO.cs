using System;

/// <summary>
/// One news entry: a fight another gang started against the player. Cached as JSON by
/// PreferenceManager, with EventDate, so the age can be worked out later.
/// </summary>
public class NewsBO
{
	public int NewsId;
	/// <summary>
	/// The gang that started the fight and its fighter's weapons-list id.
	/// </summary>
	public int InitiatorId;
	public int initiatorcharacterId;
	public string Result;
	/// <summary>
	/// Age in minutes as the server gives it.
	/// </summary>
	public double EventBeforeMinutes;
	public DateTime EventDate;
	/// <summary>
	/// Age text, such as "2h 5m ago".
	/// </summary>
	public string EventBefore;
}
