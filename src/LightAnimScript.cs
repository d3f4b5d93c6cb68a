// The top bar's lights: blinks them a number of times.
using UnityEngine;
using System.Collections;

public class LightAnimScript : MonoBehaviour
{
	public enum AnimationType { Blink }

	private const float BLINK_TIME = 0.15f;

	[SerializeField]
	private GameObject lights;

	/// <summary>
	/// Counts the animations started; a running blink stops once a newer one starts or it is stopped.
	/// </summary>
	private int animId;

	public void playAnimation(AnimationType type, int count)
	{
		stopCurrentAnim();
		StartCoroutine(blink(animId, count));
	}

	public void stopCurrentAnim()
	{
		animId++;
		lights.SetActive(true);
	}

	private IEnumerator blink(int id, int count)
	{
		for(int i = 0; i < count && id == animId; i++)
		{
			lights.SetActive(false);
			yield return new WaitForSeconds(BLINK_TIME);
			if(id != animId)
				yield break;
			lights.SetActive(true);
			yield return new WaitForSeconds(BLINK_TIME);
		}
	}
}
