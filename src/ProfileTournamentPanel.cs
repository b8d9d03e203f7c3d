/*
 * Shows a player's trophies on a fixed set of result panels. UpdatePanel passes each trophy's
 * image URL and amount, as text, to the panel with the same index. With five panels and three
 * trophies, panels 3 and 4 are hidden.
 */
using PELLAVEL.Extension;
using UnityEngine;
using UnityEngine.UI;

public class ProfileTournamentPanel : MonoBehaviour
{
    [SerializeField]
    private TournamentResultPanel[] tournamentResultPanels;
    private HTTrophy[] htt;

    private void Start()
    {
    }

    public void UpdatePanel(HTUser _player)
    {
        htt = _player.Trophies;
        // Panel i shows trophy i; panels beyond the trophies are hidden.
        for (int i = 0; i < tournamentResultPanels.Length; i++)
        {
            tournamentResultPanels[i].gameObject.SetActive(i < htt.Length);
            if (i < htt.Length)
                tournamentResultPanels[i].UpdateTournamentTrohies(htt[i].ImageURL, htt[i].Amount.ToString());
        }
    }
}
