/*
 * Dashboard panel for pending matches. UpdateContent shows the container, lets the base class
 * build the match panels, then restarts a countdown that ticks once a second. Each tick converts
 * every panel's ExpiringTime to seconds, takes one second off and writes the value back;
 * MatchExpiredHandler runs when a panel reaches zero. The earlier coroutine is stopped before a
 * new one starts, so only one countdown is running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PELLAVEL.Extension;

public class PendingGamesPanel : DashboardPanelBase, IDashboardPanel {

	private Coroutine expiringTimeRoutine;

	public override void UpdateContent(List<HTMatch> _matches){
		m_GameContainer.gameObject.SetActive (true);
		base.UpdateContent (_matches);
		if (expiringTimeRoutine != null) {
			StopCoroutine (expiringTimeRoutine);
		}
		expiringTimeRoutine = StartCoroutine (expiringTimeCountdown ());
	}

	private IEnumerator expiringTimeCountdown(){
		while( true ){
			yield return new WaitForSeconds( 1 );
			for( int i=0; i< CurrentGamePanels.Length; i++ ){
				int second = CurrentGamePanels[i].ExpiringTime.HoursToSeconds();
				// Panels already at zero are skipped, so MatchExpiredHandler fires once per panel,
				// on the tick that takes it from 1 to 0.
				if( second > 0 ){
					second--;
					second = Mathf.Max( 0, second );
					CurrentGamePanels[i].ExpiringTime = second.SecondsToHours();
					if( second == 0 ){ 
						MatchExpiredHandler();
					}
				}

			}
		}
	}

	void IDashboardPanel.UpdateContent(){
		// This class defines no parameterless UpdateContent, so the call goes to the inherited
		// one.
		UpdateContent();
	}
	GameObject IDashboardPanel.gameObject {
		get {
			return base.gameObject;
		}
	}

	HTUser IDashboardPanel.User {
		set {
			User = value;
		}
	}
}
