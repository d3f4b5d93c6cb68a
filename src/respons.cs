using System.Collections.Generic;

/// <summary>
/// A server response as key and value pairs.
/// </summary>
public class respons
{
	public Dictionary<string, string> Response;
}
