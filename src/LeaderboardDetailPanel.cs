/*
 * Fills one leaderboard row with rank, thumbnail, name and score; a score of -1 leaves the score
 * text blank, and a null URL keeps the thumbnail already shown.
 */
using UnityEngine;
using PELLAVEL.Extension;
using UnityEngine.UI;

public class LeaderboardDetailPanel : MonoBehaviour
{

	[SerializeField] private Image m_IThumbnail;
	[SerializeField] private Text m_TRank;
	[SerializeField] private Text m_TPlayerName;
	[SerializeField] private Text m_TPlayerScore;

	public void UpdateDetail(string thumbnailURL, int rank, string playerName, int score)
	{
		if (m_TRank != null)
		{
			// Rank 42 shows "42.", 10000 or more shows "9999+", and zero or below shows "-".
			if (rank > 0)
				m_TRank.text = rank < 10000 ? rank + "." : "9999+";
			else
				m_TRank.text = "-";
		}
		if (thumbnailURL != null)
			m_IThumbnail.LoadImage(this, thumbnailURL);
		m_TPlayerName.text = playerName;
		m_TPlayerScore.text = score == -1 ? string.Empty : score.ToString();
	}
}
