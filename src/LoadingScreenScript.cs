using UnityEngine;

/// <summary>
/// The loading scene's script: when nothing is cached yet it logs in and loads the weapons list
/// (filling Constants' caches, health and stamina), then opens SwitchScreenScript.Target. A failed
/// call shows its error and is tried again.
/// </summary>
public class LoadingScreenScript : MonoBehaviour
{
	private const float RETRY_TIME = 3f;

	public TextMesh status;

	void Start ()
	{
		if (Constants.CachedServerData_GangBO == null)
			Login ();
		else
			Application.LoadLevel (SwitchScreenScript.Target);
	}

	void Login ()
	{
		status.text = "Connecting";
		ServerCallHandler.Login (this, (code, message) => {
			if (code == ServerConstants.ResponceStatusCodes.Success)
				LoadWeapons ();
			else
				Failed (message);
		});
	}

	void LoadWeapons ()
	{
		ServerCallHandler.GetWeaponsList (this, (code, message) => {
			if (code == ServerConstants.ResponceStatusCodes.Success)
				Application.LoadLevel (SwitchScreenScript.Target);
			else
				Failed (message);
		});
	}

	void Failed (string message)
	{
		ServerCallHandler.PrintMessageInLog ("Network error: " + message);
		status.text = message + " - retrying";
		Invoke ("Login", RETRY_TIME);
	}
}
