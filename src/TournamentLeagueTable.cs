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
        // The listener is added whether or not the back button is shown yet, so it works once
        // a later Init shows it.
        m_BBack.onClick.AddListener(() => {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            OnBackHandler();
        });
    }

    public void Init(HTTournament tournament, bool backNavigationEnabled) {
        this.backNavigationEnabled = backNavigationEnabled;
        this.tournament = tournament;
        UpdatePanels();
    }

    public void UpdatePanels() {
        m_BBack.gameObject.SetActive(backNavigationEnabled);
        m_PersonalLeagueData.InitPanel(tournament.PersonalScoreboard);

        // Rows are rebuilt on every update; the copies made earlier go first.
        OnDisable();
        opponentLeagueData = new TournamentLeagueList[tournament.OtherScoreboards.Length];

        for (int i = 0; i < tournament.OtherScoreboards.Length; i++) {
            opponentLeagueData[i] = m_LeagueDataReference.transform.Duplicate().GetComponent<TournamentLeagueList>();
            opponentLeagueData[i].InitPanel(tournament.OtherScoreboards[i]);
        }
    }

    void OnDisable()
    {
        // The rows built last are removed, however many scoreboards the tournament holds now.
        if (opponentLeagueData != null)
        {
            for (int i = 0; i < opponentLeagueData.Length; i++)
            {
                Destroy(opponentLeagueData[i].gameObject);
            }
            opponentLeagueData = null;
        } 
    }
}
