using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one weekly leaderboard reward. SetType picks the trophy and subheader from the reward
/// category, picks the prize icon from the reward kind, and writes the rank and prize text.
/// </summary>
public class LeaderboardRewardScreen : MonoBehaviour {

	[SerializeField]
	private Image m_MostWinTrophy;
	
	[SerializeField]
	private Image m_MostGoalTrophy;
	
	[SerializeField]
	private Image m_MostSavedTrophy;

	[SerializeField]
	private Image m_RewardCash;
	
	[SerializeField]
	private Image m_RewardCoin;

	[SerializeField]
	private Image m_RewardStamina;
	
	[SerializeField]
	private Text m_Subheader;

	[SerializeField]
	private Text m_Subfooter;
	
	[SerializeField]
	private Text m_Ranking;

	/// <summary>
	/// Looked up on first use and then cached.
	/// </summary>
	private Canvas currentCanvas;
	public Canvas CurrentCanvas
	{
		get{ 
			if(currentCanvas == null) {
				currentCanvas = GetComponent<Canvas>();
			}
			return currentCanvas;
		}
	}

	void Awake ()
	{
		// Every icon starts hidden, so SetType only turns on the icons that match.
		m_MostSavedTrophy.gameObject.SetActive(false);
		m_MostWinTrophy.gameObject.SetActive(false);
		m_MostGoalTrophy.gameObject.SetActive(false);
		m_RewardCash.gameObject.SetActive(false);
		m_RewardCoin.gameObject.SetActive(false);
		m_RewardStamina.gameObject.SetActive(false);
	}

	public void SetType(HTReward htr)
	{
		// A category or prize kind that matches no case leaves its icons hidden. Icons turned on
		// by an earlier call stay on, because only Awake hides them.
		switch(htr.RewardType){
		case HTReward.RewardTypes.WEEKLY_GOAL_SCORER:
			m_Subheader.text = "Weekly Goal Scorer";
			m_MostGoalTrophy.gameObject.SetActive(true);
			break;
		case HTReward.RewardTypes.WEEKLY_MOST_WINS:
			m_Subheader.text = "Weekly Most Wins";
			m_MostWinTrophy.gameObject.SetActive(true);
			break;
		case HTReward.RewardTypes.WEEKLY_GOAL_SAVED:
			m_Subheader.text = "Weekly Goal Saved";
			m_MostSavedTrophy.gameObject.SetActive(true);
			break;
		}

		switch(htr.TopWeeklyReward){
		case HTReward.TopWeeklyRewards.REWARD_CASH:
			m_RewardCash.gameObject.SetActive(true);
			break;
		case HTReward.TopWeeklyRewards.REWARD_COINS:
			m_RewardCoin.gameObject.SetActive(true);
			break;
		case HTReward.TopWeeklyRewards.REWARD_STAMINA:
			m_RewardStamina.gameObject.SetActive(true);
			break;
		}
		// Concatenating with an empty string turns the values into text.
		m_Ranking.text = "" + htr.Ranking;
		m_Subfooter.text = "" + htr.RewardPrice;
	}
}
