/*
 * Daily reward grid that shows the user's rewards and their status, plays a cash or coin burst
 * when one is tapped, and reports the chosen index through DailyRewardDelegate one second later,
 * then hides itself. UpdatePanel fills the grid from the user data, and UpdateClaimedRewardList
 * sets the grid's state from a single claimed index.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DailyRewardScreen : HTScreen 
{
	[SerializeField]
	private Button m_BClose;

	[SerializeField]
	private Button[] m_RewardButtonList;

	[SerializeField]
	private Text[] m_Rewards;
	
	[SerializeField]
	private Text[] m_Labels;

	[SerializeField]
	private ParticleSystem m_PCash;

	[SerializeField]
	private ParticleSystem m_PCoin;
	/// <summary>
	/// Must be assigned before the close or reward buttons are tapped, because both call it with no
	/// null check.
	/// </summary>
	public DailyRewardScreenDelegate DailyRewardDelegate{ private get; set;}
	public override void Awake()
	{
		base.Awake();
	}
	
	public override void Start()
	{
		base.Start();
		m_PCash.gameObject.SetActive(false);
		m_PCash.Stop();
		m_PCoin.gameObject.SetActive(false);
		m_PCoin.Stop();

		m_BClose.onClick.AddListener(() => {
			MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
			DailyRewardDelegate.CloseDailyReward();
		});

		for(int i = 0; i < m_RewardButtonList.Length; i++)
		{
			var btn = m_RewardButtonList[i];
			// Copies the loop index so each listener keeps its own button number instead of
			// sharing the loop variable.
			var _index = i;
			btn.onClick.AddListener(() => {
				
				// Stripping the listeners first means a second tap on the same button cannot claim
				// again.
				btn.onClick.RemoveAllListeners();
				
				MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.DAILY_REWARDS);
				
				m_PCash.transform.parent.localPosition = btn.transform.localPosition;
				// A reward whose amount text contains the COIN type name gets the coin burst, and
				// any other reward gets the cash burst.
				if(m_Rewards[_index].text.IndexOf(DailyReward.RewardTypes.COIN.ToString()) != -1){
					m_PCoin.gameObject.SetActive(true);
					m_PCoin.Play();
				}else{	
					m_PCash.gameObject.SetActive(true);
					m_PCash.Play();
				}
				StartCoroutine(onRewardPressHandler(_index));
			});
		}
	}
		

	IEnumerator onRewardPressHandler(int index)
	{
		// The one-second wait lets the particle burst play before the screen reports the choice
		// and hides.
		yield return new WaitForSeconds(1);
		onRewardHandler(index);
	}
	
	/// <summary>
	/// For example, index 2 marks buttons 0 and 1 as claimed, leaves button 2 tappable, and
	/// disables buttons 3 and up.
	/// </summary>
	public void UpdateClaimedRewardList(int index)
	{
		for(int i = 0; i < m_RewardButtonList.Length; i++)
		{
			Button btn = m_RewardButtonList[i];
			if(i < index){
				btn.enabled = false;
				btn.interactable = false;
				btn.animator.SetTrigger("Claimed");
			}else if(i == index){
				btn.interactable = true;
			}else{
				btn.interactable = false;
			}
			
			// Stops the child animations on every button that cannot be tapped, so only the
			// current reward keeps moving.
			if(!btn.interactable){
				GEAnim[] animList = btn.GetComponentsInChildren<GEAnim>();
				foreach(GEAnim anim in animList){
					anim.enabled = false;
				}
			}
		}
	}

	public void UpdatePanel(HTUser _user)
	{
		
		for(int i = 0; i < m_RewardButtonList.Length; i++)
		{
			Button btn = m_RewardButtonList[i];
			// Buttons beyond the user's reward count are hidden, so m_Labels and m_Rewards need
			// entries only for the indices that are shown.
			if(i > _user.DailyRewards.Length - 1){
				btn.gameObject.SetActive(false);
			}else{
				btn.gameObject.SetActive(true);
				switch(_user.DailyRewards[i].DailyRewardType){
				case DailyReward.Status.active:
					btn.interactable = true;
					break;
				case DailyReward.Status.claimed:
					btn.enabled = false;
					btn.interactable = false;
					btn.animator.SetTrigger("Claimed");
					break;
				case DailyReward.Status.disable:
					btn.interactable = false;
					break;
				}
				
				m_Labels[i].text = _user.DailyRewards[i].Name;
				m_Rewards[i].text = _user.DailyRewards[i].Amount;
			}
		}
	}
	
	
	
	private void onRewardHandler(int index)
	{
		DailyRewardDelegate.RewardSelect(index);
		HideScreen(true);
	}
	
	private void onReward(int index)
	{
		Debug.Log("DailyRewardScreen index: " + index);
	}
}
