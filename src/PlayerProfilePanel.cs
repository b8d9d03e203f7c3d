using UnityEngine;
using UnityEngine.UI;
using System;
using PELLAVEL.Extension;

public class PlayerProfilePanel : ProfilePanelBase {
	
	[SerializeField]
	private Button m_BAchievements;
	
	[SerializeField]
	private Button m_BDetails;
	
	[SerializeField]
	private Text m_PlayerExpLabel;

	[SerializeField]
	private Text[] m_TrophyNumber;
	
	[SerializeField]
	private Slider m_PlayerExp;

	[SerializeField]
	private ProfileStaticsPanel m_StaticsPanel;
	
	[SerializeField]
	private ProfileTournamentPanel m_TournamentPanel;

	private HTUser player;


	public event Action<HTUser> OnAchievementHandler;
	public event Action<HTUser> OnDetailsHandler;

	void Start () {
		m_PlayerExp.interactable = false;
		#if !ENABLE_FBSDK

		m_BAchievements.onClick.AddListener(
			delegate  {
				MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
				OnAchievementHandler(player);});

		m_BDetails.onClick.AddListener(
			delegate  {
				MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
				OnDetailsHandler(player);});
		#endif
	}

	public override void UpdatePanel (HTUser _user)
	{
		#if !ENABLE_FBSDK

		base.UpdatePanel(_user);
		player = _user;
		m_PlayerExpLabel.text = "EXP"+_user.ExpPoint.ToString("N0")+" / "+_user.ExpPointMax.ToString("N0");
		float fillAmount = Mathf.Max(_user.ExpPoint/(float)_user.ExpPointMax,0.001f);

		m_PlayerExp.value = fillAmount;

		m_StaticsPanel.UpdatePanel(_user);


		
		if (_user.Trophies != null&& _user.Trophies.Length > 0) {
			m_TournamentPanel.gameObject.SetActive(true);

			m_TournamentPanel.UpdatePanel(_user);
		}
		else {
			m_TournamentPanel.gameObject.SetActive(false);
		}
		#endif
	}

}
