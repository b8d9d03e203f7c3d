// Stand-in for Unity's engine (UnityEngine.GameObject): active state, components, tags, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_Live;          // false for prefab templates: no messages, not in the scene
		internal bool m_DontDestroy;
		private string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool live)
		{
			this.name = name;
			m_Live = live;
			Attach(new Transform());
			if (live)
				EngineHost.AddRoot(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		/// <summary>
		/// Any int is stored here, while Unity accepts only layers 0 to 31 and logs an error for
		/// anything else.
		/// </summary>
		public int layer { get; set; }

		public bool activeInHierarchy
		{
			get { return m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); }
		}

		public string tag
		{
			get { return m_Tag; }
			// Any string is accepted here, while Unity throws a UnityException when the tag is not
			// defined in the tag manager.
			set { m_Tag = value; }
		}

		public bool CompareTag(string tag)
		{
			return m_Tag == tag;
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
				return;
			m_ActiveSelf = value;
			EngineHost.Refresh(this);
		}

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			if (c is Transform t)
				m_Transform = t;
			m_Components.Add(c);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform) && !(m_Transform is RectTransform))
					m_Transform.ReplaceWith(new RectTransform());
				return m_Transform;
			}
			// UI components and Canvas live on a RectTransform, as Unity's RequireComponent makes them.
			if ((type.Namespace == "UnityEngine.UI" || type == typeof(Canvas)) && !(m_Transform is RectTransform))
				m_Transform.ReplaceWith(new RectTransform());
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (m_Live)
				EngineHost.Register(c);
			return c;
		}

		// T may be an interface, so it is not constrained to Component.
		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
				if (c is T t && !c.m_Destroyed)
					return t;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in m_Components)
				if (c is T t && !c.m_Destroyed)
					list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		// Depth first, this object first; inactive objects only when asked.
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy)
				return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				Collect(child.gameObject, includeInactive, list);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				if (!t.gameObject.activeInHierarchy)
					continue;
				T found = t.gameObject.GetComponent<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		// The active object with that name or path (see EngineHost.FindActive).
		public static GameObject Find(string name)
		{
			return EngineHost.FindActive(name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that no object carries gives an empty array here, where Unity throws a
			// UnityException for a tag not defined in the tag manager.
			var list = new List<GameObject>();
			foreach (GameObject go in EngineHost.AllObjects())
				if (go.m_Tag == tag && go.activeInHierarchy)
					list.Add(go);
			return list.ToArray();
		}
	}
}
