/*
 * Wraps a respons object; the constructor also gives its Response a new, empty string dictionary.
 */
using System.Collections.Generic;
using P31RestKit;

public class FinalServerResponse
{
    respons _ServerResponse;

    public FinalServerResponse()
    {
        _ServerResponse = new respons();
        _ServerResponse.Response = new Dictionary<string, string>();
    }

    public respons ServerResponse
    {
        get { return _ServerResponse; }
        set { _ServerResponse = value; }
    }
}
