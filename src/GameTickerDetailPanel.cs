/*
 * Displays one ticker row: UpdateTicker writes the given time and detail strings into two
 * serialized text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameTickerDetailPanel : MonoBehaviour {

	[SerializeField]
	private Text m_TTime;

	[SerializeField]
	private Text m_TDetail;


	public void UpdateTicker( string _time, string _detail ){
		m_TTime.text = _time;
		m_TDetail.text = _detail;
	}
}
