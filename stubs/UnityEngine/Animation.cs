// Stands in for the Unity engine's legacy Animation: a clip is a length plus events (a method name at a time), sent like SendMessage while it plays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time;
		public string functionName;

		public AnimationEvent (float time, string functionName) { this.time = time; this.functionName = functionName; }
	}

	public class AnimationClip : Object
	{
		public float length;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
	}

	public class Animation : Behaviour
	{
		List<AnimationClip> clips = new List<AnimationClip>();
		[NonSerialized] AnimationClip playing;
		[NonSerialized] float time, fired;
		[NonSerialized] int plays;
		// The default clip for Play() (the first one added when not set).
		public AnimationClip clip;

		// For the host, as the inspector would set it: AddClip("UserHit1", 0.8f, new AnimationEvent(0.8f, "OnHitComplete")).
		public AnimationClip AddClip (string name, float length, params AnimationEvent[] events)
		{
			AnimationClip c = new AnimationClip { name = name, length = length };
			c.events.AddRange(events);
			c.events.Sort((a, b) => a.time.CompareTo(b.time));
			clips.RemoveAll(old => old.name == name);
			clips.Add(c);
			if ((object)clip == null) clip = c;
			return c;
		}

		public bool isPlaying { get { return (object)playing != null; } }
		public bool Play () { return (object)clip != null && Play(clip.name); }
		// Plays a clip from its start, stopping the one that played.
		public bool Play (string animation)
		{
			AnimationClip c = clips.Find(k => k.name == animation);
			if ((object)c == null) { Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found! (" + name + ")"); return false; }
			playing = c; time = 0; fired = -1; plays++;
			return true;
		}
		public void Stop () { playing = null; }

		// The default clip plays whenever the object becomes active (Unity's playAutomatically default).
		void OnEnable () { if ((object)playing == null && (object)clip != null) Play(); }
		void OnDisable () { playing = null; }

		// Advances the playing clip and sends the events whose time has passed; it stops at its end.
		internal void Tick (float dt)
		{
			AnimationClip c = playing;
			if ((object)c == null) return;
			time += dt;
			float to = Math.Min(time, c.length);
			int play = plays;
			foreach (AnimationEvent e in c.events)
			{
				if (e.time <= fired || e.time > to) continue;
				fired = e.time;
				if (!Host.Send(gameObject, e.functionName, e, 1)) Debug.LogError("AnimationEvent '" + e.functionName + "' on animation '" + c.name + "' has no receiver! (" + name + ")");
				if (plays != play || (object)playing == null || destroyed || !live) return;
			}
			fired = to;
			if (time >= c.length) playing = null;
		}
	}
}
