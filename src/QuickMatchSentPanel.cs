/*
 * Exposes the quick-match back button and opponent fields, which FriendMatchScreen wires and
 * fills.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class QuickMatchSentPanel : PanelParent
{
	public Button m_BBack;

	public Image m_PlayerThumbnail;

	public Text m_TPlayerName;

	public Text m_TPlayerTeamName;
}
