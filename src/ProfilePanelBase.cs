/*
 * Profile header that the profile panels extend: it shows the user's thumbnail, name, team name
 * and level, and an icon that appears only when Name is non-empty.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using PELLAVEL.Extension;


public class ProfilePanelBase : MonoBehaviour {
	
	[SerializeField]
	private Image m_PlayerThumbnail;

	[SerializeField]
	private Image m_fbIcon;
	[SerializeField]
	private Text m_PlayerSocialName;
	[SerializeField]
	private Text m_PlayerLevel;
	[SerializeField]
	private Text m_PlayerName;
	
	public virtual void UpdatePanel(HTUser _user) {
		// The first load stores the texture on the HTUser through the callback, so a later call
		// for the same user skips loading and builds a sprite straight from the stored texture.
		if (_user.ThumbnailTexture == null) {
			if (_user.ThumbnailURL.IndexOf("http") == -1) {
				m_PlayerThumbnail.LoadImageFromResources(this, _user.ThumbnailURL,(t)=>{
					_user.ThumbnailTexture = t;
				});
			}
			else {
				m_PlayerThumbnail.LoadImageFromURL(this, _user.ThumbnailURL,-1,-1,(t)=>{
					_user.ThumbnailTexture = t;
				});
			}
			
		} else {
			
			// Pivot Vector2.zero places the sprite's pivot at its bottom-left corner.
			m_PlayerThumbnail.sprite = Sprite.Create(_user.ThumbnailTexture,new Rect(0,0,_user.ThumbnailTexture.width,_user.ThumbnailTexture.height),Vector2.zero);
			
		}
		
		m_PlayerSocialName.text = _user.Name;
		m_PlayerLevel.text = "LVL "+_user.Level.ToString();
		m_PlayerName.text = _user.TeamName;
		
		m_fbIcon.gameObject.SetActive (!string.IsNullOrEmpty(_user.Name));
		
	}
}
