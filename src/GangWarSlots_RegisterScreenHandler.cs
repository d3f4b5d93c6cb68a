/*
 * Asks the player for a gang name and registers it with the server. Show sets a callback that
 * turns on openKeyBoard, and OnGUI draws a text field only while that flag is set. onSavePressed
 * trims and validates the name, then sends it. On success it updates the cached gang data, hides
 * the view and invokes the callback given to Show. Server and validation failures are shown in
 * errorText.
 */
using UnityEngine;

using System;
using GenericMenus;

public class GangWarSlots_RegisterScreenHandler : GM_UIView
{	
    
	private bool openKeyBoard=false;
	public Rect gangNameInputTxtbox ;
	private Rect _gangNameInputTxtbox;

	private string textFieldGangName = "RacerName";
	private int _fontSize=1;
	public float fontSize=1;
	public int lineLenght = 30;

	[SerializeField]
	private TextMesh errorText;

    private Action onRegisterSuccess = () => { };

	private void OnGUI()
	{
		if(openKeyBoard)
		{
			// Scale the input textbox in retina display
			_gangNameInputTxtbox.x = gangNameInputTxtbox.x*Screen.width;
			_gangNameInputTxtbox.width = gangNameInputTxtbox.width*Screen.width;
			_gangNameInputTxtbox.y = gangNameInputTxtbox.y*Screen.height;
			_gangNameInputTxtbox.height = gangNameInputTxtbox.height*Screen.height;

			// Font size also scales with screen width: 0.03 on a 1024-wide screen gives 30.72,
			// which the cast truncates to 30.
			_fontSize = (int)(Screen.width*fontSize);
			GUI.skin.textField.fontSize = _fontSize;
			GUI.skin.textField.alignment = TextAnchor.MiddleCenter;

			// With a Facebook username such as "Red Fox", the name becomes "RedFoxFBGang" after
			// spaces are stripped. That value is passed to the field every frame, so any typed
			// edit is replaced on the next OnGUI call.
			string fbGangname = Constants.FBusername.Equals(string.Empty) ? textFieldGangName : Constants.FBusername + "FBGang";
			fbGangname = fbGangname.Replace(" ", string.Empty);
			textFieldGangName = GUI.TextField(_gangNameInputTxtbox, Constants.FBusername.Equals(string.Empty) ? textFieldGangName : fbGangname);
		}
	}

	public override void Show(Action onRegistered)
	{
		// openKeyBoard is set in the callback passed to base.Show, so the text field appears only
		// once that callback runs, not immediately.
		base.Show(() => openKeyBoard = true);
		errorText.gameObject.SetActive(false);
		onRegisterSuccess = onRegistered;
		GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "RacerName");
	}

	public override void Hide()
	{
		base.Hide();
		openKeyBoard = false;
		errorText.gameObject.SetActive(false);
	}

	private void onSavePressed()
	{
		errorText.gameObject.SetActive(false);
		// Validation and the request use the trimmed name, so leading or trailing spaces never
		// reach the server.
		textFieldGangName = textFieldGangName.Trim();
		if(ServerConstants.ValidateGangName(textFieldGangName))
		{
			GenericMenus.GM_UILoadingScreenController.ShowLoadingScreen("Saving");
			// The local copy fixes the submitted name for the callback, because OnGUI may change
			// textFieldGangName while the request is pending.
			string gangName = textFieldGangName;
			ServerCallHandler.ChangeNameForPVP(this, gangName, (code, message) =>
			{
				switch(code)
				{
				case ServerConstants.ResponceStatusCodes.Success:
					ServerCallHandler.PrintMessageInLog("Register Success: " + message);
					Constants.CachedServerData_GangBO.ispvpactive = 1;
					Constants.CachedServerData_GangBO.ispvFBactive = 1;
					Constants.CachedServerData_GangBO.name = gangName;
					Hide();
					onRegisterSuccess();
					GAEventLogger.AppendAndLogEvent(ref GAEventLogger.MainGameFlow, "Save");
					break;

				// A duplicate name keeps the view open with a message, so the player can enter
				// another name.
				case ServerConstants.ResponceStatusCodes.DuplicateValues_EMAIL_IMEI_NAME:
					ServerCallHandler.PrintMessageInLog("Register Failed: " + message);
					errorText.gameObject.SetActive(true);
					errorText.text = GenericMenus.GM_UIConstants.ResolveTextSize("Username already exists. Please select a different one.", lineLenght);
					break;

				default:
					ServerCallHandler.PrintMessageInLog("Network error: " + message);
					errorText.gameObject.SetActive(true);
					errorText.text = GenericMenus.GM_UIConstants.ResolveTextSize(message, lineLenght);
                    break;
				}
				// Runs after every branch, so the loading screen is hidden whatever the server
				// returns.
				GenericMenus.GM_UILoadingScreenController.HideLoadingScreen();
			});
		}
		else
		{
			errorText.gameObject.SetActive(true);
			errorText.text = GenericMenus.GM_UIConstants.ResolveTextSize("Invalid Username. Please select a different one.", lineLenght);
		}
	}
}
