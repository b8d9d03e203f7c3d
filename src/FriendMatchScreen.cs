/*
 * Drives the friendly-match flow: a new-match menu leading to quick-match, social-connect,
 * challenge-a-friend and rematch panels, switched by a ScreenNavigator keyed on
 * FriendlyMatchTypes. Awake must run first, because it binds each panel to this screen and
 * registers it. Start then wires the buttons to outside events such as QuickMatchHandler and
 * ChallengeFriendHandler, and outside code answers through the public Show methods.
 * createMatchType records which request was sent last, so ShowInviteSentPanel can route the reply
 * to the matching panel.
 */
using PELLAVEL.Extension;
using PELLAVEL.Extension.Controls;
using UnityEngine;
using UnityEngine.Events;
using System;
using UnityEngine.UI;


public class FriendMatchScreen : HTScreen
{
    /// <summary>
    /// NONE is never registered with the navigator; the other five each map to one panel.
    /// </summary>
    private enum FriendlyMatchTypes
    {
        NONE,
        NEW_MATCH,
        QUICK_MATCH,
        CHALLENGE_CONNECT,
        CHALLENGE,
        REMATCH,
    }

	public QuickMatchSentPanel m_QuickMatchPanel;

    [SerializeField]
    private GameObject m_NewMatchContainer;

    [SerializeField]
    private NewMatchRequestPanel m_NewMatchPanel;

    [SerializeField]
    private SocialConnectPanel m_SocialConectPanel;

    [SerializeField]
    private ChallengeWithFriendPanel m_ChallengeWithFriendPanel;

    [SerializeField]
    private RematchPanel m_RematchPanel;

    /// <summary>
    /// The argument is a callback that switches to the quick-match panel when it is invoked.
    /// </summary>
    public event UnityAction<UnityAction> QuickMatchHandler;
    public event Action RematchHandler;
	public event Action<HTUser> RematchInviteHandler;
    public event Action<HTUser> ChallengeFriendHandler;
    /// <summary>
    /// These four events start with a logging delegate, so raising one with no subscriber still has
    /// a target.
    /// </summary>
    public event UnityAction FacebookConnectHandler = delegate {
		print( "facebook connect request" );
	};
	public event UnityAction FacebookInviteHandler = delegate {
		print( "facebook invite" );
	};
	public event UnityAction GoogleConnectHandler = delegate {
		print( "google plus login request" );
	};
	public event UnityAction FacebookFriendsHandler = delegate {
		print( "facebook friends list request" );
	};

	/// <summary>
	/// A public field rather than an event, so panels can call it through container.CloseHandler();
	/// Start appends navigator cleanup to it.
	/// </summary>
	public Action CloseHandler;

    ScreenNavigator<FriendlyMatchTypes> friendMatchNavigotor;

    /// <summary>
    /// 1 means rematch, 2 challenge and 3 quick match. It is set just before the matching request
    /// is raised and read by ShowInviteSentPanel. It stays 0 until a request is made, and 0 routes
    /// nowhere.
    /// </summary>
    int createMatchType;

	/// <summary>
	/// Read by the challenge button in Start to check SocialConnectType, so it must be set before
	/// that button is pressed.
	/// </summary>
	public HTUser User { private get; set; }
	
	void OnDisable()
	{
		m_RematchPanel.OnDisable ();
	}

	public override void Awake()
	{
		base.Awake ();

        // create screens

        m_NewMatchPanel.InitContainer(this);
        m_QuickMatchPanel.InitContainer(this);
        m_SocialConectPanel.InitContainer(this);
        m_ChallengeWithFriendPanel.InitContainer(this);
        m_RematchPanel.InitContainer(this);

        // Registration follows InitContainer, which has already hidden every panel root. CHALLENGE
        // and REMATCH get animated items that use each panel's m_Animation.
        friendMatchNavigotor = new ScreenNavigator<FriendlyMatchTypes>();
        friendMatchNavigotor.AddScreen(FriendlyMatchTypes.NEW_MATCH, new ScreenNavigatorItem(m_NewMatchPanel.m_Panel));
        friendMatchNavigotor.AddScreen(FriendlyMatchTypes.QUICK_MATCH, new ScreenNavigatorItem(m_QuickMatchPanel.m_Panel));
        friendMatchNavigotor.AddScreen(FriendlyMatchTypes.CHALLENGE_CONNECT, new ScreenNavigatorItem(m_SocialConectPanel.m_Panel));
        friendMatchNavigotor.AddScreen(FriendlyMatchTypes.CHALLENGE, new ScreenNavigatorAnimateItem(m_ChallengeWithFriendPanel.m_Panel, m_ChallengeWithFriendPanel.m_Animation));
        friendMatchNavigotor.AddScreen(FriendlyMatchTypes.REMATCH, new ScreenNavigatorAnimateItem(m_RematchPanel.m_Panel, m_RematchPanel.m_Animation));
        // The shared menu container stays visible for the menu, quick-match and connect panels and
        // is hidden for the challenge and rematch panels.
        friendMatchNavigotor.ChangeScreenHandler += typs =>
        {
            switch (typs)
            {
            case FriendlyMatchTypes.NEW_MATCH:
            case FriendlyMatchTypes.QUICK_MATCH:
            case FriendlyMatchTypes.CHALLENGE_CONNECT:
                m_NewMatchContainer.SetActive(true);
                break;

            case FriendlyMatchTypes.CHALLENGE:
            case FriendlyMatchTypes.REMATCH:
                m_NewMatchContainer.SetActive(false);
                break;

            }
        };
        
	}

    public override void Start()
    {
        base.Start();

        // newMatch panel

        //show close
        m_NewMatchPanel.m_BClose.onClick.AddListener(() =>
        {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            CloseHandler();

        });
        //show quick match
        m_NewMatchPanel.m_BQuickMatch.onClick.AddListener(() =>
        {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            createMatchType = 3; //invite quick type
            // The screen switch is handed over as a callback rather than done here, so the
            // quick-match panel appears only when a subscriber invokes it.
            QuickMatchHandler(() =>
            {
                friendMatchNavigotor.ShowScreen(FriendlyMatchTypes.QUICK_MATCH);
            });
        });
        // show challenge friend
        m_NewMatchPanel.m_BChallenge.onClick.AddListener(() =>
        {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            // A connected user (any SocialType except NONE) triggers a friends-list request and
            // sees the challenge panel; anyone else is sent to the connect panel.
            if (User.SocialConnectType != HTUser.SocialType.NONE)
            {
                FacebookFriendsHandler();
                friendMatchNavigotor.ShowScreen(FriendlyMatchTypes.CHALLENGE);
            }
            else
            {
                friendMatchNavigotor.ShowScreen(FriendlyMatchTypes.CHALLENGE_CONNECT);
            }
            
        });
        // show rematch friend
        m_NewMatchPanel.m_BRematch.onClick.AddListener(() =>
        {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            RematchHandler ();
        });

        // quick match panel

        m_QuickMatchPanel.m_BBack.onClick.AddListener(() =>
        {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            friendMatchNavigotor.ShowScreen(FriendlyMatchTypes.NEW_MATCH);
        });

        // social type

        m_SocialConectPanel.m_BBack.onClick.AddListener(() =>
        {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            friendMatchNavigotor.ShowScreen(FriendlyMatchTypes.NEW_MATCH);
        });
        m_SocialConectPanel.m_BFacebook.onClick.AddListener (() => {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            FacebookConnectHandler();
        });
        m_SocialConectPanel.m_BGoogle.onClick.AddListener (() => {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            GoogleConnectHandler();
        });

		// challenge with friend

        m_ChallengeWithFriendPanel.m_BInviteFriend.onClick.AddListener(() =>
        {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            FacebookInviteHandler();
        });

        m_ChallengeWithFriendPanel.m_BBack.onClick.AddListener(() =>
        {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            m_ChallengeWithFriendPanel.m_Panel.SetActive(false);
            friendMatchNavigotor.ShowScreen(FriendlyMatchTypes.NEW_MATCH);
            
        });

        // close
        CloseHandler += () =>
        {
            // Appended in Start, so handlers added to CloseHandler earlier run first. Closing from
            // a sub-panel clears the navigator, while closing from the menu leaves NEW_MATCH as
            // the current screen.
            if (friendMatchNavigotor.CurrentKey != FriendlyMatchTypes.NEW_MATCH)
            {
                friendMatchNavigotor.ClearScreen();
            }
        };
    }

    /// <summary>
    /// Resets to the menu each time: the rematch and challenge panels are hidden through their
    /// OnDisable before NEW_MATCH is shown.
    /// </summary>
    public void InitScreen()
    {
        MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);

        m_RematchPanel.OnDisable ();
		m_ChallengeWithFriendPanel.OnDisable();

        friendMatchNavigotor.ShowScreen (FriendlyMatchTypes.NEW_MATCH);
    }
        
    

    void ShowQuickMatchRequest(HTMatch _match)
    {
        friendMatchNavigotor.ShowScreen(FriendlyMatchTypes.QUICK_MATCH);
        // A null opponent name is shown as empty text.
        m_QuickMatchPanel.m_TPlayerName.text = _match.Opponent.Name == null ? string.Empty : _match.Opponent.Name;
        m_QuickMatchPanel.m_TPlayerTeamName.text = _match.Opponent.TeamName;

        if (_match.Opponent.ThumbnailURL.IndexOf("http") == -1)
        {
            m_QuickMatchPanel.m_PlayerThumbnail.LoadImageFromResources(this, _match.Opponent.ThumbnailURL);
        }
        else
        {
            m_QuickMatchPanel.m_PlayerThumbnail.LoadImageFromURL(this, _match.Opponent.ThumbnailURL);
        }
    }

	public void ShowRematchPanel (System.Collections.Generic.List<HTMatch> _matches)
	{
		// Collects one opponent per match, in list order, for the rematch panel.
		HTUser[] opponents = new HTUser[_matches.Count];
		for (int i = 0; i < _matches.Count; i++)
		{
			opponents[i] = _matches[i].Opponent;
		}

        friendMatchNavigotor.ShowScreen(FriendlyMatchTypes.REMATCH);
		m_RematchPanel.ShowOpponentPanel (opponents);
	}

	public void RematchRequest(HTUser _opponent)
	{
        // The flow is recorded before the event is raised, so a reply routed through
        // ShowInviteSentPanel reaches the rematch panel.
        createMatchType = 1;
        RematchInviteHandler(_opponent);
    }

	public void ChallengeFriendRequest(HTUser opponent)
    {
        // Marks the challenge flow so that the reply lands on the challenge panel's invite-sent
        // view.
        createMatchType = 2;
		ChallengeFriendHandler(opponent);
    }

    public void ShowChallengeWithFriendsPanel(HTUser[] friends)
    {
		m_ChallengeWithFriendPanel.ShowFriendsPanel (friends);
    }

    public void ShowInviteSentPanel(HTMatch match)
    {
        // Routes by createMatchType. For example, after ChallengeFriendRequest it is 2, so the
        // challenge panel shows the opponent. After the quick-match button it is 3, so the
        // quick-match panel is filled instead.
        if (createMatchType == 1)
        {
			m_RematchPanel.ShowInviteSent(match);
        }
		else if(createMatchType==2)
		{
			m_ChallengeWithFriendPanel.ShowInviteSentPanel(match);
		}
		else if( createMatchType == 3 )
		{
			ShowQuickMatchRequest ( match );
		}
    }
}
