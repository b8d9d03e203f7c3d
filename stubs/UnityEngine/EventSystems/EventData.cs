// Stand-in for Unity's UnityEngine.EventSystems.BaseEventData and PointerEventData: plain event values.
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		private readonly EventSystem m_EventSystem;

		public BaseEventData(EventSystem eventSystem)
		{
			m_EventSystem = eventSystem;
		}

		private EventSystem System
		{
			get { return m_EventSystem != null ? m_EventSystem : EventSystem.current; }
		}

		public GameObject selectedObject
		{
			get { return System.currentSelectedGameObject; }
			set { System.SetSelectedGameObject(value, this); }
		}
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		/// <summary>
		/// Only a position is kept, unlike Unity's PointerEventData, which also carries the button,
		/// delta, press position, raycast results and more.
		/// </summary>
		public Vector2 position { get; set; }
	}
}
