// Moves its object to one of a list of local positions, by a tween or at once.
using UnityEngine;

public class AnimateTweenUsingPositionArray : MonoBehaviour
{
	public Vector3[] positions;
	public float time = 0.5f;

	/// <summary>
	/// With animate false the object jumps there; delay holds the tween back that many seconds.
	/// </summary>
	public void MoveToPostion(int index, bool animate = true, float delay = 0f)
	{
		LeanTween.cancel(gameObject);
		if(animate)
			LeanTween.moveLocal(gameObject, positions[index], time).setDelay(delay).setEase(LeanTweenType.easeOutBack);
		else
			transform.localPosition = positions[index];
	}
}
