// Stand-in for Unity's UnityEngine.Animator and Animation: hold the triggers set; no animation is played.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private readonly HashSet<string> m_Triggers = new HashSet<string>();

		public void SetTrigger(string name)
		{
			m_Triggers.Add(name);
		}
	}

	public sealed class Animation : Behaviour { }
}
