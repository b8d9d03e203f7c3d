// Stand-in for Unity's engine (UnityEngine.Object): names, instance ids, "== null once destroyed", Destroy, Instantiate.
using System;

namespace UnityEngine
{
	public class Object
	{
		private static int s_NextId;
		private readonly int m_InstanceID = ++s_NextId;
		private string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public int GetInstanceID()
		{
			return m_InstanceID;
		}

		// Destroyed objects compare equal to null, as in Unity.
		private static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_Destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn)
				return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			if (other == null)
				return m_Destroyed;
			return other is Object o && this == o;
		}

		public override int GetHashCode()
		{
			return m_InstanceID;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// Takes effect at the end of the current frame.
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj))
				EngineHost.ScheduleDestroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (!IsNull(go))
				go.transform.root.gameObject.m_DontDestroy = true;
		}

		// Clones the whole object tree of a GameObject or Component; the clone is live and gets Awake/OnEnable.
		public static T Instantiate<T>(T original) where T : Object
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			return (T)Prefab.Instantiate(original);
		}
	}
}
