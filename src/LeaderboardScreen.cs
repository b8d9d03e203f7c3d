/*
 * Shows three ranked leaderboards (goals scored, total won, goals saved) as horizontal category
 * pages, plus the user's own rank in each. Clicking All Time or Monthly raises
 * LeaderboardScreenEventHandler. Data comes back through ShowTimeFrame, which holds it until the
 * screen's move-in animation has finished. Each call tears down the previous rows and clones fresh
 * ones from hidden templates, keeping them in arrays so that removeContent and OnDisable can
 * destroy them.
 */
using System;
using DG.Tweening;
using PELLAVEL.Extension;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LeaderboardScreen : HTScreen
{
	/// <summary>
	/// Raised with ALLTIME or MONTHLY when a time-frame button is clicked.
	/// </summary>
	public event EventHandler<LeaderboardScreenEventArgs> LeaderboardScreenEventHandler;
	public event Action OnCloseHandler;
    
    [SerializeField]
    private GameObject m_Content;
    [SerializeField]
    private GameObject m_Loading;

    [SerializeField]
    private Button m_BClose;

    [SerializeField]
    private Button m_BAllTime;
    [SerializeField]
    private Button m_BMonthly;

    [SerializeField]
    private ScrollRect m_SRCategory;

    [SerializeField]
    private GameObject[] m_CategoryObjects;
    
    [SerializeField]
    private ScrollRect m_SRGoalScored;
    [SerializeField]
    private ScrollRect m_SRTotalWon;
    [SerializeField]
    private ScrollRect m_SRGoalSaved;

    [SerializeField]
    private LeaderboardDetailPanel m_UserGoalScoredPanel;
    [SerializeField]
    private LeaderboardDetailPanel m_UserTotalWonPanel;
    [SerializeField]
    private LeaderboardDetailPanel m_UserGoalSavedPanel;

    [SerializeField]
    private LeaderboardDetailPanel m_PGoalScoredDetail;
    [SerializeField]
    private LeaderboardDetailPanel m_PTotalWonDetail;
    [SerializeField]
    private LeaderboardDetailPanel m_PGoalSavedDetail;

    [SerializeField]
    private Toggle[] m_TPages;

    public HTUser User
    {
        private get;
        set;
    }
    private LeaderboardDetailPanel[] goalScoredPanels;
    private LeaderboardDetailPanel[] totalWonPanels;
    private LeaderboardDetailPanel[] goalSavedPanels;

    /// <summary>
    /// The last data given to ShowTimeFrame, kept so the move-in callback can replay it; null until
    /// the first call.
    /// </summary>
    private Leaderboard? leaderboardData;
    /// <summary>
    /// False until the move-in animation completes, or true at once when there is no screen
    /// animation.
    /// </summary>
    private bool isMoveIn;
    public override void Awake()
    {
        base.Awake();
        // The screen starts in the loading state until data is shown.
        InitScreen();

        // init
        m_PGoalScoredDetail.gameObject.SetActive(false);
        m_PTotalWonDetail.gameObject.SetActive(false);
        m_PGoalSavedDetail.gameObject.SetActive(false);

        m_TPages[0].isOn = true;

        m_SRCategory.horizontal = false; // disable drag scroll
        m_SRCategory.vertical = false; // disable drag scroll

        // all time button
        m_BAllTime.onClick.AddListener(onAllTimeHandler);
        // monthly button
        m_BMonthly.onClick.AddListener(onMonthlyHandler);

        // category scroll
        var comp = new ScrollRectComponent(m_SRCategory, m_CategoryObjects);
        // Keeps the page toggles in step with the category index that ScrollRectComponent reports.
        comp.HorizontalUpdateEvent += index =>
        {
            m_TPages[index].isOn = true;
        };
        // One Select entry is shared by every toggle. It finds the selected toggle by name, so
        // toggle names must be unique. It then slides the content one page width per index: for
        // example, a width of 720 and index 2 move it to x = -1440 over 0.5 s, snapped to whole
        // pixels.
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.Select;
        entry.callback.AddListener(e =>
        {
            int selectIndex = Array.FindIndex(m_TPages, element => element.name == e.selectedObject.name);
            var width = ((RectTransform)m_SRCategory.transform).sizeDelta.x;
            m_SRCategory.content.transform.DOLocalMove(new Vector3(-width * selectIndex, 0, 0), 0.5F, true);

        });
        for (int i = 0; i < m_TPages.Length; i++)
        {
            m_TPages[i].gameObject.AddComponent<EventTrigger>().triggers.Add(entry);
        }

        // close button
        m_BClose.onClick.AddListener(() =>
        {
            OnCloseHandler();
        });

        if (m_ScreenAnimation != null)
        {
            // If data arrived before the animation ended, it is shown now.
            m_ScreenAnimation.OnAnimMoveInComplete += () =>
            {
                isMoveIn = true;
                if (leaderboardData != null)
                {
                    ShowTimeFrame(leaderboardData.Value);
                }
            };
        }
        else
        {
            isMoveIn = true;
        }
    }



    /// <summary>
    /// Rows are removed whenever the screen is disabled, so each opening rebuilds them.
    /// </summary>
    public void OnDisable()
    {
        removeContent();
    }

    public void InitScreen()
    {
        m_Content.SetActive(false);
        m_Loading.SetActive(true);
    }

    public void ShowTimeFrame(Leaderboard leaderboardData)
    {
        this.leaderboardData = leaderboardData;
        // Before move-in finishes, the data is only stored; the callback set up in Awake shows it
        // later.
        if (!isMoveIn)
        {
            return;
        }
        m_Content.SetActive(true);
        m_Loading.SetActive(false);

        // The button for the time frame already shown is disabled, so only the other one can be
        // pressed.
        m_BAllTime.interactable = !(leaderboardData.TimeFrameType == Leaderboard.TimeFrame.ALL);
        m_BMonthly.interactable = !(leaderboardData.TimeFrameType == Leaderboard.TimeFrame.MONTH);

        // Old rows go first; otherwise each call would add another full set.
        removeContent();

        // The arrays are sized to each list so removeContent can later destroy every clone. A
        // row's rank is its position plus one, so the first entry shows 1.
        goalScoredPanels = new LeaderboardDetailPanel[leaderboardData.GoalScoredList.Count];
        m_SRGoalScored.UpdateScrollVecticalContent(m_PGoalScoredDetail.rectTransform(), leaderboardData.GoalScoredList.Count,
            (rt, i) =>
            {
                LeaderboardDetailPanel goalScoredDetail = rt.GetComponent<LeaderboardDetailPanel>();
                goalScoredDetail.UpdateDetail(leaderboardData.GoalScoredList[i].Photo,
                    i + 1, 
                    leaderboardData.GoalScoredList[i].Name, 
                    leaderboardData.GoalScoredList[i].Score);
                goalScoredPanels[i] = goalScoredDetail;
            }
        );


        totalWonPanels = new LeaderboardDetailPanel[leaderboardData.TotalWonList.Count];
        m_SRTotalWon.UpdateScrollVecticalContent(m_PTotalWonDetail.rectTransform(), leaderboardData.TotalWonList.Count,
            (rt, i) =>
            {
                LeaderboardDetailPanel totalWinDetail = rt.GetComponent<LeaderboardDetailPanel>();
                totalWinDetail.UpdateDetail(leaderboardData.TotalWonList[i].Photo,
                    i + 1,
                    leaderboardData.TotalWonList[i].Name,
                    leaderboardData.TotalWonList[i].Score);
                totalWonPanels[i] = totalWinDetail;
            }
        );


        goalSavedPanels = new LeaderboardDetailPanel[leaderboardData.GoalSavedList.Count];
        m_SRGoalSaved.UpdateScrollVecticalContent(m_PGoalSavedDetail.rectTransform(), leaderboardData.GoalSavedList.Count,
            (rt, i) =>
            {
                LeaderboardDetailPanel goalSavedDetail = rt.GetComponent<LeaderboardDetailPanel>();
                goalSavedDetail.UpdateDetail(leaderboardData.GoalSavedList[i].Photo,
                    i + 1, 
                    leaderboardData.GoalSavedList[i].Name, 
                    leaderboardData.GoalSavedList[i].Score);
                goalSavedPanels[i] = goalSavedDetail;
            }
        );

        // The user's own rows take rank and score from the leaderboard data but picture and team
        // name from User, which must be set first.
        m_UserGoalScoredPanel.UpdateDetail(User.ThumbnailURL, leaderboardData.GoalScoredRank, User.TeamName, leaderboardData.GoalScoredScore);
        m_UserTotalWonPanel.UpdateDetail(User.ThumbnailURL, leaderboardData.TotalWonRank, User.TeamName, leaderboardData.TotalWonScore);
        m_UserGoalSavedPanel.UpdateDetail(User.ThumbnailURL, leaderboardData.GoalSavedRank, User.TeamName, leaderboardData.GoalSavedScore);
    }

    private void onAllTimeHandler()
    {
        // The content stays hidden until the next ShowTimeFrame call shows it again.
        m_Content.SetActive(false);

		LeaderboardScreenEventHandler(this, new LeaderboardScreenEventArgs(LeaderboardScreenEventArgs.ActionType.ALLTIME));
    }

    private void onMonthlyHandler()
    {
        m_Content.SetActive(false);
        LeaderboardScreenEventHandler(this, new LeaderboardScreenEventArgs(LeaderboardScreenEventArgs.ActionType.MONTHLY));
    }

    private void removeContent()
    {
		// Only the tracked clones are destroyed, never the templates, and each array is nulled so
		// a repeat call does nothing.
		if (goalScoredPanels != null) {
			for (int i = 0; i < goalScoredPanels.Length; i++) {
				Destroy (goalScoredPanels [i].gameObject);
			}
		}
        goalScoredPanels = null;

		if (totalWonPanels != null) {
			for (int i = 0; i < totalWonPanels.Length; i++) {
				Destroy (totalWonPanels [i].gameObject);
			}
		}
	    totalWonPanels = null;
	    
		if (goalSavedPanels != null) {
			for (int i = 0; i < goalSavedPanels.Length; i++) {
				Destroy (goalSavedPanels [i].gameObject);
			}
		}
	    goalSavedPanels = null;
    }
}
