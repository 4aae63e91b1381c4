/*
 * Unity engine stand-in: the frame loop and the scene's bookkeeping (not a Unity type).
 * One Frame(): the input, mouse messages, Start for new scripts, FixedUpdate, Update, navigation
 * agents, coroutines, LateUpdate, OnGUI, then the objects destroyed this frame go, the level asked
 * for is loaded, and Time advances.
 * A script's exception is logged with Debug.LogError and the frame goes on, as in Unity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();

		static Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static Dictionary<string, Type> types = new Dictionary<string, Type>();
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// What Unity's serializer gives a new script: its serialized arrays, lists (of serializable
		// types) and strings are empty, not null, and its serializable plain classes exist.
		internal static void InitSerializedFields(object target, int depth)
		{
			for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Any))
				{
					if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized || f.GetValue(target) != null) continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(target, string.Empty);
					else if (ft.IsArray && ft.GetArrayRank() == 1) { if (Serialized(ft.GetElementType())) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0)); }
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) { if (Serialized(ft.GetGenericArguments()[0])) f.SetValue(target, Activator.CreateInstance(ft)); }
					else if (depth < 3 && ft.IsClass && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null && !typeof(Delegate).IsAssignableFrom(ft))
					{
						object value = Activator.CreateInstance(ft);
						InitSerializedFields(value, depth + 1);
						f.SetValue(target, value);
					}
				}
		}

		// The element types whose arrays and lists Unity serializes (others stay null).
		static bool Serialized(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsSerializable || (t.IsValueType && t.Namespace == "UnityEngine");
		}

		// What Unity's empty scene holds: a camera tagged MainCamera (unless one persists).
		internal static void NewScene()
		{
			if (Camera.main != null) return;
			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
		}

		// A type by its name, in all loaded assemblies (components first).
		internal static Type FindType(string name)
		{
			Type found;
			if (types.TryGetValue(name, out found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] all;
				try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = Array.FindAll(e.Types, t => t != null); }
				foreach (Type t in all)
					if ((t.Name == name || t.FullName == name) && (found == null || typeof(Component).IsAssignableFrom(t))) found = t;
			}
			if (found != null) types[name] = found;
			return found;
		}

		// A message method with no parameters, declared anywhere from the script's class up to MonoBehaviour.
		static MethodInfo MessageMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!messages.TryGetValue(type, out byName)) messages[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (byName.TryGetValue(name, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethod(name, Any, null, Type.EmptyTypes, null);
			return byName[name] = m;
		}

		internal static MethodInfo FindMethod(Type type, string name, object value)
		{
			MethodInfo none = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Any))
				{
					if (m.Name != name) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0 && none == null) none = m;
					if (ps.Length == 1 && value != null && ps[0].ParameterType.IsInstanceOfType(value)) return m;
					if (ps.Length == 1 && value == null && none == null && !ps[0].ParameterType.IsValueType) none = m;
				}
			return none;
		}

		internal static void CallMessage(MonoBehaviour mb, string name)
		{
			MethodInfo m = MessageMethod(mb.GetType(), name);
			if (m != null) Call(mb, m, null);
		}

		internal static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			if (args == null && m.GetParameters().Length == 1) args = new object[] { null };
			try
			{
				IEnumerator routine = m.Invoke(mb, args) as IEnumerator;
				if (routine != null) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
			catch (Exception e) { LogException(e); }
		}

		internal static void LogException(Exception e)
		{
			string trace = string.Join("\n", Array.FindAll((e.StackTrace ?? "").Split('\n'), l => !l.Contains("System.Reflection.") && !l.Contains("InvokeStub_")));
			// Logged as a plain error message; Unity reports an uncaught script exception with the
			// Exception log type.
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + trace.TrimEnd());
		}

		// Awake, then OnEnable, once the script's object is active in the scene.
		internal static void Wake(MonoBehaviour mb)
		{
			if (mb.m_Awoken) return;
			mb.m_Awoken = true;
			CallMessage(mb, "Awake");
			if (mb.m_Enabled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) CallMessage(mb, "OnEnable");
		}

		static void Hierarchy(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform c in go.transform.m_Children.ToArray()) Hierarchy(c.m_GameObject, list);
		}

		internal static void SetActive(GameObject go, bool value, bool recursive)
		{
			ChangeActivation(go, () =>
			{
				List<GameObject> all = new List<GameObject>();
				if (recursive) Hierarchy(go, all); else all.Add(go);
				foreach (GameObject o in all) o.m_ActiveSelf = value;
			});
		}

		// Runs the change, then tells the scripts whose objects became active or inactive.
		internal static void ChangeActivation(GameObject go, Action change)
		{
			List<GameObject> all = new List<GameObject>();
			Hierarchy(go, all);
			bool[] before = all.ConvertAll(o => o.activeInHierarchy).ToArray();
			change();
			for (int i = 0; i < all.Count; i++)
			{
				GameObject o = all[i];
				if (!o.m_InScene || o.m_Destroyed || o.activeInHierarchy == before[i]) continue;
				foreach (Component c in o.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.m_Destroyed) continue;
					if (!before[i] && !mb.m_Awoken) Wake(mb);
					else if (mb.m_Awoken && mb.m_Enabled) CallMessage(mb, before[i] ? "OnDisable" : "OnEnable");
				}
			}
		}

		// Wakes the scripts of a new (cloned) hierarchy.
		internal static void Activated(GameObject root)
		{
			List<GameObject> all = new List<GameObject>();
			Hierarchy(root, all);
			foreach (GameObject o in all)
				if (o.m_InScene && o.activeInHierarchy)
					foreach (Component c in o.m_Components.ToArray())
						if (c is MonoBehaviour && !c.m_Destroyed) Wake((MonoBehaviour)c);
		}

		static void Ending(MonoBehaviour mb)
		{
			if (!mb.m_Awoken) return;
			if (mb.m_Enabled && mb.m_GameObject.activeInHierarchy) CallMessage(mb, "OnDisable");
			CallMessage(mb, "OnDestroy");
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (comp is Transform) go = comp.m_GameObject;
			if (!ReferenceEquals(go, null))
			{
				List<GameObject> all = new List<GameObject>();
				Hierarchy(go, all);
				foreach (GameObject o in all)
					foreach (Component c in o.m_Components.ToArray())
						if (c is MonoBehaviour && !c.m_Destroyed) Ending((MonoBehaviour)c);
				Transform t = go.transform;
				if (!ReferenceEquals(t.m_Parent, null)) t.m_Parent.m_Children.Remove(t);
				foreach (GameObject o in all)
				{
					o.m_Destroyed = true;
					foreach (Component c in o.m_Components) { c.m_Destroyed = true; if (c is MonoBehaviour) behaviours.Remove((MonoBehaviour)c); }
					objects.Remove(o);
				}
			}
			else if (!ReferenceEquals(comp, null))
			{
				if (comp is MonoBehaviour) { Ending((MonoBehaviour)comp); behaviours.Remove((MonoBehaviour)comp); }
				comp.m_GameObject.m_Components.Remove(comp);
				comp.m_Destroyed = true;
			}
			else obj.m_Destroyed = true;
		}

		static bool Runnable(MonoBehaviour mb)
		{
			GameObject go = mb.m_GameObject;
			return !mb.m_Destroyed && mb.m_Awoken && mb.m_Enabled && go.m_InScene && !go.m_Destroyed && go.activeInHierarchy;
		}

		internal static void RunFrame()
		{
			Input.BeginFrame();
			MouseMessages();
			MonoBehaviour[] list = behaviours.ToArray();
			// Scripts added by a Start get their Start in this frame too, as in Unity (before a
			// level load at the frame's end); their first Update comes next frame.
			for (MonoBehaviour[] starting = list; starting.Length > 0; starting = behaviours.FindAll(mb => !mb.m_Started && Runnable(mb)).ToArray())
				foreach (MonoBehaviour mb in starting)
					if (!mb.m_Started && Runnable(mb)) { mb.m_Started = true; CallMessage(mb, "Start"); }
			// FixedUpdate runs exactly once per frame, just before Update; Unity calls it zero or
			// more times per frame, once per fixed time step.
			foreach (string message in new[] { "FixedUpdate", "Update" })
				foreach (MonoBehaviour mb in list)
					if (mb.m_Started && Runnable(mb)) CallMessage(mb, message);
			foreach (Object agent in Object.FindObjectsOfType(typeof(NavMeshAgent)))
				((NavMeshAgent)agent).Move();
			foreach (Coroutine co in coroutines.ToArray())
			{
				MonoBehaviour owner = co.m_Owner;
				if (co.m_Done || owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy) { co.m_Done = true; coroutines.Remove(co); continue; }
				if (co.m_LastFrame != Time.frameCount && co.Ready) co.Step();
			}
			foreach (MonoBehaviour mb in list)
				if (mb.m_Started && Runnable(mb)) CallMessage(mb, "LateUpdate");
			foreach (MonoBehaviour mb in list)
				if (mb.m_Started && Runnable(mb)) { GUI.ResetMatrix(); CallMessage(mb, "OnGUI"); }
			float now = Time.time + 1e-4f;
			foreach (KeyValuePair<Object, float> p in destroyQueue.ToArray())
				if (p.Value <= now) { destroyQueue.Remove(p); DestroyNow(p.Key); }
			Application.LoadPendingLevel();
			Time.m_Frame++;
			Input.EndFrame();
		}

		// OnMouseEnter/Over/Exit/Down/Up on the collider under the mouse, through the main camera.
		static Collider s_Over, s_Down;
		static void MouseMessages()
		{
			Camera cam = Camera.main;
			RaycastHit hit;
			Collider over = cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, Physics.DefaultRaycastLayers) ? hit.collider : null;
			if (s_Over != null && s_Over != over) SendMouse(s_Over, "OnMouseExit");
			if (over != null && s_Over != over) SendMouse(over, "OnMouseEnter");
			if (over != null) SendMouse(over, "OnMouseOver");
			s_Over = over;
			if (Input.GetMouseButtonDown(0) && over != null) { s_Down = over; SendMouse(over, "OnMouseDown"); }
			if (Input.GetMouseButtonUp(0) && s_Down != null) { SendMouse(s_Down, "OnMouseUp"); s_Down = null; }
		}
		static void SendMouse(Collider c, string message)
		{
			foreach (Component comp in c.m_GameObject.m_Components.ToArray())
				if (comp is MonoBehaviour && Runnable((MonoBehaviour)comp)) CallMessage((MonoBehaviour)comp, message);
		}

		internal static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (ReferenceEquals(go.transform.m_Parent, null)) DestroyNow(go);
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear();
			s_Over = s_Down = null;
			Time.m_Frame = 0;
		}
	}
}
