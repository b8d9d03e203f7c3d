using UnityEngine;
using UnityEngine.UI;
using System;
using PELLAVEL.Extension;

/// <summary>
/// League table with the player's row plus one copy of a hidden template row per opponent.
/// </summary>
public class TournamentLeagueTable : MonoBehaviour
{
    [SerializeField] private Button m_BBack;
    [SerializeField] private TournamentLeagueList m_PersonalLeagueData;
    [SerializeField] private TournamentLeagueList m_LeagueDataReference;
    private TournamentLeagueList[] opponentLeagueData;

    private HTTournament tournament;
    private bool backNavigationEnabled;

    public event Action OnBackHandler;


    void Start () {
        m_LeagueDataReference.gameObject.SetActive(false);
        // The listener is added only if the back button is active at Start; if it starts hidden,
        // the button never gets a listener even if shown later.
        if (m_BBack.gameObject.activeSelf)
        {
            m_BBack.onClick.AddListener(() => {
                MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
                OnBackHandler();
            });
        }
    }

    public void Init(HTTournament tournament, bool backNavigationEnabled) {
        this.backNavigationEnabled = backNavigationEnabled;
        this.tournament = tournament;
        UpdatePanels();
    }

    public void UpdatePanels() {
        m_BBack.gameObject.SetActive(backNavigationEnabled);
        m_PersonalLeagueData.InitPanel(tournament.PersonalScoreboard);

        // Rows are rebuilt on every update; the copies made earlier are removed only in OnDisable.
        opponentLeagueData = new TournamentLeagueList[tournament.OtherScoreboards.Length];

        for (int i = 0; i < tournament.OtherScoreboards.Length; i++) {
            opponentLeagueData[i] = m_LeagueDataReference.transform.Duplicate().GetComponent<TournamentLeagueList>();
            opponentLeagueData[i].InitPanel(tournament.OtherScoreboards[i]);
        }
    }

    void OnDisable()
    {
        // Removal relies on OtherScoreboards having the same length as when the rows were built.
        if (tournament != null
            && tournament.OtherScoreboards != null)
        {
            for (int i = 0; i < tournament.OtherScoreboards.Length; i++)
            {
                Destroy(opponentLeagueData[i].gameObject);
            }
        } 
    }
}
