/*
 * Fills a trophy panel from an HTTrophy: its image, its amount as text, and its name with any word
 * containing '#' removed.
 */
using UnityEngine;
using UnityEngine.UI;
using PELLAVEL.Extension;

public class TrophyPanel : MonoBehaviour 
{
	[SerializeField]
	Image m_TrophyImage;
	[SerializeField]
	Text m_TrophyCounter;
	[SerializeField]
	Text m_TrophyName;

	public	void UpdateTrophyDetails(HTTrophy htt)
	{
		// Any ImageURL containing "http" anywhere loads from the web; every other value is read as
		// a Resources path.
		if (htt.ImageURL.Contains("http"))
			m_TrophyImage.LoadImageFromURL(this, htt.ImageURL);
		else
			m_TrophyImage.LoadImageFromResources(this, htt.ImageURL);

		m_TrophyCounter.text = htt.Amount.ToString();

		// Example: "Gold #1 Cup" gives "Gold Cup " with a trailing space, since each kept word
		// adds one.
		string[] trophyArr = htt.TrophyName.Split(' ');
		string trophyname = string.Empty;
		for(int i=0;i<trophyArr.Length;i++)
		{
			if(trophyArr[i].IndexOf("#") == -1)
				trophyname += trophyArr[i] + " ";
		}

		m_TrophyName.text = trophyname;
	}
}
