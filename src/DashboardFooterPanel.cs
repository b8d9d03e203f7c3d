/*
 * Drives the dashboard's bottom navigation bar: five buttons that each play a click sound and
 * raise their own event, three badge counters, and a highlight on the base image of the tab in
 * view. HighlightCurrentList remembers the last highlighted tab, so a caller can clear all
 * highlights with none and bring the last one back with restore. Two properties show or hide the
 * top-scroll markers of the active and pending lists.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class DashboardFooterPanel : MonoBehaviour {
    [SerializeField] private Button m_BCurrentGame;
    [SerializeField] private Button m_BPendingGame;
    [SerializeField] private Button m_BLeaderboard;
    [SerializeField] private Button m_BTournament;
    [SerializeField] private Button m_BStore;

    [SerializeField] private Image m_ActiveCounter;
    [SerializeField] private Text m_TXT_ActiveCounter;
    [SerializeField] private Image m_PendingCounter;
    [SerializeField] private Text m_TXT_PendingCounter;
    [SerializeField] private Image m_TournamentCounter;
    [SerializeField] private Text m_TXT_TournamentCounter;

    [SerializeField] private Image m_ActiveButtonBase;
    [SerializeField] private Image m_PendingButtonBase;
    [SerializeField] private Image m_LeaderboardButtonBase;
    [SerializeField] private Image m_TournamentButtonBase;

    [SerializeField] private Image m_ActiveTopScroll;
    [SerializeField] private Image m_PendingTopScroll;
    
    /// <summary>
    /// Only the four tab bases are recoloured; the store button has no base image here.
    /// </summary>
    private Color highlightColor = Color.red;
    private Color defaultColor = Color.white;

    public event Action OnCurrentGameClick;
    public event Action OnPendingGameClick;
    public event Action OnLeaderboardClick;
    public event Action OnTournamentClick;
    public event Action OnPlaystoreClick;

    /// <summary>
    /// none and restore are commands to HighlightCurrentList rather than tabs, and neither is ever
    /// stored in CurrentPanelIndex.
    /// </summary>
    public enum CurrentPanel
    {
        active_match_list,
        pending_match_list,
        leaderboard,
        tournament,
        none,
        restore
    }

    /// <summary>
    /// The last highlighted tab. Its default is the first member, active_match_list, so Start
    /// highlights the current-games tab unless an earlier call has set another.
    /// </summary>
    private CurrentPanel CurrentPanelIndex;

    public bool ActiveScrollToggle
    {
        get { return m_ActiveTopScroll.gameObject.activeSelf; }
        set { m_ActiveTopScroll.gameObject.SetActive(value); }
    }

    /// <summary>
    /// Reads and writes the active state of the pending list's top-scroll marker directly.
    /// </summary>
    public bool PenddingScrollToggle
    {
        get { return m_PendingTopScroll.gameObject.activeSelf; }
        set { m_PendingTopScroll.gameObject.SetActive(value); }
    }

    #region UNITY_CALLS
    void Start()
    {
        // Start hides both markers, so any value set through the two properties before Start is
        // overwritten.
        m_ActiveTopScroll.gameObject.SetActive(false);
        m_PendingTopScroll.gameObject.SetActive(false);

        // Each handler plays the click sound before raising its event.
        m_BCurrentGame.onClick.AddListener(() => 
        {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            OnCurrentGameClick();
        });

        m_BPendingGame.onClick.AddListener(() => 
        {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            OnPendingGameClick();
        });

        m_BLeaderboard.onClick.AddListener(() => 
        {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            OnLeaderboardClick();
        });

        m_BTournament.onClick.AddListener(() =>
        {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            OnTournamentClick();
        });

        m_BStore.onClick.AddListener(() =>
        {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            OnPlaystoreClick();
        });

        HighlightCurrentList(CurrentPanelIndex);
    }
    #endregion

    #region COUNTER

    /// <summary>
    /// Shows the badge only for a positive count and caps the text: 5 shows "5", 150 shows "99+",
    /// and 0 or less hides the badge and clears its text. The pending and tournament counters below
    /// follow the same rule.
    /// </summary>
    public void ActiveCounterUpdate(int i)
    {
        if (i > 0)
        {
            m_ActiveCounter.gameObject.SetActive(true);

            if (i > 99)
            {
                m_TXT_ActiveCounter.text = "99+";
            }
            else
            {
                m_TXT_ActiveCounter.text = "" + i;
            }

        }
        else
        {
            m_ActiveCounter.gameObject.SetActive(false);
            m_TXT_ActiveCounter.text = "";
        }
    }

    public void PendingCounterUpdate(int i)
    {
        if (i > 0)
        {
            m_PendingCounter.gameObject.SetActive(true);

            if (i > 99)
            {
                m_TXT_PendingCounter.text = "99+";
            }
            else
            {
                m_TXT_PendingCounter.text = "" + i;
            }

        }
        else
        {
            m_PendingCounter.gameObject.SetActive(false);
            m_TXT_PendingCounter.text = "";
        }
    }

    public void TournamentCounterUpdate(int i)
    {
        if (i > 0)
        {
            m_TournamentCounter.gameObject.SetActive(true);

            if (i > 99)
            {
                m_TXT_TournamentCounter.text = "99+";
            }
            else
            {
                m_TXT_TournamentCounter.text = "" + i;
            }

        }
        else
        {
            m_TournamentCounter.gameObject.SetActive(false);
            m_TXT_TournamentCounter.text = "";
        }
    }

    #endregion




    #region PANELS

    public void HighlightCurrentList(CurrentPanel _cp)
    {
        // All four bases are reset first, so at most one tab is highlighted at any time.
        m_ActiveButtonBase.color = defaultColor;
        m_PendingButtonBase.color = defaultColor;
        m_LeaderboardButtonBase.color = defaultColor;
        m_TournamentButtonBase.color = defaultColor;

        switch (_cp)
        {
            case CurrentPanel.active_match_list:
                m_ActiveButtonBase.color = highlightColor;
                CurrentPanelIndex = CurrentPanel.active_match_list;
                break;
            case CurrentPanel.pending_match_list:
                m_PendingButtonBase.color = highlightColor;
                CurrentPanelIndex = CurrentPanel.pending_match_list;
                break;
            case CurrentPanel.leaderboard:
                m_LeaderboardButtonBase.color = highlightColor;
                CurrentPanelIndex = CurrentPanel.leaderboard;
                break;
            case CurrentPanel.tournament:
                    m_TournamentButtonBase.color = highlightColor;
                    CurrentPanelIndex = CurrentPanel.tournament;
                    break;
            // none leaves every base white but keeps the stored tab, so a later restore can bring
            // it back.
            case CurrentPanel.none:
                break;
            case CurrentPanel.restore:
                // Re-applies the stored tab. Only the four tab cases write CurrentPanelIndex, so
                // this recursion goes at most one level deep.
                HighlightCurrentList(CurrentPanelIndex);
                break;
        }
    }
    #endregion
}
