/*
 * Holds the new-match menu's four buttons; FriendMatchScreen wires their clicks in Start.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class NewMatchRequestPanel : PanelParent
{
    public Button m_BClose;
    public Button m_BQuickMatch;
    public Button m_BChallenge;
    public Button m_BRematch;
}
