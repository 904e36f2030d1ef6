// Part of the engine stand-in: a scene object holding components, with active state and placeholder look-ups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_Placeholder;
		internal bool m_Template;	// a placeholder for a GameObject field: a prefab once it is instantiated
		internal bool m_IsAsset;
		internal bool m_DontDestroyOnLoad;

		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Host.Register(this);
		}
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_Transform; } }

		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed || !m_ActiveSelf) return false;
				Transform p = m_Transform.m_Parent;
				return p != null ? p.gameObject.activeInHierarchy : !m_IsAsset;
			}
		}

		public void SetActive(bool value)
		{
			// On a destroyed object this call is silently ignored here, whereas Unity throws
			// MissingReferenceException.
			if (m_ActiveSelf == value || m_Destroyed) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			if (!was && activeInHierarchy) Activate();
			else if (was && !activeInHierarchy) Deactivate();
		}

		// Awake/OnEnable for this tree (called once it is active in the hierarchy).
		internal void Activate()
		{
			if (!activeInHierarchy || Host.Building) return;
			foreach (Component c in m_Components.ToArray())
				if (!c.m_Destroyed && c.m_GameObject == this && activeInHierarchy) c.OnActivated();
			foreach (Transform ch in m_Transform.m_Children.ToArray())
				if (ch.gameObject.m_ActiveSelf) ch.gameObject.Activate();
		}

		internal void Deactivate()
		{
			foreach (Component c in m_Components.ToArray())
				if (!c.m_Destroyed) c.OnDeactivated();
			foreach (Transform ch in m_Transform.m_Children.ToArray())
				if (ch.gameObject.m_ActiveSelf) ch.gameObject.Deactivate();
		}

		internal override void DestroyNow()
		{
			if (m_Destroyed) return;
			if (activeInHierarchy) Deactivate();
			DestroyTree();
			Transform p = m_Transform.m_Parent;
			if (p != null) p.m_Children.Remove(m_Transform);
		}

		void DestroyTree()
		{
			foreach (Transform ch in m_Transform.m_Children.ToArray()) ch.gameObject.DestroyTree();
			foreach (Component c in m_Components.ToArray()) c.Dispose();
			m_Destroyed = true;
		}

		// ---- components ----
		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			// A placeholder creates the component on first ask instead of giving null as Unity
			// does. Renderer and Collider become MeshRenderer and BoxCollider. Abstract types,
			// interfaces, open generics, Component, Behaviour and MonoBehaviour still give null.
			if (m_Placeholder && !m_Destroyed)
			{
				Type t = Concrete(type);
				if (t != null) return AddComponent(t, true);
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			Type t = FindType(type);
			return t != null ? GetComponent(t) : null;
		}

		internal static Type Concrete(Type t)
		{
			if (t == typeof(Renderer)) return typeof(MeshRenderer);
			if (t == typeof(Collider)) return typeof(BoxCollider);
			if (t.IsAbstract || t.IsInterface || t.IsGenericTypeDefinition || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return null;
			return t;
		}

		public T[] GetComponents<T>() where T : Component
		{
			var list = new List<T>();
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && c is T tc) list.Add(tc);
			return list.ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			var list = new List<Component>();
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			var list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}

		void Collect<T>(List<T> list, bool includeInactive) where T : Component
		{
			if (!includeInactive && !activeInHierarchy) return;
			list.AddRange(GetComponents<T>());
			foreach (Transform ch in m_Transform.m_Children) ch.gameObject.Collect(list, includeInactive);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(string className)
		{
			Type t = FindType(className);
			if (t == null || !typeof(Component).IsAssignableFrom(t))
			{
				Debug.LogError("AddComponent: script class '" + className + "' not found");
				return null;
			}
			return AddComponent(t);
		}

		public Component AddComponent(Type type) { return AddComponent(type, false); }

		// fill: a component a placeholder made on first ask gets placeholders in its prefab fields too.
		internal Component AddComponent(Type type, bool fill)
		{
			// Gives null on a destroyed object, whereas Unity throws MissingReferenceException.
			if (m_Destroyed) return null;
			if (type == typeof(Transform)) return m_Transform;
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && GetComponents(req).Length == 0 && Concrete(req) != null) AddComponent(Concrete(req));
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (c is MonoBehaviour mb) Host.Register(mb);
			if (fill && type.Assembly.GetName().Name == "Assembly-CSharp") Host.FillPlaceholders(c);
			if (activeInHierarchy) c.OnActivated();
			return c;
		}

		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

		internal static Type FindType(string name)
		{
			Type t;
			if (s_Types.TryGetValue(name, out t)) return t;
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				t = asm.GetType(name, false) ?? asm.GetType("UnityEngine." + name, false);
				if (t != null && (asm.GetName().Name == "Assembly-CSharp" || t.Namespace == "UnityEngine")) break;
			}
			if (t == null) { foreach (var asm in AppDomain.CurrentDomain.GetAssemblies()) if ((t = asm.GetType(name, false)) != null) break; }
			s_Types[name] = t;
			return t;
		}

		// ---- Unity 4 shortcuts ----
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Host.RootObjects())
			{
				if (!go.activeInHierarchy) continue;
				Transform t = name.Contains("/") ? go.transform.FindNoCreate(name.TrimStart('/'), true) : FindByName(go.transform, name);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		static Transform FindByName(Transform t, string name)
		{
			if (t.name == name && t.gameObject.activeInHierarchy) return t;
			foreach (Transform ch in t.m_Children) { Transform r = FindByName(ch, name); if (r != null) return r; }
			return null;
		}
	}
}
