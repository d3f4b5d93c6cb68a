/*
 * Holds call_params, a string-to-object map that the constructor creates empty.
 */
using System.Collections.Generic;

public class request
{
    public Dictionary<string, object> call_params;

    public request()
    {
        call_params = new Dictionary<string, object>();
    }
}
