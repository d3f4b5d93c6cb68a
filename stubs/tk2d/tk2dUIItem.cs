// Stands in for 2D Toolkit's clickable UI item (tk2dUIItem) and its UI manager (tk2dUIManager), which here delivers the host's taps.
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	// Set in the inspector: the object that gets the click message, and the method name.
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = "";

	public event System.Action OnClick;

	internal void Click ()
	{
		if (OnClick != null)
			OnClick ();
		if (sendMessageTarget != null && !string.IsNullOrEmpty (SendMessageOnClickMethodName))
			sendMessageTarget.SendMessage (SendMessageOnClickMethodName, this, SendMessageOptions.RequireReceiver);
	}
}

public static class tk2dUIManager
{
	// The host's tap on the object at path: a click reaches it only while the object is active in
	// the hierarchy and its collider, if it has one, is enabled. False when nothing was tapped.
	public static bool Tap (string path)
	{
		GameObject go = Host.Find (path);
		if (go == null || !go.activeInHierarchy || (go.collider != null && !go.collider.enabled))
			return false;
		tk2dUIItem item = go.GetComponent<tk2dUIItem> ();
		if (item != null) {
			item.Click ();
			return true;
		}
		tk2dButton button = go.GetComponent<tk2dButton> ();
		if (button == null)
			return false;
		button.Click ();
		return true;
	}
}
