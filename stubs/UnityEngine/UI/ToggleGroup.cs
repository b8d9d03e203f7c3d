// Stand-in for Unity's UnityEngine.UI.ToggleGroup: keeps at most one registered toggle on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ToggleGroup : UIBehaviour
	{
		[SerializeField] private bool m_AllowSwitchOff;
		private readonly List<Toggle> m_Toggles = new List<Toggle>();

		public bool allowSwitchOff
		{
			get { return m_AllowSwitchOff; }
			set { m_AllowSwitchOff = value; }
		}

		public void RegisterToggle(Toggle toggle)
		{
			if (!m_Toggles.Contains(toggle))
				m_Toggles.Add(toggle);
		}

		public void UnregisterToggle(Toggle toggle)
		{
			m_Toggles.Remove(toggle);
		}

		// Turns the other toggles off (each raising its onValueChanged).
		public void NotifyToggleOn(Toggle toggle)
		{
			// Unity throws ArgumentException for a toggle outside the group; this stub skips that
			// check and just turns the others off.
			foreach (Toggle t in m_Toggles.ToArray())
			{
				if (t != toggle && t != null && t.isOn)
					t.isOn = false;
			}
		}

		internal bool AnyOtherOn(Toggle toggle)
		{
			return m_Toggles.Any(t => t != toggle && t != null && t.isOn);
		}

		public bool AnyTogglesOn()
		{
			return m_Toggles.Any(t => t != null && t.isOn);
		}

		public IEnumerable<Toggle> ActiveToggles()
		{
			return m_Toggles.Where(t => t != null && t.isOn);
		}

		public void SetAllTogglesOff()
		{
			bool old = m_AllowSwitchOff;
			m_AllowSwitchOff = true;
			foreach (Toggle t in m_Toggles.ToArray())
				if (t != null)
					t.isOn = false;
			m_AllowSwitchOff = old;
		}
	}
}
