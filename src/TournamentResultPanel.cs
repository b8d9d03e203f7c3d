/*
 * Displays one trophy by loading its image from a URL through the Image extension, which is passed
 * this component, and setting the count text.
 */
using PELLAVEL.Extension;
using UnityEngine;
using UnityEngine.UI;


public class TournamentResultPanel : MonoBehaviour {

    [SerializeField]
    private Image m_Trophy;
    [SerializeField]
    private Text m_TrophyCount;

    public void UpdateTournamentTrohies(string imageUrl,string count)
    {
        m_Trophy.LoadImage(this,imageUrl);
        m_TrophyCount.text = count;
    }

}
