/// <summary>
/// Wraps one integer move code, stored unchecked, normally one of these constants.
/// </summary>
public class DoBotMove
{
	public const int NO_MOVE 		= 0;
	public const int PUNCH 			= 1;
	public const int KICK 			= 2;
	public const int DYNAMIC_START 	= 3;
	/// <summary>
	/// D1 equals DYNAMIC_START, so codes 3 to 5 make up the dynamic range.
	/// </summary>
	public const int D1 			= 3;
	public const int D2 			= 4;
	public const int D3 			= 5;
	
	public int id;
	
	public DoBotMove(int pId)
	{
		this.id = pId;
	}
}
