/*
 * Copies a LeagueScoreboard's strings into cached fields and then into the row's Text and Image
 * components. Only the placement is reformatted; every other value is shown as given.
 */
using UnityEngine;
using UnityEngine.UI;
using PELLAVEL.Extension;

/// <summary>
/// One row of the league table. Each InitPanel caches the values and pushes them to the text
/// fields, so a row shown again gets the new values.
/// </summary>
public class TournamentLeagueList : MonoBehaviour
{

    [SerializeField]private Text m_TPlacement;
    [SerializeField]private Image m_IThumbnail;
    [SerializeField]private Text m_TTeam_Name;
    [SerializeField]private Text m_TPlayed;
    [SerializeField]private Text m_TWin;
    [SerializeField]private Text m_TDraw;
    [SerializeField]private Text m_TLose;
    [SerializeField]private Text m_TFor;
    [SerializeField]private Text m_TGoalDifference;
    [SerializeField]private Text m_TPoints;

    private string Placement;
	private string ThumbnailUrl;
	private string TeamName;
	private string GamePlayed;
	private string GameWin;
	private string GameDraw;
	private string GameLose;
	private string GameFor;
	private string GoalDifference;
	private string Points;

	void showValues () {
        m_TPlacement.text = Placement;
        // With a null URL no image is loaded, so a reused row keeps the thumbnail from its earlier
        // data.
        if (ThumbnailUrl != null)
        {
            CanvasExtension.LoadImage(m_IThumbnail, this, ThumbnailUrl, null);
        }

        m_TTeam_Name.text = TeamName;
        m_TPlayed.text = GamePlayed;
        m_TWin.text = GameWin;
        m_TDraw.text = GameDraw;
        m_TLose.text = GameLose;
        m_TFor.text = GameFor;
        m_TGoalDifference.text = GoalDifference;
        m_TPoints.text = Points;
    }

    public void InitPanel(LeagueScoreboard ls)
    {
        // int.Parse throws on a null or non-numeric placement. A placement of "3" shows "#3",
        // while "0" or a negative number shows "-".
        if (int.Parse(ls.Placement) > 0)
        {
            Placement = "#" + ls.Placement;
        }
        else
        {
            Placement = "-";
        }
        
        ThumbnailUrl = ls.ThumbnailUrl;
        TeamName = ls.TeamName;
        GamePlayed = ls.GamePlayed;
        GameWin = ls.GameWin;
        GameDraw = ls.GameDraw;
        GameLose = ls.GameLose;
        GameFor = ls.GameFor;
        GoalDifference = ls.GoalDifference;
        Points = ls.Points;
        showValues();
    }
}
