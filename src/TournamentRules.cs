/*
 * A rules panel that shows the tournament's rules text and, depending on the flag passed to Init,
 * a back button.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using PELLAVEL.Extension;

public class TournamentRules : MonoBehaviour
{
    [SerializeField] private Button m_BBack;
    [SerializeField] private Text m_RuleContent;

    private HTTournament tournament;
    private bool backNavigationEnabled;

    public event Action OnBackHandler;


    void Start () {
        // The listener is attached only when the back button is active at the moment Start runs.
        if (m_BBack.gameObject.activeSelf)
        {
            m_BBack.onClick.AddListener(() =>
            {
                MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
                OnBackHandler();
            });
        }
	}


    public void Init(HTTournament tournament, bool backNavigationEnabled)
    {
        this.tournament = tournament;
        this.backNavigationEnabled = backNavigationEnabled;
        UpdatePanels();
    }

    public void UpdatePanels() {
        m_BBack.gameObject.SetActive(backNavigationEnabled);
        // Turns the two-character sequence backslash-n in the stored text into real line breaks,
        // so a stored A\nB displays on two lines.
        m_RuleContent.text = tournament.Rules.Replace("\\n","\n");
    }
}
