/*
 * Unity engine stand-in: GameObject (component list, activation, lookups), Component and Behaviour.
 * Unity 4 semantics: "active" reads the object's state in the hierarchy and sets its own flag;
 * SetActiveRecursively sets the flag on the whole hierarchy.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_InScene = true;     // false for the templates that Resources loads
		internal bool m_DontDestroy;
		internal string m_Tag = "Untagged";
		Transform m_Transform;

		public int layer;
		public bool isStatic;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene)
		{
			m_NameRaw = name;
			m_InScene = inScene;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (inScene) Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_Transform; } }
		public string tag { get { return m_Tag; } set { m_Tag = value; } }

		internal bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set { Engine.SetActive(this, value, false); }
		}
		public void SetActiveRecursively(bool state) { Engine.SetActive(this, state, true); }

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponentInternal(typeof(T), true); }
		public Component AddComponent(Type componentType) { return AddComponentInternal(componentType, true); }
		public Component AddComponent(string className)
		{
			Type t = Engine.FindType(className);
			if (t == null) { Debug.LogError("AddComponent: script '" + className + "' not found"); return null; }
			return AddComponentInternal(t, true);
		}

		internal Component AddComponentInternal(Type t, bool wake)
		{
			if (t == typeof(Transform)) return m_Transform;
			if (t.IsAbstract || !typeof(Component).IsAssignableFrom(t))
			{
				Debug.LogError("AddComponent: cannot add " + t.Name);
				return null;
			}
			Component c = (Component)Activator.CreateInstance(t, true);
			Engine.InitSerializedFields(c, 0);
			c.m_GameObject = this;
			m_Components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Engine.behaviours.Add(mb);
				if (wake && m_InScene && activeInHierarchy) Engine.Wake(mb);
			}
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && c.GetType().Name == type) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component c in m_Components)
				if (c is T && !c.m_Destroyed) found.Add((T)c);
			return found.ToArray();
		}

		internal void CollectInChildren(Type type, List<Component> found)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed) found.Add(c);
			foreach (Transform child in m_Transform.m_Children)
				child.m_GameObject.CollectInChildren(type, found);
		}
		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> found = new List<Component>();
			CollectInChildren(type, found);
			return found.ToArray();
		}
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<Component> found = new List<Component>();
			CollectInChildren(typeof(T), found);
			return found.ConvertAll(c => (T)c).ToArray();
		}
		internal Component GetComponentInChildren(Type type)
		{
			if (!activeInHierarchy) return null;
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			foreach (Transform child in m_Transform.m_Children)
			{
				Component c = child.m_GameObject.GetComponentInChildren(type);
				if (!ReferenceEquals(c, null)) return c;
			}
			return null;
		}

		// Calls the method on every script of the object, by reflection (private too).
		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed) continue;
				MethodInfo m = Engine.FindMethod(mb.GetType(), methodName, value);
				if (m == null) continue;
				received = true;
				Engine.Call(mb, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
			}
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<MeshFilter>().mesh = new Mesh();
			go.AddComponent<MeshRenderer>();
			if (type == PrimitiveType.Sphere) go.AddComponent<SphereCollider>();
			else if (type == PrimitiveType.Cube || type == PrimitiveType.Quad) go.AddComponent<BoxCollider>();
			else go.AddComponent<MeshCollider>();
			return go;
		}

		// Active scene objects only; "a/b" is a path from a root object.
		public static GameObject Find(string name)
		{
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			foreach (GameObject go in Engine.objects)
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				if (slash < 0) { if (go.m_NameRaw == path) return go; continue; }
				if (!ReferenceEquals(go.m_Transform.m_Parent, null) || go.m_NameRaw != path.Substring(0, slash)) continue;
				Transform t = go.m_Transform.Find(path.Substring(slash + 1));
				if (!ReferenceEquals(t, null) && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.FindAll(go => !go.m_Destroyed && go.m_Tag == tag && go.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public bool active { get { return m_GameObject.active; } set { m_GameObject.active = value; } }

		public Animation animation { get { return m_GameObject.animation; } }
		public AudioSource audio { get { return m_GameObject.audio; } }
		public Camera camera { get { return m_GameObject.camera; } }
		public Collider collider { get { return m_GameObject.collider; } }
		public Light light { get { return m_GameObject.light; } }
		public Renderer renderer { get { return m_GameObject.renderer; } }
		public Rigidbody rigidbody { get { return m_GameObject.rigidbody; } }

		public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return (T)m_GameObject.GetComponentInChildren(typeof(T)); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && mb.m_Awoken && m_GameObject.activeInHierarchy && !m_Destroyed)
					Engine.CallMessage(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}
}
