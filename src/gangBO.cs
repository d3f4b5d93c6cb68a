/// <summary>
/// A gang record: the player's own (Constants.CachedServerData_GangBO) and each leaderboard row.
/// </summary>
public class gangBO
{
	public int GangId;
	public string name;
	public int gold;
	public int xp;
	public int warwons;
	/// <summary>
	/// 1 once the gang has registered a name for online fights.
	/// </summary>
	public int ispvpactive;
	public int ispvFBactive;
	/// <summary>
	/// The weapons-list id of the gang's fighter.
	/// </summary>
	public int selectedchracterId;
}
