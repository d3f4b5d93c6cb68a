/*
 * Holds one leaderboard's data: category, name, counts, the user's position and the total number
 * of users, the listed gangs, the remaining seconds for the daily, weekly and monthly periods, a
 * reward list for each period and four Top percent values. Every property reads and writes its own
 * private field with no checks or conversion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MyAssets2;
using P31RestKit;

public class LeaderBoard
{

    private int _limitSize;
    private int _type;
    private ArrayList _arrListOfGangBO;
    private int _leaderBoardCategory;
    private string _name;
    private int _count;
    private int _UserPosition;
    private double _totalUserCount;
    /// <summary>
    /// The three remaining-second values are separate doubles, one for each period, and none of
    /// them is derived from another here.
    /// </summary>
    private double _WeeklyRemainingSeconds;
    private double _dailyRemainingSeconds;
    private double _MonthlyRemainingSeconds;
    /// <summary>
    /// Created inline, so ListGang is non-null on a new instance, while ArrListOfGangBO stays null
    /// until it is assigned.
    /// </summary>
    List<gangBO> _listGang= new List<gangBO>();
    private List<LeaderboarRewardBO> _dilyRewardLeaderBoard;
    private List<LeaderboarRewardBO> _WeeklyRewardLeaderBoard;
    private List<LeaderboarRewardBO> _MonthlyRewardLeaderBoard;
    /// <summary>
    /// Four separate long values; nothing here checks their order or how they relate to each other.
    /// </summary>
    private long _Top1Percent;
    private long _Top5Percent;
    private long _Top20Percent;
    private long _Top50Percent;


   
    /// <summary>
    /// Creates the three reward lists empty through their setters; every other field keeps its
    /// default of 0 or null.
    /// </summary>
    public LeaderBoard()
    {
        WeeklyRewardLeaderBoard = new List<LeaderboarRewardBO>();
        dilyRewardLeaderBoard = new List<LeaderboarRewardBO>();
        MonthlyRewardLeaderBoard = new List<LeaderboarRewardBO>();
    }
    #region LOCAL_DATA_METHODS


    public int leaderBoardCategory
    {
        get{return _leaderBoardCategory;}
        set{_leaderBoardCategory = value;}
    }
    public string name
    {
       get{return _name;}
        set{_name = value;}
    }
    public int count
    {
        get{return _count;}
          set{_count = value;}
    }
    public int UserPosition
    {
        get { return _UserPosition; }
        set { _UserPosition = value; }
    }

    public double TotalUserCount
    {
        get { return _totalUserCount; }
        set { _totalUserCount = value; }
    }

    public List<gangBO> ListGang
    {
        get { return _listGang; }
        set { _listGang = value; }
    }
    public int LimitSize
    {
        get{ return _limitSize;}
        set{ _limitSize=value;}
    }

     public int Type
    {
        get{ return _type;}
        set{ _type=value;}
    }

    /// <summary>
    /// An untyped ArrayList kept apart from the typed ListGang, so setting one leaves the other
    /// unchanged.
    /// </summary>
    public ArrayList ArrListOfGangBO
    {
        get { return _arrListOfGangBO; }
        set { _arrListOfGangBO = value; }
    }

    public double WeeklyRemainingSeconds
    {
        get { return _WeeklyRemainingSeconds; }
        set { _WeeklyRemainingSeconds = value; }
    }
    public double dailyRemainingSeconds
    {
        get { return _dailyRemainingSeconds; }
        set { _dailyRemainingSeconds = value; }
    }

    public double MonthlyRemainingSeconds
    {
        get { return _MonthlyRemainingSeconds; }
        set { _MonthlyRemainingSeconds = value; }
    }

    public List<LeaderboarRewardBO> dilyRewardLeaderBoard
    {
        get { return _dilyRewardLeaderBoard; }
        set { _dilyRewardLeaderBoard = value; }
    }

    public List<LeaderboarRewardBO> WeeklyRewardLeaderBoard
    {
        get { return _WeeklyRewardLeaderBoard; }
        set { _WeeklyRewardLeaderBoard = value; }
    }

    public List<LeaderboarRewardBO> MonthlyRewardLeaderBoard
    {
        get { return _MonthlyRewardLeaderBoard; }
        set { _MonthlyRewardLeaderBoard = value; }
    }

    public long Top1Percent
    {
        get { return _Top1Percent; }
        set { _Top1Percent = value; }
    }

    public long Top5Percent
    {
        get { return _Top5Percent; }
        set { _Top5Percent = value; }
    }

    public long Top20Percent
    {
        get { return _Top20Percent; }
        set { _Top20Percent = value; }
    }

    public long Top50Percent
    {
        get { return _Top50Percent; }
        set { _Top50Percent = value; }
    }
      



	#endregion
}
