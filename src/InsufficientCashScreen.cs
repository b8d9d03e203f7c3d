using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Forwards taps on the buy button as the OnBuyHandler event.
/// </summary>
public class InsufficientCashScreen : MonoBehaviour
{
	[SerializeField]
	private Text m_TTitle;
	[SerializeField]
	private Text m_TMessage;
	[SerializeField]
	private Button m_BBuy;

	public event System.Action OnBuyHandler;

	void Start()
	{
		m_BBuy.onClick.AddListener(() => {
			OnBuyHandler();
		});
	}
}
