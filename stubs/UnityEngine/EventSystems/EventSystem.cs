// Stand-in for Unity's UnityEngine.EventSystems.EventSystem: holds the selected object; when a scene has none, one is made on first use.
namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		private static EventSystem s_Current;
		private GameObject m_CurrentSelected;
		private bool m_Selecting;

		public static EventSystem current
		{
			get
			{
				if (s_Current == null)
					s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
				return s_Current;
			}
			set { s_Current = value; }
		}

		public GameObject currentSelectedGameObject
		{
			get { return m_CurrentSelected; }
		}

		public void SetSelectedGameObject(GameObject selected)
		{
			SetSelectedGameObject(selected, new BaseEventData(this));
		}

		// Deselects the old object and selects the new one, raising their OnDeselect/OnSelect.
		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			if (m_Selecting || selected == m_CurrentSelected)
				return;
			m_Selecting = true;
			try
			{
				ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
				m_CurrentSelected = selected;
				ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
			}
			finally
			{
				m_Selecting = false;
			}
		}

		private void OnEnable()
		{
			if (s_Current == null)
				s_Current = this;
		}

		private void OnDisable()
		{
			if (s_Current == this)
				s_Current = null;
		}
	}
}
