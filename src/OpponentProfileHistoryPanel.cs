using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using PELLAVEL;
using PELLAVEL.Extension;

public class OpponentProfileHistoryPanel : ProfilePanelBase {
	
    [SerializeField]
	private Button m_BBack;
	
	[SerializeField]
	private ScrollRect m_SVOpponents;

	[SerializeField]
	private OpponentHistoryPanel m_OpponentHistoryPanel;

	[SerializeField]
	private OpponentHistoryPanel m_FriendlyHistoryPanel;

	[SerializeField]
	private OpponentHistoryPanel m_TournamentHostoryPanel;
	
	[SerializeField]
	private GameTickerPanel m_GameTickerPanel;

	[SerializeField]
	private GameTickerPanel m_TournamentGameTickerPanel;

	public event Action BackEventHandler = delegate {};
	
	OpponentHistoryPanel[] opponentHistoryPanels;

	void Start()
	{
		#if !ENABLE_FBSDK
		m_OpponentHistoryPanel.gameObject.SetActive(false);
		m_FriendlyHistoryPanel.gameObject.SetActive(false);
		m_TournamentHostoryPanel.gameObject.SetActive(false);
		m_GameTickerPanel.OnCloseHandler += ()=>{
			m_SVOpponents.gameObject.SetActive(true);
			m_GameTickerPanel.gameObject.SetActive(false);
		};
		m_TournamentGameTickerPanel.OnCloseHandler += ()=>{
			m_SVOpponents.gameObject.SetActive(true);
			m_TournamentGameTickerPanel.gameObject.SetActive(false);
		};
		m_BBack.onClick.AddListener (delegate {
			MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
			BackEventHandler();});
		#endif
	}
	#if !ENABLE_FBSDK

	void OnDisable() {
		if (opponentHistoryPanels!=null) {
			for (var i = 0 ; i < opponentHistoryPanels.Length;i++) {
				GameObject.Destroy(opponentHistoryPanels[i].gameObject);
			}
		opponentHistoryPanels = null;
		}
	}
	#endif
	public override void UpdatePanel(HTUser _player)
	{
	#if !ENABLE_FBSDK

		base.UpdatePanel(_player);
	#endif

	}
	public void UpdateHistoryList(List<HTMatch> _matches)
	{
	#if !ENABLE_FBSDK

		m_SVOpponents.gameObject.SetActive(true);
		m_GameTickerPanel.gameObject.SetActive(false);
		m_TournamentGameTickerPanel.gameObject.SetActive(false);

		opponentHistoryPanels = new OpponentHistoryPanel[_matches.Count];
		var prefabs = new RectTransform[_matches.Count];
		for(var i = 0; i < prefabs.Length;i++) {
			if (_matches[i].Type == HTMatch.MatchType.FRIENDLY) {
				prefabs[i] = m_FriendlyHistoryPanel.rectTransform();
			} else if (_matches[i].Type == HTMatch.MatchType.TOURNAMENT) {
				prefabs[i] = m_TournamentHostoryPanel.rectTransform();
			}
		}
		
		m_SVOpponents.UpdateScrollVecticalContent(prefabs,_matches.Count, (rt,i)=>{
			var match = _matches[i];
			var ohp = rt.GetComponent<OpponentHistoryPanel>();
			ohp.UpdatePanel(match);
			ohp.OnDetailHandler+=()=>{
				showGameTickerPanel(match);
			};

			opponentHistoryPanels[i] = ohp;
		} , 80,false);
	#endif
	}

	void showGameTickerPanel(HTMatch _match)
	{
		m_SVOpponents.gameObject.SetActive(false);
		if (_match.Type == HTMatch.MatchType.FRIENDLY) {
			m_GameTickerPanel.gameObject.SetActive(true);
			m_GameTickerPanel.UpdateContent(_match);
		} else if (_match.Type == HTMatch.MatchType.TOURNAMENT) {
			m_TournamentGameTickerPanel.gameObject.SetActive(true);
			m_TournamentGameTickerPanel.UpdateContent(_match);
		}
	}
}
