// Stands in for the GameAnalytics plug-in (GA.API.Design / GA.API.Business events): it records each event and logs it.
using System.Collections.Generic;
using UnityEngine;

public static class GA
{
	// Every event given so far, as logged.
	public static readonly List<string> Events = new List<string> ();

	static void Record (string text)
	{
		Events.Add (text);
		Debug.Log ("GA " + text);
	}

	public static class API
	{
		public static class Design
		{
			public static void NewEvent (string eventName)
			{
				Record ("Design: " + eventName);
			}
		}

		public static class Business
		{
			// amount in cents of currency
			public static void NewEvent (string eventName, string currency, int amount)
			{
				Record ("Business: " + eventName + " " + amount + " " + currency);
			}
		}
	}
}
