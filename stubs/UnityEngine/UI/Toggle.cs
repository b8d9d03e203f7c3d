// Stand-in for Unity's UnityEngine.UI.Toggle: isOn raises onValueChanged on change and follows its ToggleGroup's rules.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		[SerializeField] private bool m_IsOn;
		[SerializeField] private ToggleGroup m_Group;
		private ToggleEvent m_OnValueChanged = new ToggleEvent();

		public ToggleEvent onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				if (m_Group != null)
					m_Group.UnregisterToggle(this);
				m_Group = value;
				if (m_Group == null)
					return;
				m_Group.RegisterToggle(this);
				if (m_IsOn)
					m_Group.NotifyToggleOn(this);
			}
		}

		public bool isOn
		{
			get { return m_IsOn; }
			set { Set(value); }
		}

		private void Set(bool value)
		{
			// In a group that does not allow switching off, the last toggle that is on stays on.
			if (!value && m_Group != null && !m_Group.allowSwitchOff && !m_Group.AnyOtherOn(this))
				value = true;
			if (m_IsOn == value)
				return;
			m_IsOn = value;
			if (value && m_Group != null)
				m_Group.NotifyToggleOn(this);
			m_OnValueChanged.Invoke(value);
		}

		// A toggle whose group was set before it went live (a clone, a spec line) joins it when enabled.
		private void OnEnable()
		{
			if (m_Group != null)
				m_Group.RegisterToggle(this);
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && IsInteractable())
				isOn = !isOn;
		}
	}
}
