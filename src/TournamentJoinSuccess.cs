using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Confirmation panel after joining: shows the fee taken and either a day count or a ticking
/// countdown.
/// </summary>
public class TournamentJoinSuccess : MonoBehaviour
{
    [SerializeField] private Text m_Message;
    [SerializeField] private Text m_Deduction;
    [SerializeField] private Text m_CountdownInfo;
    [SerializeField] private Button m_BDone;

    private HTTournament tournament;
    public event Action OnDoneHandler;

    void Start()
    {
        m_BDone.onClick.AddListener(() =>
        {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            OnDoneHandler();
        });

        // Start runs only once, so a panel reused for a later tournament keeps the first mode
        // chosen. InitPanel must run before the panel first activates, or tournament is null here.
        if (tournament.NextDate != null)
        {
            m_CountdownInfo.text = "TOURNAMENT STARTING IN \n" + tournament.NextDate + " DAY";
        }
        else {
            StartCoroutine(countdownTimer());
        }
    }

    public void InitPanel(HTTournament tournament)
    {
        this.tournament = tournament;
        UpdatePanel();
    }

    public void UpdatePanel()
    {
        m_Deduction.text = tournament.Fee.ToString() + " " + tournament.FeeUnit + " DEDUCTED";
    }


    private IEnumerator countdownTimer() {
        int left = tournament.CountDown.HoursToSeconds();
        while (true)
        {
            yield return new WaitForSeconds(1);
            if (tournament.NextDate == null)
            {
                // Writes the countdown back into the tournament, so others holding the same object
                // see the updated time. The tournament list counts the same object down while it
                // runs, so this loop keeps its own count and writes the lower of the two. Clamped
                // at zero so the loop stops rather than going negative.
                int s = tournament.CountDown.HoursToSeconds();
                s = Mathf.Max(0, Mathf.Min(s, --left));
                tournament.CountDown = s.SecondsToHours();
                m_CountdownInfo.text = "TOURNAMENT STARTING IN \n" + tournament.CountDown;

                if (s == 0)
                    break;
            }
        }
    }
}
