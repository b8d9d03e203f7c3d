/*
 * Shows the opponent a challenge invite went to: thumbnail, name (empty when null) and team.
 * Thumbnails load through container, which comes from the Container setter, so that setter must
 * run before ShowInviteSentPanel.
 */
using UnityEngine;
using PELLAVEL.Extension;
using System;
using UnityEngine.UI;

[Serializable]
public class InviteSentPanel : PanelParent
{
    [SerializeField]
    private Image m_PlayerThumbnail;

    [SerializeField]
    private Text TPlayerName;

    [SerializeField]
    private Text TTeamName;

    public void ShowInviteSentPanel(HTUser _opponent)
    {
        m_Panel.SetActive(true);

        if (_opponent.ThumbnailURL.IndexOf("http") == -1)
        {
            m_PlayerThumbnail.LoadImageFromResources(container, _opponent.ThumbnailURL);
        }
        else
        {
            m_PlayerThumbnail.LoadImageFromURL(container, _opponent.ThumbnailURL);
        }

        TPlayerName.text = _opponent.Name == null ? string.Empty : _opponent.Name;
        TTeamName.text = _opponent.TeamName;
    }

}
