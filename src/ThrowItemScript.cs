using UnityEngine;
using System.Collections;

/// <summary>
/// A thrown item flying from one car to the other. Its children are the throwable items, each named
/// by its attack (such as "Stones"); the one thrown is shown for the flight.
/// </summary>
public class ThrowItemScript : MonoBehaviour
{
	const float THROW_TIME = 0.5f;

	private GameObject item;

	/// <summary>
	/// dir is -1 for the player's throws and 1 for the opponent's; it turns the item to face its flight.
	/// </summary>
	public void throwItem (string itemId, Vector3 from, Vector3 to, int dir)
	{
		item = transform.Find (itemId).gameObject;
		item.SetActive (true);
		transform.localScale = new Vector3 (dir, 1, 1);
		StartCoroutine (flyRoutine (from, to));
	}

	IEnumerator flyRoutine (Vector3 from, Vector3 to)
	{
		for (float t = 0; t < THROW_TIME; t += Time.deltaTime)
		{
			transform.position = from + (to - from) * (t / THROW_TIME);
			yield return null;
		}
		transform.position = to;
		item.SetActive (false);
		this.Recycle ();
	}
}
