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
        // Panel i shows trophy i, so the player must have at least as many trophies as there are
        // panels or the index goes out of range.
        for (int i = 0; i < tournamentResultPanels.Length; i++)
        {
            tournamentResultPanels[i].UpdateTournamentTrohies(htt[i].ImageURL, htt[i].Amount.ToString());
        }
    }
}
