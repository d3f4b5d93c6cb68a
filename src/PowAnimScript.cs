using UnityEngine;
using System.Collections;

/// <summary>
/// A pooled "POW" burst: pops up in the given color, stays a moment and goes back to its pool.
/// </summary>
public class PowAnimScript : MonoBehaviour
{
	const float POP_TIME = 0.25f;
	const float SHOW_TIME = 0.6f;

	public void animate (Color pColor)
	{
		GetComponent<tk2dSprite> ().color = pColor;
		StartCoroutine (animRoutine ());
	}

	IEnumerator animRoutine ()
	{
		transform.localScale = Vector3.zero;
		Methods.scalePopUp (gameObject, 1f, POP_TIME, null);
		yield return new WaitForSeconds (SHOW_TIME);
		this.Recycle ();
	}
}
