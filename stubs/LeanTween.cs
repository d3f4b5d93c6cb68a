// Stands in for the LeanTween tweening plug-in: tweens run on the engine stand-in's frame clock (Host.OnFrame, by Time.deltaTime).
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeInOutSine, easeOutBack }

// One running tween; the setters chain.
public class LTDescr
{
	public GameObject gameObject;
	internal float delay, time, passed;
	internal int addedFrame;
	internal bool pingPong, started, backwards; // pingPong: runs until cancelled
	internal LeanTweenType ease = LeanTweenType.linear;
	internal Action start; // reads the start value once the delay is over
	internal Action<float> apply; // sets the value for an eased ratio (0 = start, 1 = end)
	internal Action onComplete;

	public LTDescr setEase (LeanTweenType easeType) { ease = easeType; return this; }
	public LTDescr setDelay (float delay) { this.delay = delay; return this; }
	public LTDescr setOnComplete (Action onComplete) { this.onComplete = onComplete; return this; }
	// Goes to the end and back until cancelled.
	public LTDescr setLoopPingPong () { pingPong = true; return this; }

	internal void Apply (float ratio)
	{
		float e = ratio >= 1 ? 1 : LeanTween.Ease (ease, ratio);
		apply (backwards ? 1 - e : e);
	}
}

public static class LeanTween
{
	const float Epsilon = 0.0001f;
	static List<LTDescr> tweens = new List<LTDescr> ();

	public static LTDescr moveLocal (GameObject gameObject, Vector3 to, float time)
	{
		Transform t = gameObject.transform;
		Vector3 from = Vector3.zero;
		return Add (gameObject, time, () => from = t.localPosition, r => t.localPosition = Lerp (from, to, r));
	}

	public static LTDescr scale (GameObject gameObject, Vector3 to, float time)
	{
		Transform t = gameObject.transform;
		Vector3 from = Vector3.zero;
		return Add (gameObject, time, () => from = t.localScale, r => t.localScale = Lerp (from, to, r));
	}

	public static LTDescr scaleX (GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		float from = 0;
		return Add (gameObject, time, () => from = t.localScale.x, r => {
			Vector3 s = t.localScale;
			s.x = Lerp (from, to, r);
			t.localScale = s;
		});
	}

	// Drops every tween of the object at once, without their onComplete.
	public static void cancel (GameObject gameObject)
	{
		tweens.RemoveAll (d => ReferenceEquals (d.gameObject, gameObject));
	}

	static LTDescr Add (GameObject gameObject, float time, Action start, Action<float> apply)
	{
		LTDescr d = new LTDescr ();
		d.gameObject = gameObject;
		d.time = time;
		d.start = start;
		d.apply = apply;
		d.addedFrame = Time.frameCount;
		tweens.Add (d);
		Host.OnFrame -= Tick;
		Host.OnFrame += Tick;
		return d;
	}

	// One frame: each tween advances by Time.deltaTime (not in the frame it was added), ends exactly on its
	// value after delay + time, then calls its onComplete. Tweens of destroyed objects are dropped.
	static void Tick ()
	{
		foreach (LTDescr d in tweens.ToArray ()) {
			if (!tweens.Contains (d))
				continue;
			if (d.gameObject == null) {
				tweens.Remove (d);
				continue;
			}
			if (d.addedFrame == Time.frameCount)
				continue;
			d.passed += Time.deltaTime;
			if (d.passed < d.delay - Epsilon)
				continue;
			if (!d.started) {
				d.started = true;
				d.start ();
			}
			float ratio = d.time <= 0 ? 1 : (d.passed - d.delay) / d.time;
			if (ratio < 1 - Epsilon) {
				d.Apply (ratio);
				continue;
			}
			d.Apply (1);
			if (d.pingPong) {
				d.passed = d.delay;
				d.backwards = !d.backwards;
				continue;
			}
			tweens.Remove (d);
			if (d.onComplete != null)
				d.onComplete ();
		}
		if (tweens.Count == 0)
			Host.OnFrame -= Tick;
	}

	internal static float Ease (LeanTweenType ease, float r)
	{
		const float s = 1.70158f;
		switch (ease) {
		case LeanTweenType.easeInOutSine: return (float)(1 - Math.Cos (Math.PI * r)) / 2;
		case LeanTweenType.easeOutBack: r -= 1; return r * r * ((s + 1) * r + s) + 1;
		default: return r;
		}
	}

	// a at 0, exactly b at 1, beyond at other ratios (for the overshoot of the back eases).
	static float Lerp (float a, float b, float r) { return a * (1 - r) + b * r; }
	static Vector3 Lerp (Vector3 a, Vector3 b, float r) { return new Vector3 (Lerp (a.x, b.x, r), Lerp (a.y, b.y, r), Lerp (a.z, b.z, r)); }
}
