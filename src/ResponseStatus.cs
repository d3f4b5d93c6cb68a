/*
 * Pairs a status string with an int-keyed info map that the constructor creates empty.
 */
using System.Collections.Generic;
using P31RestKit;

public class ResponseStatus
{
    public Dictionary<int, string> info;
    string Status;

    public ResponseStatus()
    {
        info = new Dictionary<int, string>();
    }

    public string status
    {
        get { return Status; }
        set { Status = value; }
    }
}
