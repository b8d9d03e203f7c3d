/*
 * Implements IDashboardPanel with empty UpdateContent methods. User can be set from outside, and
 * the explicit gameObject property returns this component's own GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeaderboardPanel : MonoBehaviour, IDashboardPanel {

	public HTUser User{
		private get;
		set;
	}

	public void UpdateContent(){
	}

	public void UpdateContent(List<HTMatch> _matches){
	}

	GameObject IDashboardPanel.gameObject {
		get {
			return base.gameObject;
		}
	}

}
