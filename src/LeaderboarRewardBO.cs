/*
 * Holds one leaderboard reward entry: id, leaderboard type, category, position, gold, cash, item
 * id and a description, each behind a plain get/set property. LeaderBoard keeps lists of these for
 * the daily, weekly and monthly periods.
 */
using MyAssets2;
using P31RestKit;

public class LeaderboarRewardBO
{
    private int _id ;
	private int _leaderboardType ;
	private int _Category ;
    private int _gold;
    private int _position;
     private string _discription;
    private double _cash;
    private int _itemid;

    /// <summary>
    /// Fields keep their defaults until set: 0 for the numbers and null for the description.
    /// </summary>
    public LeaderboarRewardBO()
    {
    }
    

    public int id
    {
        get { return _id; }
        set { _id = value; }
    }


    public int leaderboardType
    {
		get { return _leaderboardType; }
        set { _leaderboardType = value; }
    }


    public int Category
    {
        get { return _Category; }
        set { _Category = value; }
    }


    public int gold
    {
        get { return _gold; }
        set { _gold = value; }
    }


    public int position
    {
        get { return _position; }
        set { _position = value; }
    }


    public string discription
    {
        get { return _discription; }
        set { _discription = value; }
    }



    public double cash
    {
        get { return _cash; }
        set { _cash = value; }
    }


    public int itemid
    {
        get { return _itemid; }
        set { _itemid = value; }
    }


}
