// Stands in for the Unity engine's object model: Object, Component, Behaviour, MonoBehaviour and their script calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal string objectName = "";
		internal bool destroyed;
		int id = ++nextId;

		public string name
		{
			get { Component c = this as Component; return (object)c != null && (object)c.go != null ? c.go.objectName : objectName; }
			set { Component c = this as Component; if ((object)c != null && (object)c.go != null) c.go.objectName = value; else objectName = value; }
		}
		internal Object Copy () { Object o = (Object)MemberwiseClone(); o.id = ++nextId; return o; }
		public override string ToString () { return name + " (" + GetType().Name + ")"; }
		public override bool Equals (object other) { return base.Equals(other); }
		public override int GetHashCode () { return id; }

		// Unity compares destroyed objects equal to null.
		public static bool operator == (Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }

		public static Object Instantiate (Object original) { return Host.Clone(original); }
		public static void Destroy (Object obj) { if ((object)obj != null) Host.destroyQueue.Add(obj); }
		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if ((object)go != null) go.transform.root.gameObject.dontDestroy = true;
		}
		// The first component of type T on an active object.
		public static T FindObjectOfType<T> () where T : Object
		{
			foreach (GameObject go in Host.objects)
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components) if (c is T) return (T)(object)c;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Collider collider { get { return go.collider; } }
		public Renderer renderer { get { return go.renderer; } }
		// What the host's "show" prints for this component (null: nothing).
		public virtual string HostInfo { get { return null; } }

		public T GetComponent<T> () { return go.GetComponent<T>(); }
		public void SendMessage (string methodName) { go.SendMessage(methodName); }
		public void SendMessage (string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage (string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true, awoken, live, started;

		// Turning a behaviour off calls its OnDisable and stops its Update; on again calls OnEnable.
		public bool enabled
		{
			get { return enabledFlag; }
			set { if (enabledFlag == value) return; enabledFlag = value; Host.Refresh(new List<Behaviour> { this }); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print (object message) { Debug.Log(message); }

		public Coroutine StartCoroutine (IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }
		// Starts a parameterless IEnumerator method (private too) of this script by name.
		public Coroutine StartCoroutine (string methodName)
		{
			IEnumerator routine = Host.Call(this, methodName, null, 0, true) as IEnumerator;
			if (routine == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Host.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine (string methodName) { Host.StopCoroutines(this, c => c.methodName == methodName); }

		// Calls a parameterless method (private too) of this script by name after time seconds.
		public void Invoke (string methodName, float time)
		{
			Host.invokes.Add(new Host.Invocation { owner = this, methodName = methodName, due = Host.time + time });
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
