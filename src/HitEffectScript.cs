using UnityEngine;
using System.Collections;

/// <summary>
/// A pooled hit flash where a bullet struck. Its children are the effects, each named by its HitEff
/// member; the one shown stays a moment, then the flash goes back to its pool.
/// </summary>
public class HitEffectScript : MonoBehaviour
{
	public enum HitEff { PistolMg }

	const float SHOW_TIME = 0.3f;

	public void show (HitEff effect)
	{
		StartCoroutine (showRoutine (transform.Find (effect.ToString ()).gameObject));
	}

	IEnumerator showRoutine (GameObject effect)
	{
		effect.SetActive (true);
		yield return new WaitForSeconds (SHOW_TIME);
		effect.SetActive (false);
		this.Recycle ();
	}
}
