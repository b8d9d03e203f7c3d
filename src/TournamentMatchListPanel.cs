/*
 * Shows the matches of one tournament as rows in a scroll view, with a game ticker view that swaps
 * places with the list. ShowPanel stores the tournament, which the button listeners read at click
 * time and pass with an action name to TournamentMatchListPanelHandler. It rebuilds the rows into
 * currentGamePanels and starts one of two coroutines: a per-second countdown of each row's
 * ExpiringTime, or, once the countdown is judged ended, a single report after ten seconds. Both
 * report through MatchExpiredHandler; OnDisable destroys the rows and stops the running coroutine.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using PELLAVEL.Extension;

public class TournamentMatchListPanel : MonoBehaviour
{
	#region Variables and Properties
	/// <summary>
	/// Action names passed as the first argument of TournamentMatchListPanelHandler, one per
	/// button.
	/// </summary>
	public const string INFO = "Info";
	public const string REWARD = "Reward";
	public const string LEAGUE_TABLE = "LeagueTable";
	public const string STORE = "Store";
	public const string BACK = "Back";

	public System.Action<string, HTTournament> TournamentMatchListPanelHandler = (string action, HTTournament tournament) => {; };
	public System.Action<HTTournament> MatchExpiredHandler = (HTTournament tournament) => {; };
	public System.Action gameTickerCloseHandler = () => { };

	[SerializeField] private Button	m_InfoButton;
	[SerializeField] private Button m_RewardButton;
	[SerializeField] private Button m_LeagueTableButton;
	[SerializeField] private Button m_StoreButton;
	[SerializeField] private Button m_BackButton;
	[SerializeField] private ScrollRect	m_TournamentMatchesContainer;
	[SerializeField] private MatchPanel		m_TournamentMatchPanel;
	[SerializeField] private GameTickerPanel m_GameTickerPanel ;
	[SerializeField] private Text m_Title ;

	private MatchPanel[] currentGamePanels;
	public MatchPanel[] CurrentGamePanels
	{
		get { return currentGamePanels; }
	}

	private HTTournament tournament;
	private Coroutine expiringTimeRoutine;


	public bool GameTickerActive
	{
		get { return m_GameTickerPanel.gameObject.activeSelf; }
	}
	#endregion

	#region Unity Built-In's
	private void Awake()
	{
		// The panel starts hidden and is shown only by ShowPanel.
		gameObject.SetActive(false);
		m_TournamentMatchPanel.gameObject.SetActive(false);
		m_GameTickerPanel.gameObject.SetActive (false);
		// Closing the ticker calls gameTickerCloseHandler first, then brings the match list back.
		m_GameTickerPanel.OnCloseHandler += () => { 
			gameTickerCloseHandler ();
			m_TournamentMatchesContainer.gameObject.SetActive (true);
			m_GameTickerPanel.gameObject.SetActive (false);
		};
	}

	void Start()
	{
		// Each listener reads the tournament field when clicked, so it passes the one from the
		// latest ShowPanel, or null before any.
		m_InfoButton.onClick.AddListener(() =>
		{
			TournamentMatchListPanelHandler(INFO, tournament);
		});
		m_RewardButton.onClick.AddListener(() =>
		{
			TournamentMatchListPanelHandler(REWARD, tournament);
		});
		m_LeagueTableButton.onClick.AddListener(() =>
		{
			TournamentMatchListPanelHandler(LEAGUE_TABLE, tournament);
		});
		m_StoreButton.onClick.AddListener(() =>
		{
			TournamentMatchListPanelHandler(STORE, tournament);
		});
		m_BackButton.onClick.AddListener(() =>
		{
			TournamentMatchListPanelHandler(BACK, tournament);
		});
	}

	private void OnDisable()
	{
        // The coroutine is stopped here only when rows exist; ShowPanel always leaves at least an
        // empty array, so after any showing this holds.
        if (currentGamePanels != null)
        {
            for (int i = 0; i < currentGamePanels.Length; i++)
            {
                Destroy(currentGamePanels[i].gameObject);
            }
            currentGamePanels = null;
            if (expiringTimeRoutine != null)
                StopCoroutine(expiringTimeRoutine);
        }
	}

	#endregion

	#region Private and Protected Methods
	public void ShowPanel(HTTournament tournament)
	{
		this.tournament = tournament;
		m_Title.text = tournament.Name;

		gameObject.SetActive(true);

		m_GameTickerPanel.gameObject.SetActive (false);
		m_TournamentMatchesContainer.gameObject.SetActive (true);

		int secs = tournament.CountDown.HoursToSeconds ();
		bool countdownEnded = false;
		// Example: a PLAYING tournament with a zero count, a TABULATING one, or any TABULATING
		// match marks the countdown as ended, so every row shows its ended state.
		if (
			(tournament.Status == HTTournament.TournamentStatusType.PLAYING && secs == 0)
			|| tournament.Status == HTTournament.TournamentStatusType.TABULATING
			|| (tournament.Matches != null && Array.FindIndex (tournament.Matches, (HTMatch t) => t.Status == HTMatch.MatchStatus.TABULATING) > -1)) {
			countdownEnded = true;
		}

		// The rows of an earlier showing go first, so a refresh does not list every match again.
		OnDisable();
		if (tournament.Matches != null)
		{
			currentGamePanels = new MatchPanel[tournament.Matches.Length];
			m_TournamentMatchesContainer.UpdateScrollVecticalContent(m_TournamentMatchPanel.rectTransform(), tournament.Matches.Length, (rect, i) =>
			{
				MatchPanel panel = rect.GetComponent<MatchPanel>();
				panel.UpdatePlayer(tournament.Matches[i].Opponent);
				if (!countdownEnded)
					panel.UpdateGame(tournament.Matches[i]);
				else
					panel.UpdateGameEnded();
				currentGamePanels[i] = panel;
			});
		}
		else
			currentGamePanels = new MatchPanel[0];
		if (expiringTimeRoutine != null)
			StopCoroutine(expiringTimeRoutine);
		if (countdownEnded)
			expiringTimeRoutine = StartCoroutine(delayToRefresh ());
		else
			expiringTimeRoutine = StartCoroutine(expiringTimeCountdown());
	}
	private IEnumerator expiringTimeCountdown()
	{
		while (true)
		{
			yield return new WaitForSeconds(1);
			for (int i = 0; i < CurrentGamePanels.Length; i++)
			{
				int secs = CurrentGamePanels[i].ExpiringTime.HoursToSeconds();
				// Rows already at zero are skipped, so each row reports once: a row at two seconds
				// goes to one, then to zero and fires the handler.
				if (secs > 0)
				{
					secs--;
					secs = Mathf.Max(0, secs);
					CurrentGamePanels[i].ExpiringTime = secs.SecondsToHours();

					if (secs == 0)
					{
						// The handler is given the whole tournament, not the row's match.
						MatchExpiredHandler(tournament);
					}
				}
			}
		}
	}
	private IEnumerator delayToRefresh(){
		// WaitForSeconds uses scaled time, so this ten-second wait follows Time.timeScale.
		yield return new WaitForSeconds (10);
		MatchExpiredHandler (tournament);
	}

	public void ShowGameTicker(HTMatch _match)
	{
		m_GameTickerPanel.UpdateContent(_match);
		m_GameTickerPanel.gameObject.SetActive (true);
		m_TournamentMatchesContainer.gameObject.SetActive (false);
	}
	#endregion
}
