using UnityEngine;

using System;
using UnityEngine.UI;

public class OpponentProfilePanel : ProfilePanelBase {

    [SerializeField]
	private Button m_BHistory;

	[SerializeField]
	private Button m_BAchievement;

	[SerializeField]
	private Button m_BDetails;

	[SerializeField]
	private ProfileStaticsPanel m_StaticsPanel;
	private HTUser opponent;
	
	[SerializeField]
	private ProfileTournamentPanel m_TournamentPanel;

	[SerializeField]
	private Text[] TrophyNumber;
		
	public event Action<HTUser> OnHistoryHandler = delegate {};
	public event Action<HTUser> AchievementHandler = delegate {};
	public event Action<HTUser> OnDetailsHandler = delegate {};
	
	void Start()
	{
		#if !ENABLE_FBSDK

		m_BHistory.onClick.AddListener(
			delegate { 
				MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
				OnHistoryHandler(opponent);});

		m_BAchievement.onClick.AddListener(
			delegate  {
				MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
				AchievementHandler(opponent);});
		m_BDetails.onClick.AddListener (
			delegate {
				MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
				OnDetailsHandler(opponent);});
		#endif
	}
	
	public override void UpdatePanel(HTUser _player)
	{
		#if !ENABLE_FBSDK
		base.UpdatePanel(_player);
		
		opponent = _player;
		
		m_StaticsPanel.UpdatePanel(_player);
		if (_player.Trophies != null&& _player.Trophies.Length > 0) {
			m_TournamentPanel.gameObject.SetActive(true);

			m_TournamentPanel.UpdatePanel(_player);
		}
		else {
			m_TournamentPanel.gameObject.SetActive(false);
		}
		#endif
	}
}
