/*
 * Shows one tournament as a card and turns clicks into a single TournamentEventHandler call.
 * UpdateGame stores the tournament in TournamentMatch, fills fee, level and name, and leaves
 * exactly one of five action buttons visible; every button routes to onActionHandler.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using PELLAVEL.Extension;

public class TournamentMatchPanel : MonoBehaviour
{
	#region Variables and Properties
	/// <summary>
	/// Raised without a null check, so a subscriber must be attached before any button is clicked.
	/// </summary>
	public event System.Action<HTTournament> TournamentEventHandler;

	[SerializeField] private Text	m_TEndingTime;
	[SerializeField] private Image	m_IThumbnail;
	[SerializeField] private Image	m_ICash;
	[SerializeField] private Image	m_ICoin;
	[SerializeField] private Text	m_TFee;
	[SerializeField] private Text	m_TMinLevel;
	[SerializeField] private Text	m_TName;
	[SerializeField] private Button	m_BPlay;
	[SerializeField] private Button	m_BJoin;
	[SerializeField] private Button	m_BWaiting;
	[SerializeField] private Button	m_BLocked;
	[SerializeField] private Button	m_BEnded;
	[SerializeField] private Image m_CounterContainer;
	[SerializeField] private Text m_CounterLabel;
    [SerializeField] private Image m_Trophy;

	private string expiringTimeTitle;
	private string expiringTime;

	public HTTournament TournamentMatch { get; private set; }
	#endregion

	#region Unity Built-In's
	void Start()
	{
		m_BPlay.onClick.AddListener(onActionHandler);
		m_BJoin.onClick.AddListener(onActionHandler);
		m_BWaiting.onClick.AddListener(onActionHandler);
		m_BLocked.onClick.AddListener(onActionHandler);
		m_BEnded.onClick.AddListener(onActionHandler);
	}

    #endregion

    #region Private and Protected Methods
    public void UpdateGame(HTTournament tournament)
	{
		TournamentMatch = tournament;
		
		m_ICash.gameObject.SetActive(tournament.FeeUnit == HTTournament.FeeUnitType.CASH);
		m_ICoin.gameObject.SetActive(tournament.FeeUnit == HTTournament.FeeUnitType.COIN);
		// N0 groups digits and drops decimals by the current culture, e.g. 12500 shows as "12,500"
		// under en-US.
		m_TFee.text = tournament.Fee.ToString("N0");
		m_TMinLevel.text = "≥LVL " + tournament.MinLevel.ToString();
		m_TName.text = tournament.Name;

		// All buttons are hidden first so a reused card never keeps the button of an earlier
		// status.
		m_BPlay.gameObject.SetActive(false);
		m_BJoin.gameObject.SetActive(false);
		m_BWaiting.gameObject.SetActive(false);
		m_BLocked.gameObject.SetActive(false);
		m_BEnded.gameObject.SetActive(false);

        // Only a joined player gets Play (PLAYING) or Waiting (OPEN_FOR_ENROL, WAITING_TO_START);
        // an unjoined player gets Join only while OPEN_FOR_ENROL. ENDED gets Ended, and every
        // other case, PENDING_ENROLMENT included, gets Locked.
        if (tournament.Status == HTTournament.TournamentStatusType.PENDING_ENROLMENT)
			m_BLocked.gameObject.SetActive(true);
		else if (tournament.Status == HTTournament.TournamentStatusType.ENDED)
			m_BEnded.gameObject.SetActive(true);
		else if (tournament.Status == HTTournament.TournamentStatusType.OPEN_FOR_ENROL)
		{
			if (tournament.Joined)
				m_BWaiting.gameObject.SetActive(true);
			else
				m_BJoin.gameObject.SetActive(true);
		}
		else if (tournament.Status == HTTournament.TournamentStatusType.WAITING_TO_START)
		{
			if (tournament.Joined)
				m_BWaiting.gameObject.SetActive(true);
			else
				m_BLocked.gameObject.SetActive(true);
		}
		else if (tournament.Status == HTTournament.TournamentStatusType.PLAYING)
		{
			if (tournament.Joined)
				m_BPlay.gameObject.SetActive(true);
			else
				m_BLocked.gameObject.SetActive(true);
		}
		else
			m_BLocked.gameObject.SetActive(true);

		// A count of zero hides the badge; any other value shows it with that number.
		if (tournament.ActiveMatchCount == 0)
		{
			m_CounterContainer.gameObject.SetActive(false);
		}
		else
		{
			m_CounterContainer.gameObject.SetActive(true);
			m_CounterLabel.text = tournament.ActiveMatchCount.ToString();
		}
            // A null URL leaves the trophy image from an earlier tournament in place.
            if (tournament.TrophyURL != null)
                m_Trophy.LoadImage(this, tournament.TrophyURL);
		UpdateExpiringTitle(tournament.ExpiringTimeTitle);
	}

	public void UpdateExpiringTitle(string title)
	{
		m_TEndingTime.text = title;
	}

	private void onActionHandler()
	{
        if (enabled)
        {
            // Disabling the component does not stop the buttons, but the enabled check above makes
            // later clicks do nothing until it is enabled again.
            enabled = false;
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            TournamentEventHandler(TournamentMatch);
        }
	}

	#endregion
}
