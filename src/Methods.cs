using System;
using UnityEngine;

/// <summary>
/// Small shared helpers for popups, pulsing objects and sounds.
/// </summary>
public static class Methods
{
	/// <summary>
	/// Grows the object to scale; onComplete (may be null) runs when it is there.
	/// </summary>
	public static void scalePopUp(GameObject go, float scale, float time, Action onComplete)
	{
		LeanTween.scale(go, Vector3.one * scale, time).setEase(LeanTweenType.easeOutBack).setOnComplete(onComplete);
	}

	/// <summary>
	/// Pulses the object between its scale and scale times it until LeanTween.cancel(go) stops it.
	/// </summary>
	public static void scaleUpDownContinuous(GameObject go, float scale = 1.2f, float time = 0.5f, Action onComplete = null)
	{
		LeanTween.scale(go, go.transform.localScale * scale, time).setEase(LeanTweenType.easeInOutSine).setLoopPingPong().setOnComplete(onComplete);
	}

	public static void playSound(AudioSource source)
	{
		source.Play();
	}
}
