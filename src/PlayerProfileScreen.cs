using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PELLAVEL;
using PELLAVEL.Extension.Controls;

public class PlayerProfileScreen : HTScreen {
	
	public event Action OnCloseHandler = delegate {}; 
	public event Action<HTUser> OnOpponentHistoryHandler = delegate {};
	
    [SerializeField]
	Button m_BClose;
	
	public PlayerProfilePanel m_PlayerProfile;
	
	public OpponentProfilePanel m_OpponentProfile;

	public OpponentProfileHistoryPanel m_OpponentProfileHistory;

	public AchievementPanel m_AchievementPanel;

	public HonoursScreen m_HonoursPanel;
	
	private HTUser user;


	public enum ProfileScreenType
	{
		NONE,
		PLAYER_PROFILE,
		OPPONENT_PROFILE,
		OPPONENT_HISTORY,
		ACHIEVEMENT,
		HONOURS,
	}
		
	ScreenNavigator<ProfileScreenType> profileScreenNavigator;
	
	public ScreenNavigator<ProfileScreenType> ProfileScreenNavigator {
		get {
			return profileScreenNavigator;
		}
	}
	
	public override void Awake () {
		base.Awake ();
		#if !ENABLE_FBSDK
		profileScreenNavigator = new ScreenNavigator<PlayerProfileScreen.ProfileScreenType>();
		
		profileScreenNavigator.AddScreen(ProfileScreenType.PLAYER_PROFILE, new ScreenNavigatorItem(m_PlayerProfile.gameObject));
		profileScreenNavigator.AddScreen(ProfileScreenType.OPPONENT_PROFILE, new ScreenNavigatorItem(m_OpponentProfile.gameObject));
		profileScreenNavigator.AddScreen(ProfileScreenType.OPPONENT_HISTORY, new ScreenNavigatorItem(m_OpponentProfileHistory.gameObject));
		profileScreenNavigator.AddScreen(ProfileScreenType.ACHIEVEMENT, new ScreenNavigatorItem(m_AchievementPanel.gameObject));
		profileScreenNavigator.AddScreen(ProfileScreenType.HONOURS, new ScreenNavigatorItem(m_HonoursPanel.gameObject));
				
		
		m_PlayerProfile.OnAchievementHandler += (u)=> {
			ShowAchievementPanel(true);
		};
		m_AchievementPanel.OnBackHandler+=()=>{
			if (currentProfileType == ProfileScreenType.PLAYER_PROFILE)
				ShowPanel(ProfileScreenType.PLAYER_PROFILE,user);
			else
				ShowPanel(ProfileScreenType.OPPONENT_PROFILE,user);
		};
		
		m_OpponentProfile.OnHistoryHandler += (_opponent)=> {
			OnOpponentHistoryHandler(_opponent);
		};
		m_OpponentProfile.AchievementHandler+=(u)=>{
			ShowAchievementPanel(true);
		};
		
		m_OpponentProfileHistory.BackEventHandler +=()=>{
			ShowPanel(ProfileScreenType.OPPONENT_PROFILE,user);
		};
		
		m_BClose.onClick.AddListener(delegate {
			MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
			profileScreenNavigator.ClearScreen();
			OnCloseHandler(); 
		});
		#endif
	}

	
	public override void Start () {
		base.Start ();
		GameCanvas.sortingOrder = 10;
	}
	ProfileScreenType currentProfileType = ProfileScreenType.NONE;

	public void ShowPanel(ProfileScreenType _type , HTUser _user)
	{
		#if !ENABLE_FBSDK

		user = _user;
		if (!gameObject.activeSelf) {
			gameObject.SetActive(true);
			m_ScreenAnimation.MoveIn();
		}
		
		profileScreenNavigator.ShowScreen(_type);
		
		switch (_type) {
		case ProfileScreenType.PLAYER_PROFILE:
			currentProfileType = ProfileScreenType.PLAYER_PROFILE;
			m_PlayerProfile.UpdatePanel(_user);
			break;
		case ProfileScreenType.OPPONENT_PROFILE:
			currentProfileType = ProfileScreenType.OPPONENT_PROFILE;
			m_OpponentProfile.UpdatePanel(_user);
			break;
		case ProfileScreenType.OPPONENT_HISTORY:
			m_OpponentProfileHistory.UpdatePanel(_user);
			break;
		case ProfileScreenType.HONOURS:
			m_HonoursPanel.UpdateHonours(_user.Trophies);
			break;
		}
		#endif
	}
	
	public void ShowOpponentHistory(HTUser _opponent , List<HTMatch> _matches)
	{
		#if !ENABLE_FBSDK

		profileScreenNavigator.ShowScreen(ProfileScreenType.OPPONENT_HISTORY);
		m_OpponentProfileHistory.UpdatePanel(_opponent);
		m_OpponentProfileHistory.UpdateHistoryList(_matches);
		#endif
	}
	
	public void ShowAchievementPanel(bool backEnabled = false) {
		#if !ENABLE_FBSDK

		if (!gameObject.activeSelf) {
			gameObject.SetActive(true);
			m_ScreenAnimation.MoveIn();
		}
		
		profileScreenNavigator.ShowScreen(ProfileScreenType.ACHIEVEMENT);
		m_AchievementPanel.BackButton.gameObject.SetActive(backEnabled);
		m_AchievementPanel.Start();
		#endif
	}
	public void ShowHonours(HTTrophy[] htt)
	{
		profileScreenNavigator.ShowScreen(ProfileScreenType.HONOURS);
		m_HonoursPanel.UpdateHonours(htt);
	}

}
