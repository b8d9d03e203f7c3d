/*
 * Lists tournaments as cards in a vertical scroll view and counts their deadlines down once a
 * second. UpdateContent clears earlier cards, builds one card per tournament into
 * TournamentMatchPanels and starts countDownRoutine, which reads that same array; removeContent
 * and OnDisable tear both down. OnApplicationPause shares the array too, taking the seconds spent
 * paused off each CountDown on resume. A tournament whose count reaches zero is reported through
 * MatchExpiredHandler.
 */
using PELLAVEL.Extension;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TournamentGamesPanel : MonoBehaviour
{
    [SerializeField] private TournamentMatchPanel m_TournamentMatchPanel;
    [SerializeField] private ScrollRect m_SVTournamentPanels;
    [SerializeField] private Image m_ComingSoon;

    private Coroutine expiringLoop;
    /// <summary>
    /// Holds the pause start in whole seconds, then is replaced by the seconds paused. Example:
    /// paused at 100.7 and resumed at 160.2 gives 160 - 100 = 60, so a count of 90 seconds drops to
    /// 30 and one of 40 clamps to 0.
    /// </summary>
    private int timeInteval;
    public TournamentMatchPanel[] TournamentMatchPanels { get; private set; }

    /// <summary>
    /// Starts as an empty lambda, so invoking it with no subscriber does nothing rather than
    /// throwing.
    /// </summary>
    public System.Action<HTTournament> MatchExpiredHandler = (HTTournament tournament) => {; };

    void Start()
    {
        m_TournamentMatchPanel.gameObject.SetActive(false);
        m_ComingSoon.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        removeContent();
        if (expiringLoop != null)
            StopCoroutine(expiringLoop);
    }

    void OnApplicationPause(bool state)
    {
        if (state)
            timeInteval = (int)Time.realtimeSinceStartup;
        else
        {
            timeInteval = (int)Time.realtimeSinceStartup - timeInteval;
            if (timeInteval > 0 && TournamentMatchPanels != null)
            {
                for (int i = 0; i < TournamentMatchPanels.Length; i++)
                {
                    int secs = TournamentMatchPanels[i].TournamentMatch.CountDown.HoursToSeconds();
                    secs = Mathf.Max(0, secs - timeInteval);
                    TournamentMatchPanels[i].TournamentMatch.CountDown = secs.SecondsToHours();
                }
            }
        }
    }

    public void UpdateContent(HTTournament[] tournaments)
    {
        removeContent();
        // Any earlier loop is stopped so that only one loop counts down at a time, and none runs
        // on after the cards are gone.
        if (expiringLoop != null)
            StopCoroutine(expiringLoop);
        // tournaments must not be null; an empty array shows the coming-soon image and builds no
        // cards and no loop.
        m_ComingSoon.gameObject.SetActive(tournaments.Length == 0);
        if (tournaments.Length > 0)
        {
            TournamentMatchPanels = new TournamentMatchPanel[tournaments.Length];
            m_SVTournamentPanels.UpdateScrollVecticalContent(m_TournamentMatchPanel.rectTransform(), tournaments.Length, (rect, i) =>
            {
                TournamentMatchPanel panel = rect.GetComponent<TournamentMatchPanel>();
                int secs = tournaments[i].CountDown.HoursToSeconds();
                // A PLAYING tournament whose count is zero, or any TABULATING one, is rewritten to
                // ENDED in the caller's array before its card is drawn.
                if ((secs == 0 &&
                    tournaments[i].Status == HTTournament.TournamentStatusType.PLAYING) ||
                    tournaments[i].Status == HTTournament.TournamentStatusType.TABULATING)
                    tournaments[i].Status = HTTournament.TournamentStatusType.ENDED;

                panel.UpdateGame(tournaments[i]);
                panel.gameObject.SetActive(true);
                // Gives the card's event a subscriber, so its raise in onActionHandler, which has
                // no null check, has a target.
                panel.TournamentEventHandler += (obj) =>{; };
                TournamentMatchPanels[i] = panel;
            });

            expiringLoop = StartCoroutine(countDownRoutine());
        }
    }

    private IEnumerator countDownRoutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            for (int i = 0; i < TournamentMatchPanels.Length; i++)
            {
                // Only tournaments with no NextDate count down, and ENDED ones are skipped unless
                // their next action is ENROLMENTSTART.
                if (TournamentMatchPanels[i].TournamentMatch.NextDate == null)
                {
                    if (TournamentMatchPanels[i].TournamentMatch.Status == HTTournament.TournamentStatusType.ENDED && TournamentMatchPanels[i].TournamentMatch.NextAction != HTTournament.NextActionType.ENROLMENTSTART)
                    {
                        continue;
                    }
                    int secs = TournamentMatchPanels[i].TournamentMatch.CountDown.HoursToSeconds();
                    secs = Mathf.Max(0, secs - 1);
                    TournamentMatchPanels[i].TournamentMatch.CountDown = secs.SecondsToHours();
                    TournamentMatchPanels[i].UpdateExpiringTitle(TournamentMatchPanels[i].TournamentMatch.ExpiringTimeTitle);

                    // Because the count clamps at zero, the handler keeps firing every second
                    // while a tournament stays at zero.
                    if (secs == 0)
                    {
                        MatchExpiredHandler(TournamentMatchPanels[i].TournamentMatch);
                    }
                }
            }
        }
    }

    private void removeContent()
    {
        if (TournamentMatchPanels != null)
        {
            for (int i = 0; i < TournamentMatchPanels.Length; i++)
            {
                Destroy(TournamentMatchPanels[i].gameObject);
            }
            // Nulling the array makes the pause handler and the next clear skip the destroyed
            // cards.
            TournamentMatchPanels = null;
        }
    }
}
