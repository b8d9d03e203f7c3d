/*
 * Shows an opponent's thumbnail, win, draw and loss counts, team name and level, the level as "LVL
 * n".
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using PELLAVEL.Extension;

public class OpponentDetailPanel : MonoBehaviour {
	[SerializeField]
	private Image m_Thumbnail;

	[SerializeField]
	private Text m_TWin;

	[SerializeField]
	private Text m_TDraw;
	
	[SerializeField]
	private Text m_TLose;

	[SerializeField]
	private Text m_TTeamName;

	[SerializeField]
	private Text m_TLevel;
	

	public void UpdatePanel(HTUser _user)
	{
		// A thumbnail path containing "http" anywhere is fetched over the network; any other
		// value, such as "Avatars/a1", is loaded from Resources.
		if (_user.ThumbnailURL.IndexOf("http") == -1) {
			m_Thumbnail.LoadImageFromResources(this, _user.ThumbnailURL);
		}
		else {
			m_Thumbnail.LoadImageFromURL(this, _user.ThumbnailURL);
		}
		m_TWin.text = _user.TotalMatchWin.ToString();
		m_TDraw.text = _user.TotalMatchDraw.ToString();
		m_TLose.text = _user.TotalMatchLose.ToString();
		m_TTeamName.text = _user.TeamName;
		m_TLevel.text = "LVL "+ _user.Level.ToString();
		
	}
}
