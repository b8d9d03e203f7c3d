// Stand-in for Unity's UnityEngine.UI.ScrollRect: holds content/viewport/scrollbar and flags; no dragging or layout, so onValueChanged is only raised by callers.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		[SerializeField] private RectTransform m_Content;
		[SerializeField] private RectTransform m_Viewport;
		[SerializeField] private Scrollbar m_VerticalScrollbar;
		[SerializeField] private bool m_Horizontal = true;
		[SerializeField] private bool m_Vertical = true;
		private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
		private Vector2 m_Velocity;

		// Missing parts are made as Unity's scroll view template has them: Viewport (Image, Mask) holding Content.
		public RectTransform viewport
		{
			get
			{
				if (m_Viewport == null)
				{
					m_Viewport = MakeChild("Viewport", transform);
					m_Viewport.gameObject.AddComponent<Image>();
					m_Viewport.gameObject.AddComponent<Mask>();
				}
				return m_Viewport;
			}
			set { m_Viewport = value; }
		}

		public RectTransform content
		{
			get { return m_Content != null ? m_Content : (m_Content = MakeChild("Content", viewport)); }
			set { m_Content = value; }
		}

		public Scrollbar verticalScrollbar
		{
			get
			{
				// Unity's getter gives null when no scrollbar is set, and the viewport and content
				// getters do likewise. Here each of them makes its part on first read.
				if (m_VerticalScrollbar == null)
					m_VerticalScrollbar = MakeChild("Scrollbar Vertical", transform).gameObject.AddComponent<Scrollbar>();
				return m_VerticalScrollbar;
			}
			set { m_VerticalScrollbar = value; }
		}

		public bool horizontal
		{
			get { return m_Horizontal; }
			set { m_Horizontal = value; }
		}

		public bool vertical
		{
			get { return m_Vertical; }
			set { m_Vertical = value; }
		}

		public ScrollRectEvent onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		public Vector2 velocity
		{
			get { return m_Velocity; }
			set { m_Velocity = value; }
		}

		public virtual void StopMovement()
		{
			m_Velocity = Vector2.zero;
		}

		private static RectTransform MakeChild(string name, Transform parent)
		{
			GameObject go = new GameObject(name);
			RectTransform rt = go.AddComponent<RectTransform>();
			rt.SetParent(parent, false);
			return rt;
		}
	}
}
