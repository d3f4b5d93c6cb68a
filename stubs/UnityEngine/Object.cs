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
		public int GetInstanceID () { return id; }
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
		public static implicit operator bool (Object o) { return !(o == null); }

		public static Object Instantiate (Object original) { return Host.Clone(original, null, null); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return Host.Clone(original, position, rotation); }
		public static void Destroy (Object obj) { if ((object)obj != null) Host.destroyQueue.Add(obj); }
		public static void Destroy (Object obj, float t) { if ((object)obj != null) Host.invokes.Add(new Host.Invocation { destroy = obj, due = Host.time + t }); }
		public static void DestroyImmediate (Object obj) { Host.DestroyNow(obj); }
		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if ((object)go != null) go.transform.root.gameObject.dontDestroy = true;
		}
		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType (Type type) { Object[] all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
		public static T[] FindObjectsOfType<T> () where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
		public static Object[] FindObjectsOfType (Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Host.objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Collider collider { get { return go.collider; } }
		public Collider2D collider2D { get { return go.collider2D; } }
		public Renderer renderer { get { return go.renderer; } }
		public Animation animation { get { return go.animation; } }
		public AudioSource audio { get { return go.audio; } }
		public ParticleSystem particleSystem { get { return go.particleSystem; } }
		// What the host's "show" prints for this component (null: nothing).
		public virtual string HostInfo { get { return null; } }

		public bool CompareTag (string tag) { return go.tag == tag; }
		public T GetComponent<T> () { return go.GetComponent<T>(); }
		public Component GetComponent (Type type) { return go.GetComponent(type); }
		public T[] GetComponents<T> () { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T> () { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T> () { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage (string methodName) { go.SendMessage(methodName); }
		public void SendMessage (string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage (string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
		public void BroadcastMessage (string methodName) { go.BroadcastMessage(methodName); }
		public void BroadcastMessage (string methodName, object value, SendMessageOptions options) { go.BroadcastMessage(methodName, value, options); }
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
		public bool isActiveAndEnabled { get { return live; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print (object message) { Debug.Log(message); }

		public Coroutine StartCoroutine (IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine (string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine (string methodName, object value)
		{
			object result = Host.Call(this, methodName, value, value == null ? 0 : 1, true);
			IEnumerator routine = result as IEnumerator;
			if (routine == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Host.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine (string methodName) { Host.StopCoroutines(this, c => c.methodName == methodName); }
		public void StopCoroutine (IEnumerator routine) { Host.StopCoroutines(this, c => c.routines.Count > 0 && c.routines.ToArray()[c.routines.Count - 1] == routine); }
		public void StopCoroutine (Coroutine routine) { Host.StopCoroutines(this, c => c == routine); }
		public void StopAllCoroutines () { Host.StopCoroutines(this, c => true); }

		public void Invoke (string methodName, float time) { InvokeRepeating(methodName, time, 0); }
		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{
			Host.invokes.Add(new Host.Invocation { owner = this, methodName = methodName, due = Host.time + time, repeat = repeatRate });
		}
		public void CancelInvoke () { Host.invokes.RemoveAll(i => ReferenceEquals(i.owner, this)); }
		public void CancelInvoke (string methodName) { Host.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.methodName == methodName); }
		public bool IsInvoking () { return Host.invokes.Exists(i => ReferenceEquals(i.owner, this)); }
		public bool IsInvoking (string methodName) { return Host.invokes.Exists(i => ReferenceEquals(i.owner, this) && i.methodName == methodName); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { public RequireComponent (Type type) { } }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
