/*
 * Fills one friend row from an HTUser: thumbnail, name and team, plus level and a social icon when
 * the row has those fields.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using PELLAVEL.Extension;

public class FriendDetailPanel : MonoBehaviour
{
    [SerializeField]
    private Text m_Level;

    [SerializeField]
    private Image m_Thumbnail;

    [SerializeField]
    private Text m_PlayerName;

    [SerializeField]
    private Text m_TeamName;

    [SerializeField]
    private Image m_Facebook;

    public void UpdatePanel(HTUser _player)
    {
        // A thumbnail string without "http" in it is treated as a Resources path, e.g.
        // "avatars/a1"; one that contains it is downloaded.
        if (_player.ThumbnailURL.IndexOf("http") == -1)
        {
            m_Thumbnail.LoadImageFromResources(this, _player.ThumbnailURL);
        }
        else
        {
            m_Thumbnail.LoadImageFromURL(this, _player.ThumbnailURL);
        }
        m_PlayerName.text = _player.Name;
        m_TeamName.text = _player.TeamName;

        if (m_Level != null)
        {
            m_Level.text = "LVL " + _player.Level.ToString();
        }

        if(m_Facebook!=null)
        {
            // The icon shows only when the user has a non-null Name.
            m_Facebook.gameObject.SetActive(_player.Name != null);
        }
    }

}
