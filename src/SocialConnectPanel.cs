/*
 * Exposes the connect panel's buttons, which FriendMatchScreen wires to its connect events.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class SocialConnectPanel : PanelParent
{
    public Button m_BBack;

    public Button m_BGoogle;

    public Button m_BFacebook;
}
