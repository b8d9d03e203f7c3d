// Stand-in for Unity's engine (UnityEngine.Transform and RectTransform): hierarchy, sibling order, positions as plain values.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		private Vector3 m_LocalPosition;
		private Vector3 m_LocalScale = Vector3.one;
		private Vector3 m_LocalEulerAngles;

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get { return m_Parent == null ? this : m_Parent.root; }
		}

		public int childCount { get { return m_Children.Count; } }

		public Transform GetChild(int index)
		{
			return m_Children[index];
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == null)
				parent = null; // a destroyed parent counts as none
			for (Transform t = parent; t != null; t = t.m_Parent)
				if (t == this)
				{
					Debug.LogError("SetParent: '" + name + "' cannot be parented under its own child.");
					return;
				}
			if (parent == m_Parent)
				return;
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 world = position;
			if (m_Parent != null)
				m_Parent.m_Children.Remove(this);
			else
				EngineHost.RemoveRoot(gameObject);
			m_Parent = parent;
			if (parent != null)
				parent.m_Children.Add(this);
			else if (gameObject.m_Live)
				EngineHost.AddRoot(gameObject);
			// Only the world position is kept here, while Unity's worldPositionStays also keeps
			// world rotation and scale.
			if (worldPositionStays)
				position = world;
			if (wasActive != gameObject.activeInHierarchy)
				EngineHost.Refresh(gameObject);
		}

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t.m_Parent)
				if (t == parent)
					return true;
			return false;
		}

		// A direct child by name, or a path "a/b" down the hierarchy.
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.m_Children)
					if (child.name == part)
					{
						next = child;
						break;
					}
				if (next == null)
					return null;
				current = next;
			}
			return current;
		}

		public int GetSiblingIndex()
		{
			return m_Parent != null ? m_Parent.m_Children.IndexOf(this) : EngineHost.RootIndex(gameObject);
		}

		public void SetSiblingIndex(int index)
		{
			// A root object keeps its place here, while Unity reorders root objects among the
			// scene's roots.
			if (m_Parent == null)
				return;
			List<Transform> list = m_Parent.m_Children;
			list.Remove(this);
			list.Insert(Mathf.Clamp(index, 0, list.Count), this);
		}

		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		// World values add up the local translations and rotations of the parents; rotation and scale do not move children.
		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
			set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		// Angles read back within 0..360, as Unity reports them from its rotation.
		public Vector3 localEulerAngles
		{
			get { return Wrap(m_LocalEulerAngles); }
			set { m_LocalEulerAngles = value; }
		}

		private static float Wrap(float a) { a %= 360f; return a < 0 ? a + 360f : a; }
		private static Vector3 Wrap(Vector3 v) { return new Vector3(Wrap(v.x), Wrap(v.y), Wrap(v.z)); }

		public Vector3 eulerAngles
		{
			// Parent and local Euler angles are added per axis here, while Unity composes the
			// rotations as quaternions, so results differ once more than one axis turns.
			get { return Wrap(m_Parent == null ? m_LocalEulerAngles : m_Parent.eulerAngles + m_LocalEulerAngles); }
			set { m_LocalEulerAngles = m_Parent == null ? value : value - m_Parent.eulerAngles; }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			// Only the world position is added here, while Unity also applies the transform's
			// rotation and scale, and InverseTransformPoint likewise.
			return position + point;
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			return point - position;
		}

		// Enumerates the children (a copy, so the loop may reparent them).
		public IEnumerator GetEnumerator()
		{
			return m_Children.ToArray().GetEnumerator();
		}

		internal virtual void CopyFrom(Transform src)
		{
			m_LocalPosition = src.m_LocalPosition;
			m_LocalScale = src.m_LocalScale;
			m_LocalEulerAngles = src.m_LocalEulerAngles;
		}

		// Swaps this Transform for another (AddComponent<RectTransform> on a plain object), keeping its place.
		internal void ReplaceWith(Transform other)
		{
			GameObject go = gameObject;
			other.CopyFrom(this);
			other.m_Parent = m_Parent;
			other.m_Children.AddRange(m_Children);
			foreach (Transform child in m_Children)
				child.m_Parent = other;
			if (m_Parent != null)
				m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = other;
			go.m_Components[go.m_Components.IndexOf(this)] = other;
			other.m_GameObject = go;
			go.m_Transform = other;
			m_Destroyed = true;
		}
	}

	public sealed class RectTransform : Transform
	{
		private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
		private Vector2 m_SizeDelta = new Vector2(100, 100);
		private Vector2 m_OffsetMin;
		private Vector2 m_OffsetMax;

		public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
		public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
		public Vector2 offsetMin { get { return m_OffsetMin; } set { m_OffsetMin = value; } }
		public Vector2 offsetMax { get { return m_OffsetMax; } set { m_OffsetMax = value; } }

		// Anchors are not laid out, so the anchored position is the local position.
		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector3 anchoredPosition3D
		{
			get { return localPosition; }
			set { localPosition = value; }
		}

		public Rect rect
		{
			// The size comes only from sizeDelta and pivot here. Unity derives rect from the
			// anchors and the parent's size and ties offsetMin and offsetMax to sizeDelta, which
			// are stored apart here.
			get { return new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y); }
		}

		internal override void CopyFrom(Transform src)
		{
			base.CopyFrom(src);
			if (src is RectTransform r)
			{
				m_AnchorMin = r.m_AnchorMin;
				m_AnchorMax = r.m_AnchorMax;
				m_Pivot = r.m_Pivot;
				m_SizeDelta = r.m_SizeDelta;
				m_OffsetMin = r.m_OffsetMin;
				m_OffsetMax = r.m_OffsetMax;
			}
		}
	}
}
