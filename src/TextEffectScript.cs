using UnityEngine;
using System.Collections;

/// <summary>
/// A floating text such as the damage "-5": pops up in the given color, stays a moment and is removed.
/// </summary>
public class TextEffectScript : MonoBehaviour
{
	const float POP_TIME = 0.25f;
	const float SHOW_TIME = 1f;

	public void animate (string txt, Color pColor)
	{
		TextMesh text = GetComponent<TextMesh> ();
		text.text = txt;
		text.color = pColor;
		StartCoroutine (animRoutine ());
	}

	IEnumerator animRoutine ()
	{
		transform.localScale = Vector3.zero;
		Methods.scalePopUp (gameObject, 1f, POP_TIME, null);
		yield return new WaitForSeconds (SHOW_TIME);
		// Spawned without a pool, so this removes it.
		this.Recycle ();
	}
}
