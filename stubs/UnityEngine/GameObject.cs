// Stands in for the Unity engine's GameObject and Transform (the object tree; nothing is drawn).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true, dontDestroy;
		readonly Transform tr;

		public string tag = "Untagged";
		public int layer;

		public GameObject () : this("New Game Object") { }
		public GameObject (string name, params Type[] components)
		{
			objectName = name;
			tr = new Transform();
			Attach(tr);
			Host.objects.Add(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy { get { return activeFlag && ((object)tr.parentTr == null || tr.parentTr.go.activeInHierarchy); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		// Activating runs Awake/OnEnable on the subtree's behaviours (held back while a scene builds); deactivating runs OnDisable and stops their coroutines.
		public void SetActive (bool value)
		{
			if (activeFlag == value) return;
			activeFlag = value;
			Host.Refresh(Host.BehavioursUnder(this));
		}
		public bool CompareTag (string tag) { return this.tag == tag; }

		internal void Attach (Component c)
		{
			c.go = this;
			components.Add(c);
			Behaviour b = c as Behaviour;
			if ((object)b != null) Host.behaviours.Add(b);
		}
		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent (Type type)
		{
			if (type == typeof(Transform)) return tr;
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Behaviour b = c as Behaviour;
			if ((object)b != null) Host.Refresh(new List<Behaviour> { b });
			return c;
		}

		public T GetComponent<T> () { foreach (Component c in components) if (c is T) return (T)(object)c; return default(T); }
		public Component GetComponent (Type type) { foreach (Component c in components) if (type.IsInstanceOfType(c)) return c; return null; }
		public T[] GetComponents<T> () { List<T> list = new List<T>(); foreach (Component c in components) if (c is T) list.Add((T)(object)c); return list.ToArray(); }
		public T GetComponentInChildren<T> () { T[] all = GetComponentsInChildren<T>(false); return all.Length > 0 ? all[0] : default(T); }
		public T[] GetComponentsInChildren<T> () { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T> (bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(tr, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T> (Transform t, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !t.go.activeInHierarchy) return;
			foreach (Component c in t.go.components) if (c is T) list.Add((T)(object)c);
			foreach (Transform child in t.children) Collect(child, includeInactive, list);
		}

		// Calls the named method on every MonoBehaviour of this (active) object, private ones too.
		public void SendMessage (string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage (string methodName, object value, SendMessageOptions options)
		{
			if (!Host.Send(this, methodName, value, value == null ? 0 : 1) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}
		public void BroadcastMessage (string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage (string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in Array.ConvertAll(GetComponentsInChildren<Transform>(), t => t.go)) received |= Host.Send(go, methodName, value, value == null ? 0 : 1);
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver! (" + name + ")");
		}

		// An active object by name, or by path of names from a root ("a/b").
		public static GameObject Find (string name)
		{
			GameObject go = name.Contains("/") ? Host.Find(name) : Host.objects.Find(o => !o.destroyed && o.name == name && o.activeInHierarchy);
			return (object)go != null && go.activeInHierarchy ? go : null;
		}
		public static GameObject FindWithTag (string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag (string tag) { GameObject[] all = FindGameObjectsWithTag(tag); return all.Length > 0 ? all[0] : null; }
		public static GameObject[] FindGameObjectsWithTag (string tag) { return Host.objects.FindAll(o => !o.destroyed && o.tag == tag && o.activeInHierarchy).ToArray(); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTr;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		// Setting the parent keeps the world position and scale, as in Unity; SetParent(p, false) keeps the local values.
		public Transform parent { get { return parentTr; } set { SetParent(value, true); } }
		public void SetParent (Transform p) { SetParent(p, true); }
		public void SetParent (Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, parentTr)) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if ((object)parentTr != null) parentTr.children.Remove(this);
			parentTr = p;
			if ((object)p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				Vector3 ps = (object)p != null ? p.lossyScale : Vector3.one;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
				rotation = rot;
				position = pos;
			}
			Host.Refresh(Host.BehavioursUnder(go));
		}
		static float Div (float a, float b) { return b == 0 ? a : a / b; }

		public Transform root { get { Transform t = this; while ((object)t.parentTr != null) t = t.parentTr; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children[index]; }
		public int GetSiblingIndex () { return (object)parentTr == null ? 0 : parentTr.children.IndexOf(this); }
		public IEnumerator GetEnumerator () { return children.ToArray().GetEnumerator(); }
		public bool IsChildOf (Transform p) { for (Transform t = this; (object)t != null; t = t.parentTr) if (t == p) return true; return false; }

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
		public Quaternion rotation
		{
			get { return (object)parentTr == null ? localRotation : parentTr.rotation * localRotation; }
			set { localRotation = (object)parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value; }
		}
		public Vector3 position
		{
			get { return (object)parentTr == null ? localPosition : parentTr.position + parentTr.rotation * Vector3.Scale(parentTr.lossyScale, localPosition); }
			set
			{
				if ((object)parentTr == null) { localPosition = value; return; }
				Vector3 v = Quaternion.Inverse(parentTr.rotation) * (value - parentTr.position), s = parentTr.lossyScale;
				localPosition = new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
			}
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		// Moves along the object's own axes (Space.Self).
		public void Translate (Vector3 translation) { position = position + rotation * translation; }
		public void Translate (float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Rotate (Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
		public void Rotate (float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public Vector3 TransformPoint (Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
	}
}
