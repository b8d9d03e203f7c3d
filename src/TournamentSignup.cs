/*
 * Fills a tournament signup screen for one user and forwards its button clicks as events.
 * InitSignup must run first: it stores the tournament and user, which every other member reads,
 * and calls UpdatePanels. UpdatePanels resets the buttons and currency icons, then sets the status
 * text, description, defending champion, trophy, level, fee, one of the join, waiting or locked
 * buttons, and the countdown text. CheckUserQualifications decides both the JOIN NOW text and
 * whether Join is offered, and sets the CanJoin flag that the Join click passes on.
 */
using PELLAVEL.Extension;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TournamentSignup : MonoBehaviour
{
    [SerializeField] private Text m_Description;
    [SerializeField] private GameObject m_DefendingChampionPanel;
    [SerializeField] private Image m_Champion_Thumbnail;
    [SerializeField] private Text m_Champion_TeamName;
    [SerializeField] private Text m_Champion_SocialName;
    [SerializeField] private Text m_Champion_CountryCode;
    [SerializeField] private Button m_BRules;
    [SerializeField] private Button m_BRewards;
    [SerializeField] private Button m_BLeagueTable;
    [SerializeField] private Text m_EnrollmentStatus;
    [SerializeField] private Image m_Trophy;
    [SerializeField] private Image m_Signup_Cash;
    [SerializeField] private Image m_Signup_Coins;
    [SerializeField] private Text m_CurrencyRequired;
    [SerializeField] private Text m_Countdown;
    [SerializeField] private Text m_RequiredLvl;
    [SerializeField] private Button m_BJoin;
    [SerializeField] private Button m_BWaiting;
    [SerializeField] private Button m_BLocked;

    /// <summary>
    /// These events are raised with no null check, so each one a button uses needs a subscriber
    /// before that button is clicked.
    /// </summary>
    public event System.Action OnRulesHandler;
    public event System.Action OnRewardsHandler;
    public event System.Action OnLeagueHandler;
    public event System.Action<bool, string> OnJoinTournamentHandler;
    public event System.Action OnCountdownCompleteHandler;
    public event System.Action OnWaitingTournamentHandler;
    public event System.Action OnLockedTournamentHandler;

    private HTUser user;
    private HTTournament tournament;
    /// <summary>
    /// Only CheckUserQualifications writes this, and only to true; a failed check keeps whatever
    /// value it had.
    /// </summary>
    private bool CanJoin;
    private Coroutine countdownLoop;

    void Start()
    {
        m_BRules.onClick.AddListener(() =>
        {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            OnRulesHandler();
        });
        m_BRewards.onClick.AddListener(() =>
        {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            OnRewardsHandler();
        });
        m_BLeagueTable.onClick.AddListener(() =>
        {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            OnLeagueHandler();
        });
        m_BJoin.onClick.AddListener(() =>
        {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            // The fee goes out as plain digits, e.g. 1500 as "1500".
            OnJoinTournamentHandler(CanJoin, tournament.Fee.ToString());
        });
    }

    public void InitSignup(HTTournament tournament, HTUser user)
    {
        this.user = user;
        this.tournament = tournament;
        UpdatePanels();
    }

    public void UpdatePanels()
    {
        // Everything optional is hidden first so the branches below show only what this tournament
        // needs.
        m_BJoin.gameObject.SetActive(false);
        m_BLocked.gameObject.SetActive(false);
        m_BWaiting.gameObject.SetActive(false);
        m_Signup_Coins.gameObject.SetActive(false);
        m_Signup_Cash.gameObject.SetActive(false);
        if (tournament.Status == HTTournament.TournamentStatusType.OPEN_FOR_ENROL)
        {
            if (!tournament.Joined)
            {
                if (CheckUserQualifications())
                {
                    // Can join by user level
                    m_EnrollmentStatus.text = "JOIN NOW";
                }
                else
                {
                    // Cant join by user level
                    m_EnrollmentStatus.text = "DID NOT QUALIFY";
                }
            }
            else
            {
                // Already Joined
                m_EnrollmentStatus.text = "STARTING SOON";
            }
        }
        else if (tournament.Status == HTTournament.TournamentStatusType.WAITING_TO_START)
        {
            // WAITING_TO_START shows STARTING SOON whether or not the user joined; all other
            // statuses fall to LOCKED.
            m_EnrollmentStatus.text = "STARTING SOON";
        }
        else
        {
            m_EnrollmentStatus.text = "LOCKED";
        }
        // A null description leaves the text from an earlier call in place; the same holds for a
        // null trophy or champion thumbnail URL.
        if (tournament.Description != null)
            m_Description.text = tournament.Description;
        if (tournament.Champion != null)
        {
            HTUser champion = tournament.Champion;
            m_DefendingChampionPanel.SetActive(true);
            if (champion.ThumbnailURL != null)
                m_Champion_Thumbnail.LoadImage(this, champion.ThumbnailURL);
            // Empty champion fields show a placeholder: "-" for team and name, "N/A" for the
            // country code.
            if (champion.TeamName == string.Empty)
                m_Champion_TeamName.text = "-";
            else
                m_Champion_TeamName.text = champion.TeamName;

            if (champion.Name == string.Empty)
                m_Champion_SocialName.text = "-";
            else
                m_Champion_SocialName.text = champion.Name;

            if (champion.CountryCode == string.Empty)
                m_Champion_CountryCode.text = "N/A";
            else
                m_Champion_CountryCode.text = champion.CountryCode;
        }
        else
            m_DefendingChampionPanel.SetActive(false);

        if (tournament.TrophyURL != null)
            m_Trophy.LoadImage(this, tournament.TrophyURL);

        m_RequiredLvl.text = "≥LVL" + tournament.MinLevel;
        // Concatenating with an empty string prints the fee without grouping, so 12500 shows as
        // "12500" here.
        m_CurrencyRequired.text = string.Empty + tournament.Fee;
        // Any fee unit other than CASH shows the coin icon.
        if (tournament.FeeUnit == HTTournament.FeeUnitType.CASH)
            m_Signup_Cash.gameObject.SetActive(true);
        else
            m_Signup_Coins.gameObject.SetActive(true);

        // A joined user always sees Waiting, whatever the status; an unjoined one sees Join only
        // when OPEN_FOR_ENROL and qualified, and Locked otherwise.
        if (!tournament.Joined)
        {
            switch (tournament.Status)
            {
                case HTTournament.TournamentStatusType.PENDING_ENROLMENT:
                    m_BLocked.gameObject.SetActive(true);
                    break;
                case HTTournament.TournamentStatusType.OPEN_FOR_ENROL:
                    if (CheckUserQualifications())
                        m_BJoin.gameObject.SetActive(true);
                    else
                        m_BLocked.gameObject.SetActive(true);
                    break;
                case HTTournament.TournamentStatusType.WAITING_TO_START:
                    m_BLocked.gameObject.SetActive(true);
                    break;
                default:
                    m_BLocked.gameObject.SetActive(true);
                    break;
            }
        }
        else
            m_BWaiting.gameObject.SetActive(true);
        // The countdown is refreshed every second only when NextDate is null, and otherwise it is
        // set once. The loop of an earlier call is stopped first, so only one runs.
        if (countdownLoop != null)
            StopCoroutine(countdownLoop);
        if (tournament.NextDate == null)
            countdownLoop = StartCoroutine(startCountdown());
        else
            m_Countdown.text = tournament.ExpiringTimeTitle;
    }
    public bool CheckUserQualifications()
    {
        // A level equal to MinLevel qualifies: with MinLevel 5, level 4 returns false and level 5
        // returns true. user must already be set by InitSignup.
        if (user.Level < tournament.MinLevel)
        {
            return false;
        }
        CanJoin = true;
        return true;
    }

    private IEnumerator startCountdown()
    {
        while (true)
        {
            // The first wait comes before the first write, so the countdown text keeps its earlier
            // value for about one second after UpdatePanels starts the loop.
            yield return new WaitForSeconds(1);

            m_Countdown.text = tournament.ExpiringTimeTitle;
        }
    }
}
