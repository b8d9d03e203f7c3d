/*
 * Extends the dashboard's match list with a game ticker view that swaps places with the list, and
 * with a once-a-second countdown of each match panel's expiring time. UpdateContent resets to the
 * list view and restarts the countdown, so only one countdown coroutine runs at a time, and
 * disabling the panel stops it. The explicit IDashboardPanel members forward to the base class.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CurrentGamesPanel : DashboardPanelBase, IDashboardPanel
{
    public GameTickerPanel m_GameTickerPanel;
    public System.Action gameTickerCloseHandler = delegate { };

    public bool GameTickerActive
    {
        get
        {
            return m_GameTickerPanel.gameObject.activeSelf;
        }
    }

    private Coroutine expiringTimeRoutine;

    public override void OnDisable()
    {
        base.OnDisable();
        if (expiringTimeRoutine != null)
        {
            StopCoroutine(expiringTimeRoutine);
        }
    }

    public override void Awake()
    {
        base.Awake();
        m_GameTickerPanel.gameObject.SetActive(false);
        m_GameContainer.gameObject.SetActive(true);
        // Closing the ticker notifies gameTickerCloseHandler before switching back to the list.
        m_GameTickerPanel.OnCloseHandler += delegate
        {
            gameTickerCloseHandler();
            m_GameTickerPanel.gameObject.SetActive(false);
            m_GameContainer.gameObject.SetActive(true);
        };
    }

    public override void UpdateContent(List<HTMatch> _matches)
    {
        m_GameTickerPanel.gameObject.SetActive(false);
        m_GameContainer.gameObject.SetActive(true);
        base.UpdateContent(_matches);
        if (expiringTimeRoutine != null)
        {
            StopCoroutine(expiringTimeRoutine);
        }
        expiringTimeRoutine = StartCoroutine(expiringTimeCountdown());
    }

    public void ShowGameTicker(HTMatch _match)
    {
        m_GameTickerPanel.UpdateContent(_match);
        m_GameTickerPanel.gameObject.SetActive(true);
        m_GameContainer.gameObject.SetActive(false);
    }

    public void RemoveGameTicker()
    {
        m_GameTickerPanel.gameObject.SetActive(false);
        m_GameContainer.gameObject.SetActive(true);
    }

    /// <summary>
    /// Each tick converts a panel's expiring time to seconds, subtracts one and writes it back. A
    /// panel already at zero is skipped, so MatchExpiredHandler fires once per panel, on the tick
    /// it reaches zero; for example, 1 second left goes to 0 and fires.
    /// </summary>
    IEnumerator expiringTimeCountdown()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            for (int i = 0; i < CurrentGamePanels.Length; i++)
            {
                int seconds = CurrentGamePanels[i].ExpiringTime.HoursToSeconds();
                if (seconds > 0)
                {
                    seconds--;
                    seconds = Mathf.Max(0, seconds);
                    CurrentGamePanels[i].ExpiringTime = seconds.SecondsToHours();

                    if (seconds == 0)
                    {
                        MatchExpiredHandler();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Forwards to the panel's parameterless UpdateContent.
    /// </summary>
    void IDashboardPanel.UpdateContent()
    {
        UpdateContent();
    }

    GameObject IDashboardPanel.gameObject
    {
        get
        {
            return base.gameObject;
        }
    }

    HTUser IDashboardPanel.User
    {
        set
        {
            base.User = value;
        }
    }
}
