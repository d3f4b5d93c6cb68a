using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// What the server calls share: the status codes of the answers, the device id, the server URL and
/// the JSON helpers.
/// </summary>
public class ServerConstants
{
	/// <summary>
	/// The server answers with one of these names; Failure is a refused call, NetworkError a call
	/// that got no readable answer.
	/// </summary>
	public enum ResponceStatusCodes
	{
		Success,
		Failure,
		NetworkError,
		NotEnoughStamina,
		NotEnoughHealth,
		StoreNotEnoughGold,
		DuplicateValues_EMAIL_IMEI_NAME
	}

	private const string IMEI_KEY = "DeviceId";

	/// <summary>
	/// The server's address, ending with "/"; set by env GANGWAR_SERVER_URL, else this machine.
	/// </summary>
	public static string SERVER_URL = Environment.GetEnvironmentVariable("GANGWAR_SERVER_URL") ?? "http://127.0.0.1:8642/";

	/// <summary>
	/// The device id: made once and kept in PlayerPrefs.
	/// </summary>
	public static string IMEI_VALUE
	{
		get
		{
			if (!PlayerPrefs.HasKey(IMEI_KEY))
			{
				PlayerPrefs.SetString(IMEI_KEY, Guid.NewGuid().ToString("N"));
				PlayerPrefs.Save();
			}
			return PlayerPrefs.GetString(IMEI_KEY);
		}
	}

	/// <summary>
	/// Empty text gives a new empty object (an empty list) rather than null.
	/// </summary>
	public static T GetValueFromJSON<T>(string json)
	{
		T value = JsonConvert.DeserializeObject<T>(json ?? string.Empty);
		if (value == null && typeof(T).GetConstructor(Type.EmptyTypes) != null)
			value = Activator.CreateInstance<T>();
		return value;
	}

	public static string GetJSONFromObjectNoEncryption(object value)
	{
		return JsonConvert.SerializeObject(value);
	}

	/// <summary>
	/// A gang name is 3 to 16 letters, digits, spaces or underscores.
	/// </summary>
	public static bool ValidateGangName(string name)
	{
		return name != null && Regex.IsMatch(name, "^[A-Za-z0-9 _]{3,16}$");
	}
}
