/*
 * Shows a player's match totals and a row of recent-result slots, each a PastMatchStatus that
 * lights the marker for its result. When there are no statistics, the totals show dashes and every
 * slot is hidden.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

[Serializable]
public struct PastMatchStatus
{
	public GameObject m_Parent;

	[SerializeField]
	GameObject m_Win;
	public GameObject m_Lose;
	public GameObject m_Draw;

	public void UpdateStatus(HTUser.MatchStatistic _status)
	{
		// Every marker is set on or off, so a slot reused for a different result never keeps an
		// earlier marker lit.
		m_Win.SetActive(_status == HTUser.MatchStatistic.Win);
		m_Lose.SetActive(_status == HTUser.MatchStatistic.Lose);
		m_Draw.SetActive(_status == HTUser.MatchStatistic.Draw);
	}
}

public class ProfileStaticsPanel : MonoBehaviour {
	
	[SerializeField]
	private PastMatchStatus[] m_PastMatches;

	[SerializeField]
	public Text m_PlayCount;

	[SerializeField]
	public Text m_WinCount;

	[SerializeField]
	public Text m_DrawCount;

	[SerializeField]
	public Text m_LoseCount;


	
	public void UpdatePanel (HTUser _player) {
		if (_player.MatchStatics == null || _player.MatchStatics.Length == 0) {
			gameObject.SetActive(true);
			m_PlayCount.text = "-";
			m_WinCount.text = "-";
			m_LoseCount.text = "-";
			m_DrawCount.text = "-";
			for(var i = 0; i < m_PastMatches.Length;i ++) {
				m_PastMatches[i].m_Parent.SetActive(false);
			}
		} else {
			gameObject.SetActive(true);
			
			// Slots fill in order up to the shorter of the two lengths: with 5 slots and 3
			// results, slots 0 to 2 show results 0 to 2 and slots 3 and 4 are hidden.
			for(var i = 0; i < m_PastMatches.Length;i ++) {
				if (i < _player.MatchStatics.Length) {
					m_PastMatches[i].m_Parent.SetActive(true);
					m_PastMatches[i].UpdateStatus(_player.MatchStatics[i]);
				}
				else {
					m_PastMatches[i].m_Parent.SetActive(false);
				}
			}
			m_PlayCount.text = _player.TotalMatchPlayed.ToString();
			m_WinCount.text = _player.TotalMatchWin.ToString();
			m_LoseCount.text = _player.TotalMatchLose.ToString();
			m_DrawCount.text = _player.TotalMatchDraw.ToString();
		}
	}
}
