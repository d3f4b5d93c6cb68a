// Stands in for the Unity engine's player loop: scenes, frames, script messages, coroutines, Instantiate/Destroy; all engine state lives here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 1f / 30f;

		// What the host typed on the on-screen keyboard; GUI.TextField returns it once set.
		public static string TypedText;
		// Every Debug.Log/print line goes here (one call per message).
		public static Action<string> Log = line => Console.Out.WriteLine(line);
		// Raised once per frame after coroutines and Invokes (plug-ins tick here).
		public static event Action OnFrame;
		// Exceptions thrown by script methods (logged and swallowed, as the engine does).
		public static readonly List<Exception> Exceptions = new List<Exception>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
		internal static string pendingLevel, loadedLevel = "";
		internal static double time;
		internal static int frame, hold;

		internal class Invocation { public MonoBehaviour owner; public string methodName; public double due; }

		// ---- frames ----

		// One frame: level load, time, Start, Update (then animation events), coroutines, Invokes, OnFrame, 2D triggers, OnGUI, destroys.
		public static void Step ()
		{
			if (pendingLevel != null) LoadPendingLevel();
			frame++;
			time += FrameTime;
			Behaviour[] all = behaviours.ToArray();
			foreach (Behaviour b in all) if (b.live && !b.started) { b.started = true; Message(b, "Start"); }
			foreach (Behaviour b in all) if (b.live && b.started) Message(b, "Update");
			foreach (Behaviour b in all) { Animation a = b as Animation; if ((object)a != null && a.live) a.Tick(FrameTime); }
			foreach (Coroutine c in coroutines.ToArray()) if (!c.done && c.Ready()) c.Resume();
			coroutines.RemoveAll(c => c.done);
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.due > time + 1e-5 || !invokes.Remove(i)) continue;
				if (!i.owner.destroyed) Call(i.owner, i.methodName, null, 0, true);
			}
			OnFrame?.Invoke();
			Triggers();
			foreach (Behaviour b in behaviours.ToArray()) if (b.live) Message(b, "OnGUI");
			while (destroyQueue.Count > 0) { Object o = destroyQueue[0]; destroyQueue.RemoveAt(0); DestroyNow(o); }
		}

		// Steps frames for that much game time. While a WWW is pending it sleeps ~1 ms a frame so HTTP can finish.
		public static void Run (float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int n = 0; n < frames; n++) { Step(); if (WWW.pending > 0) System.Threading.Thread.Sleep(1); }
		}

		// Steps frames until done() or maxGameSeconds of game time; returns done().
		public static bool RunUntil (Func<bool> done, float maxGameSeconds)
		{
			double end = time + maxGameSeconds - 1e-5;
			while (!done() && time < end) { Step(); if (WWW.pending > 0) System.Threading.Thread.Sleep(1); }
			return done();
		}

		// Sends OnApplicationPause(paused) to every active script.
		public static void ApplicationPause (bool paused)
		{
			foreach (Behaviour b in behaviours.ToArray()) if (b.go.activeInHierarchy && !b.destroyed) Call(b, "OnApplicationPause", paused, 1, false);
		}

		// Destroys every object and clears time, coroutines, PlayerPrefs and the typed text (registered scenes stay).
		public static void Reset ()
		{
			foreach (GameObject go in objects.ToArray()) if ((object)go.transform.parentTr == null) DestroyNow(go);
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); prefs.Clear(); touching.Clear(); Exceptions.Clear();
			pendingLevel = null; loadedLevel = ""; TypedText = null; time = 0; frame = 0; hold = 0;
			GUI.skin = new GUISkin();
		}

		// ---- scenes ----

		static void LoadPendingLevel ()
		{
			string name = pendingLevel;
			pendingLevel = null;
			Action build;
			if (!scenes.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' couldn't be loaded (not registered)"); return; }
			foreach (GameObject go in objects.ToArray()) if ((object)go.transform.parentTr == null && !go.dontDestroy && !go.destroyed) DestroyNow(go);
			loadedLevel = name;
			hold++;
			try { build(); } finally { hold--; }
			Refresh(behaviours.ToArray());
		}

		// The object at a path of names from a scene root ("UIRoot/TopBar/Coins", a leading "/" allowed); active or not.
		public static GameObject Find (string path)
		{
			string[] parts = path.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject go in objects)
			{
				if (go.destroyed || (object)go.transform.parentTr != null || go.objectName != parts[0]) continue;
				if (parts.Length == 1) return go;
				Transform t = go.transform.Find(parts[1]);
				if ((object)t != null) return t.go;
			}
			return null;
		}

		// The active objects under path (all scene roots when empty), indented, with each component's HostInfo.
		public static string Describe (string path)
		{
			StringBuilder sb = new StringBuilder();
			if (string.IsNullOrEmpty(path) || path == "/")
			{
				foreach (GameObject go in objects.ToArray()) if (!go.destroyed && (object)go.transform.parentTr == null) Describe(go, 0, sb);
			}
			else
			{
				GameObject go = Find(path);
				if ((object)go == null) return "(no object at " + path + ")";
				if (!go.activeInHierarchy) return path + " (inactive)";
				Describe(go, 0, sb);
			}
			return sb.ToString();
		}
		static void Describe (GameObject go, int depth, StringBuilder sb)
		{
			if (!go.activeInHierarchy) return;
			sb.Append(' ', depth * 2).Append(go.objectName);
			foreach (Component c in go.components) { string info = c.HostInfo; if (info != null) sb.Append("  ").Append(info); }
			sb.AppendLine();
			foreach (Transform child in go.transform.children) Describe(child.go, depth + 1, sb);
		}

		// ---- lifecycle ----

		internal static List<Behaviour> BehavioursUnder (GameObject go)
		{
			List<GameObject> gos = new List<GameObject>();
			Collect(go.transform, gos);
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject g in gos) foreach (Component c in g.components) if (c is Behaviour) list.Add((Behaviour)c);
			return list;
		}
		static void Collect (Transform t, List<GameObject> list)
		{
			list.Add(t.go);
			foreach (Transform child in t.children) Collect(child, list);
		}

		// Brings the behaviours' state in line with their object's activity: OnDisable, then Awake, then OnEnable.
		internal static void Refresh (IList<Behaviour> list)
		{
			if (hold > 0) return;
			foreach (Behaviour b in list)
			{
				if (!b.live || ShouldLive(b)) continue;
				b.live = false;
				if (b.destroyed || !b.go.activeInHierarchy) StopCoroutines(b as MonoBehaviour, c => true);
				Message(b, "OnDisable");
			}
			foreach (Behaviour b in list)
				if (!b.awoken && !b.destroyed && b.go.activeInHierarchy) { b.awoken = true; Message(b, "Awake"); }
			foreach (Behaviour b in list)
				if (!b.live && b.awoken && ShouldLive(b)) { b.live = true; Message(b, "OnEnable"); }
		}
		static bool ShouldLive (Behaviour b) { return !b.destroyed && b.enabledFlag && b.go.activeInHierarchy; }

		// OnDisable then OnDestroy run while the objects still compare unequal to null, as in Unity.
		internal static void DestroyNow (Object o)
		{
			if ((object)o == null || o.destroyed) return;
			GameObject go = o as GameObject;
			if ((object)go == null && o is Transform) go = ((Transform)o).go;
			if ((object)go == null)
			{
				Component c = o as Component;
				if ((object)c != null) { if (c is Behaviour) Release(new List<Behaviour> { (Behaviour)c }); c.go.components.Remove(c); }
				o.destroyed = true;
				return;
			}
			List<GameObject> gos = new List<GameObject>();
			Collect(go.transform, gos);
			Release(BehavioursUnder(go));
			foreach (GameObject g in gos) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; objects.Remove(g); }
			if ((object)go.transform.parentTr != null) go.transform.parentTr.children.Remove(go.transform);
		}
		static void Release (List<Behaviour> list)
		{
			foreach (Behaviour b in list)
			{
				StopCoroutines(b as MonoBehaviour, c => true);
				if (b.live) { b.live = false; Message(b, "OnDisable"); }
			}
			foreach (Behaviour b in list) { if (b.awoken) Message(b, "OnDestroy"); b.destroyed = true; behaviours.Remove(b); }
			invokes.RemoveAll(i => list.Contains(i.owner));
		}

		// ---- messages ----

		static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();

		// The most derived declaration of name (private too): with a value, a one-parameter method that takes it, else a parameterless one.
		internal static MethodInfo FindMethod (Type type, string name, Type argType, int argCount)
		{
			var key = (type, name, argCount == 0 ? null : argType);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (int pass = argCount; pass >= 0 && found == null; pass--)
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && found == null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name != name || m.IsGenericMethodDefinition) continue;
						ParameterInfo[] ps = m.GetParameters();
						if (ps.Length != pass) continue;
						if (pass == 1 && !ps[0].ParameterType.IsAssignableFrom(argType)) continue;
						found = m;
						break;
					}
			methods[key] = found;
			return found;
		}

		// Calls a script method by name; an exception is logged (and kept in Exceptions) as the engine does. Returns the method's result.
		internal static object Call (Component target, string name, object value, int argCount, bool startRoutine)
		{
			MethodInfo m = FindMethod(target.GetType(), name, value?.GetType(), argCount);
			if (m == null) return null;
			return Invoke(target, m, m.GetParameters().Length == 1 ? new[] { value } : null, startRoutine);
		}
		internal static object Invoke (Component target, MethodInfo m, object[] args, bool startRoutine)
		{
			object result = null;
			try { result = m.Invoke(target, args); }
			catch (TargetInvocationException e) { Exceptions.Add(e.InnerException); Debug.LogError(target.GetType().Name + "." + m.Name + ": " + e.InnerException); }
			IEnumerator routine = result as IEnumerator;
			MonoBehaviour mb = target as MonoBehaviour;
			if (routine != null && (object)mb != null && !startRoutine) StartCoroutine(mb, routine, null);
			return result;
		}
		// Engine messages (Awake, Start, Update...): an IEnumerator Start runs as a coroutine.
		static void Message (Behaviour b, string name) { Call(b, name, null, 0, false); }

		// SendMessage to every MonoBehaviour of an active object; true when a receiver was found.
		internal static bool Send (GameObject go, string name, object value, int argCount)
		{
			if (go.destroyed || !go.activeInHierarchy) return false;
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				if (FindMethod(c.GetType(), name, value?.GetType(), argCount) == null) continue;
				received = true;
				Call(c, name, value, argCount, false);
			}
			return received;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (!owner.go.activeInHierarchy || owner.destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, methodName = methodName };
			c.routines.Push(routine);
			coroutines.Add(c);
			c.Resume();
			return c;
		}
		internal static void StopCoroutines (MonoBehaviour owner, Predicate<Coroutine> match)
		{
			if ((object)owner == null) return;
			foreach (Coroutine c in coroutines) if (ReferenceEquals(c.owner, owner) && match(c)) c.done = true;
		}

		// ---- 2D triggers ----

		// Sends OnTriggerEnter2D to both sides when two active box colliders start overlapping.
		static void Triggers ()
		{
			List<BoxCollider2D> boxes = new List<BoxCollider2D>();
			foreach (Behaviour b in behaviours) { BoxCollider2D box = b as BoxCollider2D; if ((object)box != null && box.live) boxes.Add(box); }
			HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
					if (boxes[i].Overlaps(boxes[j])) now.Add((boxes[i], boxes[j]));
			HashSet<(BoxCollider2D, BoxCollider2D)> before = touching;
			touching = now;
			foreach (var pair in now)
			{
				if (before.Contains(pair)) continue;
				if (pair.Item1.live && pair.Item2.live) Send(pair.Item1.go, "OnTriggerEnter2D", pair.Item2, 1);
				if (pair.Item1.live && pair.Item2.live) Send(pair.Item2.go, "OnTriggerEnter2D", pair.Item1, 1);
			}
		}

		// ---- Instantiate ----

		// Deep clone of the object's tree: components and their fields (engine ones all, scripts' serialized ones), references into the tree remapped.
		internal static Object Clone (Object original)
		{
			GameObject src = original as GameObject ?? (original as Component)?.go;
			if ((object)src == null) return original.Copy();
			Dictionary<object, object> map = new Dictionary<object, object>();
			hold++;
			GameObject root;
			try
			{
				root = CloneTree(src, map);
				foreach (var pair in map) if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
				root.objectName = src.objectName + "(Clone)";
				root.transform.localPosition = src.transform.position;
			}
			finally { hold--; }
			Refresh(BehavioursUnder(root));
			return (Object)map[original];
		}
		static GameObject CloneTree (GameObject src, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.objectName);
			go.tag = src.tag; go.activeFlag = src.activeFlag;
			map[src] = go;
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			t.localPosition = st.localPosition; t.localScale = st.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				Behaviour b = copy as Behaviour;
				if ((object)b != null) b.enabledFlag = ((Behaviour)c).enabledFlag;
				map[c] = copy;
			}
			foreach (Transform child in st.children)
			{
				GameObject cc = CloneTree(child.go, map);
				cc.transform.parentTr = t;
				t.children.Add(cc.transform);
			}
			return go;
		}
		static readonly Assembly engine = typeof(Object).Assembly;
		static void CopyFields (object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (t.Assembly != engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					f.SetValue(to, CloneValue(f.GetValue(from), map, t.Assembly == engine));
				}
		}
		// Objects map to their clone (or stay shared); lists, arrays and [Serializable] classes are copied.
		static object CloneValue (object value, Dictionary<object, object> map, bool engineOwned)
		{
			object mapped;
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
			if (map.TryGetValue(value, out mapped)) return mapped;
			Type type = value.GetType();
			if (value is Object || type.IsValueType) return value;
			if (type.IsArray)
			{
				Array a = (Array)value, copy = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map, engineOwned), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)value, copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list) copy.Add(CloneValue(item, map, engineOwned));
				return copy;
			}
			if (engineOwned || !type.IsDefined(typeof(SerializableAttribute), false)) return value;
			object clone = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			for (Type t = type; t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(clone, f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType) ? null : CloneValue(f.GetValue(value), map, false));
			return clone;
		}
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string loadedLevelName { get { return Host.loadedLevel; } }

		// The host registers a scene builder under the scene's name.
		public static void RegisterScene (string name, Action build) { Host.scenes[name] = build; }
		// The load happens at the start of the next frame.
		public static void LoadLevel (string name) { Host.pendingLevel = name; }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
}
