/*
 * Runs the login and onboarding panels and reports each user choice outward by raising
 * LandingScreenEventHandler with a request type, while outside code answers by calling the public
 * Show methods. The first Show call builds a screen navigator over the login, team-name, avatar
 * and daily-reward panels, and its change handler reports the shown screen to analytics. The
 * shared User object is filled in across the steps: team name, then thumbnail, then daily reward.
 * User must therefore be assigned before registration, avatar or reward steps run. A typed team
 * name is checked by IsValidUsername, and the result picks which register request is sent.
 */
using UnityEngine;
using UnityEngine.UI;
using PELLAVEL.Extension.Controls;
using System.Linq;
using System.Text.RegularExpressions;
using PELLAVEL.Extension;

public class LandingScreen : MainParent,DailyRewardScreenDelegate, ILandingScreen {

    [SerializeField]
    private SelectAvatarScreen m_SelectAvatarScreen;
    [SerializeField]
    private DailyRewardScreen m_DailyReward;

    [SerializeField]
    private GameObject m_LandingPanel;
    [SerializeField]
    private GameObject m_LoginPanel;
    [SerializeField]
    private Button m_BGooglePlus;
    [SerializeField]
    private Button m_BFacebook;
    [SerializeField]
    private Button m_BGuest;

    //TeamName
    [SerializeField]
    private GameObject m_TeamNamePanel;
    [SerializeField]
    private InputField m_TeamNameInput;
    [SerializeField]
    private Button m_BTeamNameSubmit;

    //Migrate FB ID
    [SerializeField]
    private GameObject m_PConfirmMigrate;
    [SerializeField]
    private Button m_BMigrateYes;
    [SerializeField]
    private Button m_BMigrateNo;

    /// <summary>
    /// Stays null until the first ShowLoginScreen, ShowTeamNamePanel, ShowSelectAvatarScreen or
    /// ShowDailyRewardScreen call creates it; OnDestroy empties it and sets it back to null.
    /// </summary>
    private ScreenNavigator<ScreenTypes> landingNavigator;
    private enum ScreenTypes
    {
        NONE=0,
        LOGIN,
        REGISTER,
        AVATAR_SELECTION,
        DAILY_REWARD,
    }
    private SelectAvatarScreen selectAvatarScreen;
    private DailyRewardScreen dailyRewardScreen;

    private Coroutine loginPanelTrack = null;
    /// <summary>
    /// Taken from the singleton once, when the field is initialised, and reused by every click
    /// handler.
    /// </summary>
    private GATracker gaTracker = GATracker.Instance;
    public event System.EventHandler<LandingScreenEventArgs> LandingScreenEventHandler;

    /// <summary>
    /// The setter is public so outside code can supply the account, but only this class reads it.
    /// </summary>
    public HTUser User { private get; set; }
    /// <summary>
    /// Reads the input field live, so it returns whatever text is typed at the moment of the call.
    /// </summary>
    public string ScreenName { get { return m_TeamNameInput.text; } }

    /// <summary>
    /// The screen object itself stays active, but the landing panel starts hidden until a Show
    /// method opens it.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        RemoveEditorOnlyObjects();
        gameObject.SetActive(true);
        m_LandingPanel.SetActive(false);
    }

    public override void Start()
    {
        m_BGooglePlus.onClick.AddListener(() => {
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            onConnectHandler(m_BGooglePlus);
        });
        // Unlike the Google+ and guest buttons, Facebook skips the team-name panel and hands the
        // login straight to the listener.
        m_BFacebook.onClick.AddListener(()=> {
            gaTracker.TrackEvent(gaTracker.GetCurrentScreen(),GATracker.EventLabel.Landing_Facebook);
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            LandingScreenEventHandler(this, new LandingScreenEventArgs(LandingScreenEventArgs.RequestTypes.FacebookLogin));
        });
        m_BGuest.onClick.AddListener(()=> {
            gaTracker.TrackEvent(gaTracker.GetCurrentScreen(), GATracker.EventLabel.Landing_Guest);
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            onConnectHandler(m_BGuest);
        });
        m_BTeamNameSubmit.onClick.AddListener(() => {
            gaTracker.TrackEvent(gaTracker.GetCurrentScreen(), GATracker.EventLabel.Landing_Submit_Name);
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            onRegisterHandler();
        });
        // Yes asks the listener to migrate the Facebook account; both answers close the
        // confirmation.
        m_BMigrateYes.onClick.AddListener(() => {
            gaTracker.TrackEvent(gaTracker.GetCurrentScreen(), GATracker.EventLabel.Landing_Migrate_Yes);
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            LandingScreenEventHandler(this, new LandingScreenEventArgs(LandingScreenEventArgs.RequestTypes.MigrateFB));
            m_PConfirmMigrate.SetActive(false);
        });
        m_BMigrateNo.onClick.AddListener(() => {
            gaTracker.TrackEvent(gaTracker.GetCurrentScreen(), GATracker.EventLabel.Landing_Migrate_No);
            MediaManager.Instance.PlaySoundFX(MediaManager.SoundFXTypes.BUTTON_CLICK);
            m_PConfirmMigrate.SetActive(false);
        });
    }

    /// <summary>
    /// Releases the navigator's screens so a later Show call would rebuild them from scratch.
    /// </summary>
    void OnDestroy()
    {
        if (landingNavigator != null)
        {
            landingNavigator.RemoveAllScreens();
            landingNavigator = null;
        }
    }

    public void ShowInitScreen() {
        m_LandingPanel.gameObject.SetActive(false);
        m_PConfirmMigrate.SetActive(false);
    }

    private void InitScreenNavigator()
    {
        // Works on its own instance of the serialized avatar screen and subscribes to it, so
        // submitting an avatar ends in onCloseSelectAvatarScreenHandler.
        selectAvatarScreen = Instantiate(m_SelectAvatarScreen.gameObject).GetComponent<SelectAvatarScreen>();
        selectAvatarScreen.OnSubmitHandler += onCloseSelectAvatarScreenHandler;

        landingNavigator = new ScreenNavigator<ScreenTypes>();
        landingNavigator.AddScreen(ScreenTypes.LOGIN, new ScreenNavigatorItem(m_LoginPanel));
        landingNavigator.AddScreen(ScreenTypes.REGISTER, new ScreenNavigatorItem(m_TeamNamePanel));
        landingNavigator.AddScreen(ScreenTypes.AVATAR_SELECTION, new ScreenNavigatorItem(selectAvatarScreen.gameObject));
        landingNavigator.AddScreen(ScreenTypes.DAILY_REWARD, new ScreenNavigatorItem(m_DailyReward.gameObject,false));
        // Maps each navigator key to its analytics screen; any other key, such as NONE, falls back
        // to reporting the navigator's current key.
        landingNavigator.ChangeScreenHandler += (obj) => {
            switch (obj)
            {
                case ScreenTypes.AVATAR_SELECTION:
                    gaTracker.TrackScreen(GATracker.GoogleAnalyticScreen.Avatar_Selection);
                    break;
                case ScreenTypes.DAILY_REWARD:
                    gaTracker.TrackScreen(GATracker.GoogleAnalyticScreen.Daily_Reward);
                    break;
                case ScreenTypes.LOGIN:
                    gaTracker.TrackScreen(GATracker.GoogleAnalyticScreen.Login);
                    break;
                case ScreenTypes.REGISTER:
                    gaTracker.TrackScreen(GATracker.GoogleAnalyticScreen.Register);
                    break;
                default:
                    trackLandingScreen();
                    break;
            }
        };
    }

    private void trackLandingScreen()
    {
        switch (landingNavigator.CurrentKey)
        {
            case ScreenTypes.AVATAR_SELECTION:
                gaTracker.TrackScreen(GATracker.GoogleAnalyticScreen.Avatar_Selection);
                break;
            case ScreenTypes.DAILY_REWARD:
                gaTracker.TrackScreen(GATracker.GoogleAnalyticScreen.Daily_Reward);
                break;
            case ScreenTypes.LOGIN:
                gaTracker.TrackScreen(GATracker.GoogleAnalyticScreen.Login);
                break;
            case ScreenTypes.REGISTER:
                gaTracker.TrackScreen(GATracker.GoogleAnalyticScreen.Register);
                break;
        }
    }

    public void ShowLoginScreen()
    {
        if (landingNavigator == null)
        {
            InitScreenNavigator();
        }
        m_LandingPanel.gameObject.SetActive(true);
        landingNavigator.ShowScreen(ScreenTypes.LOGIN);
        m_PConfirmMigrate.SetActive(false);
    }

    public void ShowTeamNamePanel() {
        if (landingNavigator == null)
        {
            InitScreenNavigator();
        }
        m_LandingPanel.gameObject.SetActive(true);
        m_PConfirmMigrate.SetActive(false);
        // Plays the login panel's exit animation, then switches to the register panel once it
        // finishes. The coroutine handle blocks a second pending switch while one is running; the
        // handle is cleared when the switch runs, so a later call can start a new one.
        GEAnim anim = m_LoginPanel.GetComponent<GEAnim>();
        anim.MoveOut();
        if (loginPanelTrack == null)
        {
            loginPanelTrack = StartCoroutine(anim.AnimationComplete(()=> {
                landingNavigator.ShowScreen(ScreenTypes.REGISTER);
                loginPanelTrack = null;
            }));
        }
    }

    /// <summary>
    /// This relies on the navigator already existing, since selectAvatarScreen is only created
    /// there. If the avatar screen is showing, the photo change continues to the daily reward.
    /// Otherwise, an account without a team name is sent back to the team-name panel.
    /// </summary>
    public void AvatarPhotoUpdated()
    {
        if (selectAvatarScreen.isActiveAndEnabled)
        {
            LandingScreenEventHandler(this, new LandingScreenEventArgs(LandingScreenEventArgs.RequestTypes.GetDailyReward));
        }
        else if (string.IsNullOrEmpty(User.TeamName))
        {
            ShowTeamNamePanel();
        }
    }

    public void ShowConfirmMigration()
    {
        m_PConfirmMigrate.SetActive(true);
    }
    #region EventHandler
    private void onConnectHandler(Button btn)
    {
        ShowTeamNamePanel();
    }

    private void onRegisterHandler()
    {
        // The name is stored on User before validation, so the listener receives the typed name
        // even when it is rejected. Empty text fails the length check and becomes RegisterNoName.
        // Any other failure, such as "ab" or "1abc", becomes RegisterInvalidName.
        User.TeamName = m_TeamNameInput.text;
        if (IsValidUsername(User.TeamName))
        {
            LandingScreenEventHandler(this, new LandingScreenEventArgs(LandingScreenEventArgs.RequestTypes.Register, User));
        }
        else if(User.TeamName == string.Empty)
        {
            LandingScreenEventHandler(this, new LandingScreenEventArgs(LandingScreenEventArgs.RequestTypes.RegisterNoName, User));
        }
        else
        {
            LandingScreenEventHandler(this, new LandingScreenEventArgs(LandingScreenEventArgs.RequestTypes.RegisterInvalidName, User));
        }
    }

    public void ShowSelectAvatarScreen()
    {
        if (landingNavigator == null)
        {
            InitScreenNavigator();
        }
        landingNavigator.ShowScreen(ScreenTypes.AVATAR_SELECTION);
    }

    private void onCloseSelectAvatarScreenHandler(string thumbnailURL)
    {
        // The chosen thumbnail path is written to User and then sent for the listener to save.
        User.ThumbnailURL = thumbnailURL;
        LandingScreenEventHandler(this,new LandingScreenEventArgs(LandingScreenEventArgs.RequestTypes.UpdateAvatar,User));
    }

    public void ShowDailyRewardScreen()
    {
        if (landingNavigator == null)
        {
            InitScreenNavigator();
        }
        // ShowScreen's returned item gives the daily-reward instance. It is moved to the end of
        // its parent's children, so Unity UI draws it above its siblings. It is then made to
        // report back to this class through CloseDailyReward and RewardSelect.
        dailyRewardScreen = landingNavigator.ShowScreen(ScreenTypes.DAILY_REWARD).ScreenElementInstance.GetComponent<DailyRewardScreen>();
        dailyRewardScreen.transform.SetAsLastSibling();
        dailyRewardScreen.DailyRewardDelegate = this;
        dailyRewardScreen.UpdatePanel(User);
    }

    /// <summary>
    /// Raises the request first and then clears the navigator; this expects ShowDailyRewardScreen
    /// to have built the navigator.
    /// </summary>
    public void CloseDailyReward()
    {
        LandingScreenEventHandler(this, new LandingScreenEventArgs(LandingScreenEventArgs.RequestTypes.ShowDashboard));
        landingNavigator.ClearScreen();
    }

    public void RewardSelect(int index)
    {
        LandingScreenEventHandler(this, new LandingScreenEventArgs(LandingScreenEventArgs.RequestTypes.ClaimReward));
        landingNavigator.ClearScreen();
    }

    #endregion
    #region Valid Username

    /// <summary>
    /// Rules, checked in order: 3 to 32 characters inclusive; a letter first; a letter or digit
    /// last; only ASCII letters, digits, '.', '_' or '-'. There may be no run of five or more
    /// digits, at most one kind of separator, and each separator must be followed by a letter or
    /// digit. Example: "john.doe" passes, "ab123456" fails on the digit run.
    /// </summary>
    public bool IsValidUsername(string username)
    {
        if (username == null)
        {
            return false;
        }

        int minLength = 3;
        int maxLength = 32;
        char[] validSeparators = { '.', '_', '-' };

        int length = username.Length;
        if (length < minLength || length > maxLength)
        {
            Debug.Log(length);
            return false;
        }

        //must start with letter
        if (!IsAlphabet(username[0]))
        {
            return false;
        }

        if (!IsAlphanumeric(username[length - 1]))
        {
            return false;
        }

        if (!Regex.IsMatch(username, "^[a-zA-Z0-9._-]*$"))
        {
            //contain any characters other than a-z A-Z 0-9 . _ -
            return false;
        }

        if (Regex.IsMatch(username, @"[0-9]{5,}"))
        {
            //5 consecutive numbers 
            return false;
        }

        // Counts how many of the three separator characters occur at all. "a.b.c" gives 1 and
        // passes, but "john._doe" gives 2 and fails.
        if (validSeparators.Count(x => username.Contains(x)) > 1)
        {
            //more than one kind of separator
            return false;
        }

        // Stops one short of the end because the last character is already known to be
        // alphanumeric. "a..b" fails at the first '.' because the next character is not
        // alphanumeric.
        for (int i = 0; i < length - 1; i++)
        {
            if (validSeparators.Contains(username[i]) && !IsAlphanumeric(username[i + 1]))
            {
                //separator after other seperator
                return false;
            }
        }

        return true;
    }

    private bool IsAlphabet(char c)
    {
        return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
    }

    private bool IsAlphanumeric(char c)
    {
        return IsAlphabet(c) || (c >= '0' && c <= '9');
    }
    #endregion

    /// <summary>
    /// Explicit interface member that exposes the component's own GameObject through
    /// ILandingScreen.
    /// </summary>
    GameObject ILandingScreen.gameObject
    {
        get
        {
            return gameObject;
        }
    }
}
