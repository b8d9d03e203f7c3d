/*
 * Lists past opponents as clickable rows built from a hidden template, and a click asks the
 * container to request a rematch with that opponent. Hiding the list leaves the view to the
 * selected-opponent or invite-sent panels, and disabling the panel destroys the rows.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using PELLAVEL;
using PELLAVEL.Extension;

[Serializable]
public class RematchPanel : PanelParent {
	public GEAnim m_Animation;

	[SerializeField]
	private Button m_BBack;

	[SerializeField]
	private Button m_BClose;

	[SerializeField]
	private ScrollRect m_SVOpponentHistory;
	[SerializeField]
	private OpponentDetailPanel m_OpponentDetailPanel;

	[SerializeField]
	private SelectedOpponentPanel m_SelectedOpponentPanel;

	[SerializeField]
	private InviteSentPanel m_InviteSentPanel;
	

	OpponentDetailPanel[] opponentDetailPanels;

	

	public override void InitContainer(FriendMatchScreen _container)
	{
		base.InitContainer(_container);
		m_InviteSentPanel.Container = _container;
		// The back button calls InitScreen directly, without the click sound that the close button
		// plays.
		m_BBack.onClick.AddListener(container.InitScreen);
		m_BClose.onClick.AddListener(delegate {
			MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
			container.CloseHandler(); 
		});
		m_OpponentDetailPanel.gameObject.SetActive(false);
	}

	public void OnDisable()
	{
		m_Panel.SetActive(false);
		if (opponentDetailPanels!=null)
		{
			for (var i = 0 ; i < opponentDetailPanels.Length;i++) {
				GameObject.Destroy(opponentDetailPanels[i].gameObject);
			}
		}
		opponentDetailPanels = null;
	}


	public void ShowOpponentPanel(HTUser[] _opponents)
	{
		m_SelectedOpponentPanel.m_Panel.SetActive(false);
		m_InviteSentPanel.m_Panel.SetActive(false);
		m_SVOpponentHistory.gameObject.SetActive(true);
		// The array is sized before the list is built so the callback can record row i at index i,
		// which OnDisable later destroys.
		opponentDetailPanels = new OpponentDetailPanel[_opponents.Length];

		
		m_SVOpponentHistory.UpdateScrollVecticalContent(m_OpponentDetailPanel.rectTransform(),_opponents.Length, (rt,i)=>{
			var opdp = rt.GetComponent<OpponentDetailPanel>();
			opdp.UpdatePanel(_opponents[i]);
			
			// The listener captures the callback's own i, so each row requests a rematch with the
			// opponent it displays.
			opdp.GetComponent<Button>().onClick.AddListener(delegate {
				MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
				container.RematchRequest(_opponents[i]);
			});
			
			opponentDetailPanels[i] = opdp;
		} , 20,false);


		
	}
	
	public void ShowSelectedOpponent(HTUser _user)
	{
		
		
		m_SVOpponentHistory.gameObject.SetActive(false);

		
	}

	public void ShowInviteSent(HTMatch match)
	{
		// The invite panel gets its opponent from the match, not from the opponents list.
		m_SVOpponentHistory.gameObject.SetActive(false);
		m_InviteSentPanel.ShowInviteSentPanel(match.Opponent);
	}



}
