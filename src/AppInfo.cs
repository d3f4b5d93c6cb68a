/*
 * Holds the app record: id, type, latest build number, market URL, an update flag, an alert
 * message and a reset-lists flag, each behind a get/set property over one private field. The two
 * flags are strings, not booleans.
 */
using MyAssets2;
using P31RestKit;

public class AppInfo
{
    #region Public Properties
    
    public int appId
    {
        get { return _appId; }
        set { _appId = value; }
    }

    public int appType
    {
        get { return _appType; }
        set { _appType = value;}
    }

    public int latestBuildNumber
    {
        get { return _latestBuildNumber ; }
        set { _latestBuildNumber = value; }
    }

    public string marketURL
    {
        get { return appURL; }
        set { appURL = value; }
    }

    public string isUpdateAvailable
    {
        get { return _isUpdateAvailable; }
        set { _isUpdateAvailable = value; }
    }

    public string message
    {
        get { return _alertMessage; }
        set { _alertMessage = value; }
    }
    public string isResetLocalLists
    {
        get { return _clearList; }

        set { _clearList = value; }
    }
    
    #endregion 

    #region Private Fields
    private int _appId;
    private int _appType;
    private int _latestBuildNumber;
    private string appURL;
    private string _isUpdateAvailable;
    private string _alertMessage;
    private string _clearList;
    #endregion

    #region Methods

    /// <summary>
    /// Numbers start at 0 and the URL at an empty string; the flag and message fields stay null
    /// until set.
    /// </summary>
    public AppInfo()
    {
        appId = 0;
        _appType = 0;
        _latestBuildNumber = 0;
        appURL = string.Empty;
    }

    #endregion
}
