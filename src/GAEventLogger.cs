/// <summary>
/// The analytics flows: each flow is the chain of steps a player took, such as
/// "SplashScreen:Welcome:MainScreen", logged as a GameAnalytics design event as it grows.
/// </summary>
public static class GAEventLogger
{
	public static string GameplayTutorialFlow = string.Empty;
	public static string EquipWeaponTutorialFlow = string.Empty;
	public static string MainGameFlow = string.Empty;
	public static string RegistrationFlow = string.Empty;
	public static string EquipCharacterFlow = string.Empty;
	public static string OneTimeOfferFlow = string.Empty;

	private const string SEPARATOR = ":";

	public static void AppendEvent(ref string flow, string eventName)
	{
		flow = flow.Length == 0 ? eventName : flow + SEPARATOR + eventName;
	}

	public static void AppendAndLogEvent(ref string flow, string eventName)
	{
		AppendEvent(ref flow, eventName);
		LogDesignEvent(flow);
	}

	/// <summary>
	/// origin is the screen where the flow starts: an empty flow begins with it.
	/// </summary>
	public static void AppendAndLogEvent(ref string flow, string eventName, string origin)
	{
		if (flow.Length == 0)
			flow = origin;
		AppendAndLogEvent(ref flow, eventName);
	}

	public static void ResetEventFlow(ref string flow)
	{
		flow = string.Empty;
	}

	public static void LogDesignEvent(string eventId)
	{
		GA.API.Design.NewEvent(eventId);
	}
}
