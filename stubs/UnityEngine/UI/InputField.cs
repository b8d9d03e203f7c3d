// Stand-in for Unity's UnityEngine.UI.InputField: text raises onValueChanged on change; ending an edit raises onEndEdit.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		[SerializeField] private string m_Text = "";
		private SubmitEvent m_OnEndEdit = new SubmitEvent();
		private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
		private bool m_Focused;

		public SubmitEvent onEndEdit
		{
			get { return m_OnEndEdit; }
			set { m_OnEndEdit = value; }
		}

		public OnChangeEvent onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		public string text
		{
			get { return m_Text; }
			set
			{
				string v = value ?? "";
				if (m_Text == v)
					return;
				m_Text = v;
				m_OnValueChanged.Invoke(v);
			}
		}

		public bool isFocused
		{
			get { return m_Focused; }
		}

		// The host's typing: focus, set text, then end the edit.
		public void ActivateInputField()
		{
			if (IsActive() && IsInteractable())
				m_Focused = true;
		}

		public void DeactivateInputField()
		{
			if (!m_Focused)
				return;
			m_Focused = false;
			m_OnEndEdit.Invoke(m_Text);
		}
	}
}
