// The game's analytics front, handing screens and events to GoogleAnalyticsV4.
/// <summary>
/// One tracker for the whole game. Screens and events go to the GoogleAnalyticsV4 it is given
/// (only on the live server); without one they are only remembered.
/// An event is logged as category = screen, action = value ("touch"), label = event label.
/// </summary>
public class GATracker
{
    static GATracker instance;

    GoogleAnalyticScreen currentScreen = GoogleAnalyticScreen.None;

    public static GATracker Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GATracker();
            }
            return instance;
        }
    }

    public GoogleAnalyticsV4 GoogleAnalytics { get; set; }

    GATracker()
    {
    }

    /// <summary>
    /// Remembers the screen for later events and logs it, e.g. Friendly_Match as "Friendly_Match".
    /// </summary>
    public void TrackScreen(GoogleAnalyticScreen screen)
    {
        currentScreen = screen;
        if (GoogleAnalytics != null)
        {
            GoogleAnalytics.LogScreen(screen.ToString());
        }
    }

    /// <summary>
    /// The last screen tracked; None before the first.
    /// </summary>
    public GoogleAnalyticScreen GetCurrentScreen()
    {
        return currentScreen;
    }

    public void TrackEvent(GoogleAnalyticScreen screen, EventLabel label)
    {
        TrackEvent(screen, label, Eventvalue.touch);
    }

    public void TrackEvent(GoogleAnalyticScreen screen, EventLabel label, Eventvalue value)
    {
        TrackEvent(screen, label, value.ToString(), 0);
    }

    public void TrackEvent(GoogleAnalyticScreen screen, EventLabel label, string action, int value)
    {
        if (GoogleAnalytics != null)
        {
            GoogleAnalytics.LogEvent(screen.ToString(), action, label.ToString(), value);
        }
    }

    public enum GoogleAnalyticScreen
    {
        None,
        About,
        Active_Match,
        Avatar_Selection,
        Category,
        Daily_Reward,
        Friendly_Match,
        Leaderboard,
        Login,
        Menu,
        Pending_Match,
        Player_Profile,
        Playstore,
        Quiz,
        Register,
        Setting,
        Social_Profile,
        Tournament,
        Wheelspin
    }

    public enum EventLabel
    {
        Dashboard_Header_Add_Stamina_Button,
        Dashboard_Header_Menu,
        Dashboard_Header_Profile_Thumbnail,
        Dashboard_Start_Friendly_Match,
        FriendlyMatch_Challenge,
        FriendlyMatch_Invite,
        FriendlyMatch_Quick_Match,
        FriendlyMatch_Rematch,
        Landing_Facebook,
        Landing_Guest,
        Landing_Migrate_No,
        Landing_Migrate_Yes,
        Landing_Submit_Name,
        Menu_About,
        Menu_Achievement,
        Menu_Daily_Reward,
        Menu_Profile,
        Menu_Reset_Account,
        Menu_Settings,
        Menu_Social_Bind,
        Menu_Social_Like,
        Menu_Tutorial,
        Playstore_Cash,
        Playstore_Coins,
        Playstore_Season_Pass,
        Playstore_Stamina,
        Question_Secondchance,
        Question_Trick_Add_Time,
        Question_Trick_Fifty,
        Question_Trick_Powershot,
        Question_Trick_Skip,
        Tournament_Details_screen,
        Tournament_Insufficient_Fee,
        Tournament_Join_success,
        Tournament_League_Table,
        Tournament_Rewards,
        Tournament_Rules,
        Wheelspin_Respin,
        Wheelspin_Spin
    }

    public enum Eventvalue
    {
        touch
    }
}
