/*
 * Lists the player's friends as tappable rows and, once a challenge is sent, swaps that list for
 * an invite-sent view of the opponent. InitContainer wires the close button and leaves the panel
 * in a loading state. FriendMatchScreen then passes the friends to ShowFriendsPanel, which hides
 * the spinner and clones one row per friend from a hidden template. Tapping a row hands that
 * friend to the screen's ChallengeFriendRequest, and the screen's reply reaches
 * ShowInviteSentPanel.
 */
using UnityEngine;
using UnityEngine.UI;
using PELLAVEL.Extension;
using System;

[Serializable]
public class ChallengeWithFriendPanel : PanelParent
{
    [SerializeField]
    private Button m_BClose;

    [SerializeField]
    private ScrollRect m_SVFriendList;

    [SerializeField]
    private FriendDetailPanel m_FriendDetailPanel;

    [SerializeField]
    private InviteSentPanel m_InviteSentPanel;

    [SerializeField]
    private Animator m_AnimLoading;

    public GEAnim m_Animation;
	public Button m_BBack;
	public Button m_BInviteFriend;

    private FriendDetailPanel[] friendDetailPanels;

	public void OnDisable()
	{
		m_Panel.SetActive (false);
	}

    public override void InitContainer(FriendMatchScreen _container)
    {
        base.InitContainer(_container);
        // InviteSentPanel never gets InitContainer, so the container it uses to load thumbnails
        // must be set here.
        m_InviteSentPanel.Container = _container;



        // close button
        m_BClose.onClick.AddListener(() =>
        {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            container.CloseHandler();
        });

        // The template row stays hidden; only its clones are shown.
        m_FriendDetailPanel.gameObject.SetActive(false);
        m_AnimLoading.gameObject.SetActive(true);
        m_SVFriendList.gameObject.SetActive(false);
    }

    public void ShowFriendsPanel(HTUser[] friends)
    {
        m_AnimLoading.gameObject.SetActive(false);
        m_SVFriendList.gameObject.SetActive(true);
        m_InviteSentPanel.m_Panel.SetActive(false);

		// Rows from an earlier listing go first, so reopening the list does not show every friend twice.
		foreach (Transform row in m_FriendDetailPanel.transform.parent)
			if (row.name == m_FriendDetailPanel.name + "(Clone)") GameObject.Destroy(row.gameObject);
		// Rebuilt for each listing so that index i matches friends[i].
		friendDetailPanels = new FriendDetailPanel[friends.Length];
		m_SVFriendList.UpdateScrollVecticalContent(m_FriendDetailPanel.rectTransform(), friends.Length,
			( rt, i ) =>
		{
			FriendDetailPanel panel = rt.GetComponent<FriendDetailPanel>();
			panel.UpdatePanel( friends[i] );
			// Each row's listener keeps its own friends[i], because i is the callback's parameter
			// for that row.
			panel.GetComponent<Button>().onClick.AddListener(()=>
			                                                 {
				MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
				container.ChallengeFriendRequest(friends[i]);
			});
			friendDetailPanels[i] = panel;
		});
    }

    public void ShowInviteSentPanel(HTMatch match)
    {
        m_SVFriendList.gameObject.SetActive(false);
        m_InviteSentPanel.m_Panel.SetActive(true);

        m_InviteSentPanel.ShowInviteSentPanel(match.Opponent);
    }
}
