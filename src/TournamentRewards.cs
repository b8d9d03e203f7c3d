/*
 * A rewards panel. The first entry of tournament.Rewards supplies the champion label and note, and
 * the entries after it fill the consolation rows in order. The back button is shown according to
 * the flag passed to Init.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using PELLAVEL.Extension;

public class TournamentRewards : MonoBehaviour
{
    [SerializeField] private Image m_ChampionTrophy;
    [SerializeField] private Text m_ChampionReward;
    [SerializeField] private Text m_SubHeader;
    [SerializeField] private Text[] m_ConsolationPlacements;
    [SerializeField] private Text[] m_ConsolationRewards;
    [SerializeField] private Button m_BBack;
    

    private HTTournament tournament;
    private bool backNavigationEnabled;

    public event Action OnBackHandler;


    void Start () {
		// The click listener is attached only when the back button is active at the moment Start
		// runs.
		if(m_BBack.gameObject.activeSelf)
			m_BBack.onClick.AddListener(()=>{
				MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
				OnBackHandler();
			});
	}

    public void Init(HTTournament tournament, bool backNavigationEnabled) {
        this.tournament = tournament;
        this.backNavigationEnabled = backNavigationEnabled;
        UpdatePanel();
    }

    public void UpdatePanel()
    {
        m_BBack.gameObject.SetActive(backNavigationEnabled);
        if (tournament.TrophyURL != null)
        {
            CanvasExtension.LoadImage(m_ChampionTrophy, this, tournament.TrophyURL, null);
        }
        
        TournamentReward[] rewards = tournament.Rewards;
        // A non-null Rewards needs at least one entry, and at most one more entry than the
        // consolation Text arrays hold.
        if (rewards != null) {
            m_ChampionReward.text = rewards[0].Label;
            m_SubHeader.text = string.Empty + rewards[0].Note;
            // With 4 rewards, entries 1 to 3 fill rows 0 to 2; a Rank of "2nd" shows as "2nd:".
            // Rows past the last reward keep their earlier text.
            for (int i = 1; i < rewards.Length; i++){
				m_ConsolationPlacements[i-1].text = rewards[i].Rank + ":";
				// Prefixing string.Empty turns a null Label into an empty string.
				m_ConsolationRewards[i-1].text = string.Empty + rewards[i].Label;
			}
        }
    }
}
