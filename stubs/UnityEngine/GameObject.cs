// Stands in for the Unity engine's GameObject and Transform (the object tree, positions and scales; no rotation, nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true, dontDestroy;
		readonly Transform tr;

		public string tag = "Untagged";

		public GameObject (string name)
		{
			objectName = name;
			tr = new Transform();
			Attach(tr);
			Host.objects.Add(this);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy { get { return activeFlag && ((object)tr.parentTr == null || tr.parentTr.go.activeInHierarchy); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		// Activating runs Awake/OnEnable on the subtree's behaviours (held back while a scene builds); deactivating runs OnDisable and stops their coroutines.
		public void SetActive (bool value)
		{
			if (activeFlag == value) return;
			activeFlag = value;
			Host.Refresh(Host.BehavioursUnder(this));
		}

		internal void Attach (Component c)
		{
			c.go = this;
			components.Add(c);
			Behaviour b = c as Behaviour;
			if ((object)b != null) Host.behaviours.Add(b);
		}
		// On an active object (outside a scene build) a new script's Awake and OnEnable run at once.
		public T AddComponent<T> () where T : Component
		{
			if (typeof(T) == typeof(Transform)) return (T)(object)tr;
			T c = (T)Activator.CreateInstance(typeof(T), true);
			Attach(c);
			Behaviour b = c as Behaviour;
			if ((object)b != null) Host.Refresh(new List<Behaviour> { b });
			return c;
		}

		// The first component assignable to T (base classes and interfaces too), or null.
		public T GetComponent<T> () { foreach (Component c in components) if (c is T) return (T)(object)c; return default(T); }

		// Calls the named method on every MonoBehaviour of this (active) object, private ones too.
		public void SendMessage (string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage (string methodName, object value, SendMessageOptions options)
		{
			if (!Host.Send(this, methodName, value, value == null ? 0 : 1) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}
	}

	public class Transform : Component
	{
		internal Transform parentTr;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		// Setting the parent keeps the world position and scale, as in Unity.
		public Transform parent
		{
			get { return parentTr; }
			set
			{
				if (ReferenceEquals(value, parentTr)) return;
				Vector3 pos = position, scale = lossyScale;
				if ((object)parentTr != null) parentTr.children.Remove(this);
				parentTr = value;
				if ((object)value != null) value.children.Add(this);
				Vector3 ps = (object)value != null ? value.lossyScale : Vector3.one;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
				position = pos;
				Host.Refresh(Host.BehavioursUnder(go));
			}
		}
		static float Div (float a, float b) { return b == 0 ? a : a / b; }

		public Transform root { get { Transform t = this; while ((object)t.parentTr != null) t = t.parentTr; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children[index]; }

		// Direct child by name (inactive too), or a path of names "a/b"; null when absent.
		public Transform Find (string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.Find(c => c.go.objectName == part);
				if ((object)t == null) return null;
			}
			return t;
		}
		public Transform FindChild (string name) { return Find(name); }

		public Vector3 lossyScale { get { return (object)parentTr == null ? localScale : Vector3.Scale(parentTr.lossyScale, localScale); } }
		public Vector3 position
		{
			get { return (object)parentTr == null ? localPosition : parentTr.position + Vector3.Scale(parentTr.lossyScale, localPosition); }
			set
			{
				if ((object)parentTr == null) { localPosition = value; return; }
				Vector3 v = value - parentTr.position, s = parentTr.lossyScale;
				localPosition = new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
			}
		}
		// Moves by that much in world units (nothing is rotated here, so the object's own axes are the world's).
		public void Translate (float x, float y, float z) { position = position + new Vector3(x, y, z); }
	}
}
