/*
 * Holds one news entry for a gang: id, gang id, a sent value, the text and the title, a date,
 * gold, cash, a category and an item id, each behind a plain get/set property.
 */
using System;
using MyAssets2;
using P31RestKit;

public class LeaderBoardNewsBo
{
    private int _id ;

	private int _gangid ;

	private int _sent ;

	private string _news ;

	/// <summary>
	/// When left unset this is default(DateTime), which is DateTime.MinValue.
	/// </summary>
	private DateTime _datetime ;

    private int _gold;

    private double _cash;

    /// <summary>
    /// The category is a double, unlike the int ids.
    /// </summary>
    private double _newscategory;

    private string _newsTitle;

    private int _itemid;

    /// <summary>
    /// The empty constructor leaves the numbers at 0 and the strings null.
    /// </summary>
    public LeaderBoardNewsBo()
    {
    }
    

    public int id
    {
        get { return _id; }
        set { _id = value; }
    }


    public int gangid
    {
		get { return _gangid; }
        set { _gangid = value; }
    }


    public int sent
    {
        get { return _sent; }
        set { _sent = value; }
    }


    public string news
    {
        get { return _news; }
        set { _news = value; }
    }


    public DateTime datetime
    {
        get { return _datetime; }
        set { _datetime = value; }
    }


     public int gold
    {
        get {return _gold;}
        set{ _gold=value;}
    }
    public double cash
    {
        get{return _cash;}
        set{_cash = value;}
    }
    public double newscategory
    {
        get{return _newscategory;}
        set{_newscategory = value;}
    }
       
    public string newsTitle
    {
        get{return _newsTitle;}
        set{_newsTitle = value;}
    }
      
    public int itemid
    {
        get{return _itemid;}
        set{_itemid = value;}
    }}
