/*
 * Fills one achievement row from an HTAchievement: a progress title, the label, optional reward
 * text, and two icon rows where icon i shows only while i is below the achieved or total level
 * count.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementDetail : MonoBehaviour {

	[SerializeField]
	private Text m_TTitle;

	[SerializeField]
	private Text m_TLabel;

	[SerializeField]
	private Image[] m_ILevels;

	[SerializeField]
	private Image[] m_ITotalLevels;

	[SerializeField]
	private Text m_TReward;

	public void UpdateContent(HTAchievement achievement)
	{
		// Targets of 100 or more put a line break after the slash, so 50 of 100 becomes
		// "50/\n100"; smaller targets stay on one line, and a -1 in either value blanks the title.
		if (achievement.NextTarget < 100) {
			if (achievement.AchievedTarget == -1 || achievement.NextTarget == -1)
				m_TTitle.text = string.Empty;
			else
				m_TTitle.text = string.Format("{0}/{1}",achievement.AchievedTarget,achievement.NextTarget);
		}
		else
			m_TTitle.text = string.Format("{0}/\n{1}",achievement.AchievedTarget,achievement.NextTarget);
		m_TLabel.text = achievement.Label;
		if (achievement.Reward==0)
			m_TReward.text = string.Empty;
		else
			m_TReward.text = achievement.Reward.ToString()+" "+achievement.RewardUnit;
		
		for(var i =0; i< m_ILevels.Length;i++)
		{
			m_ILevels[i].gameObject.SetActive(i<achievement.AchievedLevel);
			m_ITotalLevels[i].gameObject.SetActive( i<achievement.TotalLevel);
		}
	}
}
