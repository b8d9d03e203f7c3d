/*
 * A social panel with a profile view and two buttons whose clicks are forwarded through events.
 * Each time the panel is enabled and User is set, the profile refreshes, and the bind button is
 * clickable only while the user's Name is null.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SocialScreen : HTScreen
{
    [SerializeField] private ProfilePanelBase m_ProfilePanel;
    [SerializeField] private Button m_BBindAccount;
    [SerializeField] private Button m_BLike;
    public HTUser User { private get; set; }

    public event Action OnBinkAccountHandler;
    public event Action OnFacebookLikeHandler;

    public override void Start()
    {
        m_BBindAccount.onClick.AddListener(() => { OnBinkAccountHandler(); });
        m_BLike.onClick.AddListener(()=> { OnFacebookLikeHandler(); });
    }

    private void OnEnable()
    {
        // OnEnable can run before User is assigned; in that case the refresh is skipped.
        if (User != null)
        {
            m_ProfilePanel.UpdatePanel(User);
            m_BBindAccount.interactable = User.Name == null;
        }
    }
}
