/*
 * A menu screen whose buttons each hide the screen through HTScreen.HideScreen, passing their
 * matching event as the action. Every button except Tutorial plays the click sound first. The
 * listeners are attached in Start, after the base Start has run.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class MenuScreen : HTScreen {

	public event Action OnProfileHandler;

	public event Action OnDailyRewardHander;

	public event Action OnSocialHandler;

	public event Action OnSettingHandler;

	public event Action OnAchievementHandler;

	public event Action OnAboutHandler;

	public event Action OnTutorialHandler;

	[SerializeField]
	private Button m_BProfile;
	
	[SerializeField]
	private Button m_BDailyReward;
	
	[SerializeField]
	private Button m_BSocial;
	
	[SerializeField]
	private Button m_BSettings;
	
	[SerializeField]
	private Button m_BAchievement;

	[SerializeField]
	private Button m_BTutorial;

	[SerializeField]
	private Button m_BAbout;

	public bool SocialEnabled{
		private get;
		set;
	}

	public override void Start(){
		base.Start ();

		m_BProfile.onClick.AddListener (delegate {
			MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
			// The event's delegate is read when the button is clicked, so subscribers added after
			// Start are included.
			HideScreen(true, OnProfileHandler);
		} );
		
		m_BDailyReward.onClick.AddListener (delegate {
			MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
			HideScreen (true, OnDailyRewardHander);
		} );
		
		m_BSocial.onClick.AddListener (delegate {
			MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
			HideScreen (true, OnSocialHandler);
		} );

		m_BSettings.onClick.AddListener (delegate {
			MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
			HideScreen (true, OnSettingHandler);
		} );

		m_BAchievement.onClick.AddListener (delegate {
			MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
			HideScreen (true, OnAchievementHandler);
		} );

		m_BTutorial.onClick.AddListener (delegate {
			// Unlike the other buttons, the tutorial button plays no click sound.
			HideScreen(true, OnTutorialHandler);
		} );

		m_BAbout.onClick.AddListener (delegate {
			MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
			HideScreen (true, OnAboutHandler);
		} );
	}
}
