// Stands in for 2D Toolkit's sprite button (tk2dButton): its up/down sprite names and the message it sends when tapped.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
	public string buttonUpSprite = "";
	public string buttonDownSprite = "";
	public GameObject targetObject;
	public string messageName = "";

	internal void Click ()
	{
		if (targetObject != null && !string.IsNullOrEmpty (messageName))
			targetObject.SendMessage (messageName);
	}
}
