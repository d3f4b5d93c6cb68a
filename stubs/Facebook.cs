// Stands in for the Facebook SDK (FB.AppRequest, FBResult): nobody can sign in here, so every request answers that nobody is signed in.
using UnityEngine;

public class FBResult
{
	public string Text { get; private set; }
	public string Error { get; private set; }

	public FBResult (string text, string error)
	{
		Text = text;
		Error = error;
	}
}

public static class FB
{
	public static void AppRequest (string message, string[] to = null, string filters = "", string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", Facebook.FacebookDelegate callback = null)
	{
		Debug.Log ("FB.AppRequest: " + title + ": not sent, nobody is signed in");
		if (callback != null)
			callback (new FBResult ("", "Not signed in: no user is logged in to Facebook"));
	}
}

namespace Facebook
{
	public delegate void FacebookDelegate (FBResult result);
}
