using UnityEngine;

/// <summary>
/// The loading scene's target: the scene it opens once the login is done.
/// </summary>
public class SwitchScreenScript : MonoBehaviour
{
	public static string Target = "MainMenu";
}
