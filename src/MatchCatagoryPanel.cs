using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Category picker. ShowPanel fills one button per category, hides the extra buttons, and reports
/// the tapped category's id through OnCatagoryClick.
/// </summary>
public class MatchCatagoryPanel : MonoBehaviour
{
	[SerializeField]
	private GEAnim m_Animation;
	[SerializeField]
	private Button[] m_BCatagoryArr;
	[SerializeField]
	private MatchQuestionPanel m_MatchQuestionPanel;

	[SerializeField]
	private Text[] m_CategoriesLabel;

	public event System.Action<int> OnCatagoryClick;

	private string[] m_Catagories;

	/// <summary>
	/// Lets only the first tap after each ShowPanel through, so one category is reported per
	/// showing.
	/// </summary>
	private bool categoryEnabled = false;
	
	/// <summary>
	/// Clearing the listeners here keeps repeated ShowPanel calls from stacking handlers on the
	/// same buttons.
	/// </summary>
	void OnDisable(){
		for(int i = 0; i < m_BCatagoryArr.Length; i++){
			m_BCatagoryArr[i].onClick.RemoveAllListeners();
		}
	}

	public void ShowPanel(List<JSONObject> _categories)
	{
		categoryEnabled = true;
		gameObject.SetActive(true);
		m_Animation.MoveIn();

		for (int i = 0; i < m_BCatagoryArr.Length; i++)
		{
			Button btn = m_BCatagoryArr[i];
			if (i < _categories.Count) {
				btn.gameObject.SetActive(true);
				m_CategoriesLabel[i].text = _categories[i].GetField("name").str;
				// The JSON id is numeric and is cast to int.
				int _categoryId = (int)_categories[i].GetField("id").n;
				btn.onClick.AddListener (() => {
					if(categoryEnabled){
						categoryEnabled = false;
						OnCatagoryClick (_categoryId);
					}
				});
			} else {
				btn.gameObject.SetActive(false);
			}
		}
	}
}
