// Stands in for the Unity engine's legacy Animation: a clip is a length plus events (a method name at a time), sent like SendMessage while it plays.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
		public float floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;

		public AnimationEvent () { }
		// The argument goes to the parameter of its type (string, float, int or Object).
		public AnimationEvent (float time, string functionName, object arg = null)
		{
			this.time = time; this.functionName = functionName;
			if (arg is string) stringParameter = (string)arg;
			else if (arg is float) floatParameter = (float)arg;
			else if (arg is int) intParameter = (int)arg;
			else if (arg is Object) objectReferenceParameter = (Object)arg;
		}
	}

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		readonly List<AnimationEvent> eventList = new List<AnimationEvent>();

		public AnimationClip () { }
		public AnimationClip (string name, float length, params AnimationEvent[] events)
		{
			this.name = name; this.length = length;
			foreach (AnimationEvent e in events) AddEvent(e);
		}
		public AnimationEvent[] events { get { return eventList.ToArray(); } }
		public void AddEvent (AnimationEvent e) { eventList.Add(e); eventList.Sort((a, b) => a.time.CompareTo(b.time)); }
	}

	public class AnimationState
	{
		internal float fired = -1;
		public AnimationClip clip;
		public float time;
		public float speed = 1;
		public WrapMode wrapMode;
		public string name { get { return clip.name; } }
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return length > 0 ? time / length : 1; } set { time = value * length; } }
	}

	public class Animation : Behaviour
	{
		List<AnimationClip> clips = new List<AnimationClip>();
		[NonSerialized] Dictionary<string, AnimationState> states;
		[NonSerialized] AnimationState playing;
		[NonSerialized] int plays;
		// The default clip (the first one added when not set).
		public AnimationClip clip;
		// When on, the default clip plays whenever the object becomes active (Unity's default).
		public bool playAutomatically = true;
		public WrapMode wrapMode;

		// Adds a clip for the host: AddClip("UserHit1", 1.2f, new AnimationEvent(1.2f, "OnHitComplete")).
		public AnimationClip AddClip (string name, float length, params AnimationEvent[] events)
		{
			AnimationClip c = new AnimationClip(name, length, events);
			AddClip(c, name);
			return c;
		}
		public void AddClip (AnimationClip clip, string newName)
		{
			if (clip.name != newName) { clip = (AnimationClip)clip.Copy(); clip.name = newName; }
			clips.RemoveAll(c => c.name == newName);
			clips.Add(clip);
			states = null;
			if ((object)this.clip == null) this.clip = clip;
		}
		public int GetClipCount () { return clips.Count; }

		public AnimationState this[string name] { get { return State(name); } }
		AnimationState State (string name)
		{
			if (states == null)
			{
				states = new Dictionary<string, AnimationState>();
				foreach (AnimationClip c in clips) states[c.name] = new AnimationState { clip = c };
			}
			AnimationState s;
			return name != null && states.TryGetValue(name, out s) ? s : null;
		}

		public bool isPlaying { get { return playing != null; } }
		public bool IsPlaying (string name) { return playing != null && playing.name == name; }
		public bool Play () { return (object)clip != null && Play(clip.name); }
		public bool Play (PlayMode mode) { return Play(); }
		public bool Play (string animation, PlayMode mode) { return Play(animation); }
		// Plays a clip from its start, stopping the one that played.
		public bool Play (string animation)
		{
			AnimationState s = State(animation);
			if (s == null) { Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found! (" + name + ")"); return false; }
			s.time = 0; s.fired = -1;
			playing = s;
			plays++;
			return true;
		}
		public bool CrossFade (string animation) { return Play(animation); }
		public bool CrossFade (string animation, float fadeLength) { return Play(animation); }
		public void Stop () { if (playing != null) playing.time = 0; playing = null; }
		public void Stop (string name) { if (IsPlaying(name)) Stop(); }
		public void Rewind () { if (playing != null) { playing.time = 0; playing.fired = -1; } }

		void OnEnable () { if (playAutomatically && playing == null && (object)clip != null) Play(); }
		void OnDisable () { playing = null; }

		// Advances the playing clip and sends the events whose time has passed.
		internal void Tick (float dt)
		{
			AnimationState s = playing;
			if (s == null) return;
			s.time += dt * s.speed;
			WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : s.clip.wrapMode != WrapMode.Default ? s.clip.wrapMode : wrapMode;
			float len = s.length;
			while (mode == WrapMode.Loop && len > 0 && s.time >= len)
			{
				if (!Fire(s, len)) return;
				s.time -= len; s.fired = -1;
			}
			if (!Fire(s, Math.Min(s.time, len))) return;
			if (s.time >= len && mode != WrapMode.Loop && mode != WrapMode.ClampForever) { s.time = 0; playing = null; }
		}
		bool Fire (AnimationState s, float to)
		{
			int play = plays;
			foreach (AnimationEvent e in s.clip.events)
			{
				if (e.time <= s.fired || e.time > to) continue;
				s.fired = e.time;
				Send(e, s.clip);
				if (playing != s || plays != play || destroyed || !live) return false;
			}
			s.fired = to;
			return true;
		}
		void Send (AnimationEvent e, AnimationClip c)
		{
			bool received = false;
			foreach (Component target in gameObject.components.ToArray())
			{
				if (!(target is MonoBehaviour)) continue;
				MethodInfo m = Host.FindMethod(target.GetType(), e.functionName, typeof(AnimationEvent), 1);
				if (m == null) m = FindOneParameter(target.GetType(), e.functionName);
				if (m == null) continue;
				received = true;
				ParameterInfo[] ps = m.GetParameters();
				object arg = null;
				if (ps.Length == 1)
				{
					Type t = ps[0].ParameterType;
					arg = t == typeof(string) ? e.stringParameter : t == typeof(float) ? e.floatParameter : t == typeof(int) ? (object)e.intParameter
						: t == typeof(AnimationEvent) ? e : e.objectReferenceParameter;
				}
				Host.Invoke(target, m, ps.Length == 1 ? new[] { arg } : null, false);
			}
			if (!received) Debug.LogError("AnimationEvent '" + e.functionName + "' on animation '" + c.name + "' has no receiver! (" + name + ")");
		}
		static MethodInfo FindOneParameter (Type type, string name)
		{
			for (Type t = type; (object)t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == 1) return m;
			return null;
		}
	}
}
