/*
 * Holds references for a selected-opponent view: a thumbnail, name, team and level texts, a
 * history list and a game ticker; initializing it only records the given screen as its container.
 */
using UnityEngine;
using System;
using UnityEngine.UI;


[Serializable]
public class SelectedOpponentPanel : PanelParent {

	[SerializeField]
	private Image m_Thumbnail;

	[SerializeField]
	private Text TPlayerName;

	[SerializeField]
	private Text TTeamName;

	[SerializeField]
	private Text TLevel;

	[SerializeField]
	private ScrollRect m_SVOpponentHistory;
	
	[SerializeField]
	private OpponentHistoryPanel m_OpponentHistoryPanel;
	
	[SerializeField]
	private GameTickerPanel m_OpponentGameTicker;

	public override void InitContainer(FriendMatchScreen _container)
	{
		container = _container;

	}

	public void ShowSelectedOpponent(HTUser _user)
	{
		
	}

}
