/*
 * Holds one player's profile, currencies, stamina, match history, matches, tournaments and
 * trophies. Level and PlayerUUID are stored on the device through PreviewLabs.PlayerPrefs, under
 * key names picked by whichever connection flag was last set true. One of those flags must be set
 * before Level or PlayerUUID touch storage, because the key names start unset. Level reaches
 * storage only for an owner instance, while PlayerUUID always does. RandomUser fills a non-owner
 * instance with random values.
 */
using UnityEngine;
using System.Collections.Generic;

public class HTUser {
    public string Oauthsrc;
    public string Oauthid;
    public string Name;
    public string TeamName;
    public string ThumbnailURL = "soccerpics/1";
    public Texture2D ThumbnailTexture;
    public string Locale;
    public string FBId;
    public string GPId;
    public string CountryCode;
    /// <summary>
    /// Backing value for Level. For an owner it is replaced from storage whenever the stored key
    /// exists.
    /// </summary>
    private int level;
    public int Cash;
    public int Coin;
    public int ExpPoint;
    public int ExpPointMax;
    /// <summary>
    /// Maximum stamina, defaulting to 5. RandomUser draws StaminaCurrent from 0 up to this value
    /// inclusive.
    /// </summary>
    public int StaminaTotal = 5;
    public int StaminaCurrent;
    public bool StaminaUnlimited;
    public int PlayedCount;
    public int WinningCount;
    public int LosingCount;
    public int DrawCount;
    public DailyReward[] DailyRewards;
    public MatchStatistic[] MatchStatics;
    public int TotalMatchPlayed;
    public int TotalMatchWin;
    public int TotalMatchLose;
    public int TotalMatchDraw;
    public List<HTMatch> FriendlyMatchs = new List<HTMatch>();
    public List<HTMatch> ActiveMatches = new List<HTMatch>();
    public List<HTMatch> PendingMatches = new List<HTMatch>();
    public HTTournament[] TournamentResuts;
    public HTTrophy[] Trophies;
    public HTGameBase[] Pendings;
    public HTTournament[] Tournaments;
    public bool OnlineStatus;
    public SocialType SocialConnectType;

    // Local Storage
    string playerUUID = string.Empty;
    /// <summary>
    /// Storage key names for the player id and the level, set only by the connection flag setters
    /// below.
    /// </summary>
    string uuidLabel;
    string levelLabel;
    /// <summary>
    /// Only an owner instance reads and writes Level through storage.
    /// </summary>
    bool isOwner;

    public HTUser(bool isOwner = false) {
        this.isOwner = isOwner;
    }

    /// <summary>
    /// Builds a non-owner user that has only a team name. Its Level stays in memory.
    /// </summary>
    public HTUser(string _name) {
        TeamName = _name;
    }

    public int Level {
        get {
            // For an owner, every read reloads from storage when the key exists, so the stored
            // value wins over the field.
            if (isOwner && PreviewLabs.PlayerPrefs.HasKey(levelLabel)) {
                level = PreviewLabs.PlayerPrefs.GetInt(levelLabel);
            }

            return level;
        }

        // Always updates the field. For an owner it also writes the value to storage and flushes
        // it straight away.
        set {
            level = value;
            if (isOwner) {
                PreviewLabs.PlayerPrefs.SetInt(levelLabel, level);
                PreviewLabs.PlayerPrefs.Flush();
            }
        }
    }

    public int ActiveCount { get; set; }

    public int PendingCount { get; set; }

    public int TournamentCount { get; set; }

    public bool IsActive { get; set; }

    public string UUID { get; set; }

    public string PlayerUUID {
        get {
            // Reads storage only while no id is held in memory. The stored text has its double
            // quotes removed, so "\"abc\"" becomes "abc". If the stored text is empty, the next
            // read tries storage again.
            if (playerUUID == string.Empty && PreviewLabs.PlayerPrefs.GetString(uuidLabel) != null) {
                playerUUID = PreviewLabs.PlayerPrefs.GetString(uuidLabel).Replace("\"", string.Empty);               
            }

            return playerUUID;
        }

        // Stores the value exactly as given and flushes it, then keeps the same text in memory.
        set {
            PreviewLabs.PlayerPrefs.SetString(uuidLabel, value);
            PreviewLabs.PlayerPrefs.Flush();
            playerUUID = value;
        }
    }

    bool isLocalConnection = false;

    /// <summary>
    /// Setting any connection flag to true switches both key names, and the last flag set true
    /// wins. Setting a flag to false leaves the key names as they were.
    /// </summary>
    public bool IsLocalConnection {
        private get {
            return isLocalConnection;
        }
        set {
            isLocalConnection = value;
            if (isLocalConnection) {
                uuidLabel = "uuid_local";
                levelLabel = "level_local";
            }
        }
    }

    bool isUATConnection = false;

    public bool IsUATConnection {
        private get {
            return isUATConnection;
        }
        set {
            isUATConnection = value;
            if (isUATConnection) {
                uuidLabel = "uuid_live";
                levelLabel = "level_live";
            }
        }
    }

    bool isLiveConnection = false;

    public bool IsLiveConnection {
        private get {
            return isLiveConnection;
        }
        set {
            isLiveConnection = value;
            if (isLiveConnection) {
                uuidLabel = "uuid_live_release";
                levelLabel = "level_live_release";
            }
        }
    }

    /// <summary>
    /// Progress toward the next level as a fraction, for example 250 / 1000 = 0.25. Because the
    /// division is in float, ExpPointMax of 0 gives Infinity, or NaN when ExpPoint is also 0.
    /// </summary>
    public float Exp {
        get {
            return (float)ExpPoint / ExpPointMax;
        }
    }

    /// <summary>
    /// True when either a Facebook id or a GP id is present.
    /// </summary>
    public bool IsSocialConnect() {
        return FBId != null || GPId != null;
    }

    /// <summary>
    /// Makes a non-owner user with random values, so setting its Level does not touch storage.
    /// Unity's integer Random.Range excludes its upper bound, so the level falls between 1 and 999.
    /// </summary>
    public static HTUser RandomUser() {
        HTUser user = new HTUser(false);
        user.Name = "Football King Player" + UnityEngine.Random.Range(0, 999999);
        user.TeamName = "Football King Team " + UnityEngine.Random.Range(0, 999999);
        user.Level = UnityEngine.Random.Range(1, 1000);
        user.Cash = UnityEngine.Random.Range(0, 9999999);
        user.Coin = UnityEngine.Random.Range(0, 9999);
        user.ExpPoint = UnityEngine.Random.Range(0, 99999);
        // ExpPointMax is never below ExpPoint, so Exp stays between 0 and 1. When both are 0, Exp
        // is NaN.
        user.ExpPointMax = user.ExpPoint + UnityEngine.Random.Range(0, 1000);
        user.StaminaCurrent = UnityEngine.Random.Range(0, user.StaminaTotal + 1);

        string[] arrAvatarURL = new string[] { "https://lh6.googleusercontent.com/-sL8f60B3SQU/VaTqrgOvf1I/AAAAAAAAADk/AKXNm-u-VYs/s250-no/Strips-Flash-bashing-2014-650-finalenglish.jpg",
            "http://www.beachfieldhouse.com/imgs/soccer-Article-201404172120.jpg",
            "http://cdn.designrfix.com/wp-content/uploads/2010/06/2010-world-cup-soccer-6.jpg",
            "http://www.collegescholarships.org/images/soccer-scholarships.jpg",
            "https://encrypted-tbn3.gstatic.com/images?q=tbn:ANd9GcSf8dsN_Sl-jnXFZSqCwsltU_9zU6GLZsRbt8YEYxC9ILarrjoN",
            "https://encrypted-tbn1.gstatic.com/images?q=tbn:ANd9GcRU-xPFb5GF5dq1QJOtFHvdBQvmc83IzklNvBfYAzCDA6IwPVzR",
            "https://encrypted-tbn0.gstatic.com/images?q=tbn:ANd9GcRgDl8YD9iH-JIFy70YNp9T6ZLm7SpWvS6-fEw6chdG0PhlirAs",
            "https://encrypted-tbn2.gstatic.com/images?q=tbn:ANd9GcSnNXum3pKigNHE-s9inmJXTSDmKOiOFah41Do9WfIPjaM4Rmeg",
            "http://www.newyorker.com/wp-content/uploads/2012/09/american-soccer.jpg",
            "http://images.bwbx.io/cms/2014-06-16/0616-Soccer-970-630x420.jpg",
            "http://static3.businessinsider.com/image/507312966bb3f7ab4b000000/the-10-highest-paid-soccer-players-in-the-world.jpg",
            "https://encrypted-tbn2.gstatic.com/images?q=tbn:ANd9GcRDqWtduRGUa1YSldAN5Yq_spabiQcMMbXXALagiOw1xJb6czf-"};


        user.ThumbnailURL = arrAvatarURL[UnityEngine.Random.Range(0, arrAvatarURL.Length)];
        user.TotalMatchPlayed = UnityEngine.Random.Range(0, 10000);
        user.TotalMatchWin = UnityEngine.Random.Range(0, 10000);
        user.TotalMatchLose = UnityEngine.Random.Range(0, 10000);
        user.TotalMatchDraw = UnityEngine.Random.Range(0, 10000);
        // Draws between 1 and 5 entries for the recent-result list.
        user.MatchStatics = new MatchStatistic[UnityEngine.Random.Range(1, 6)];
        for (int i = 0; i < user.MatchStatics.Length; i++) {
            user.MatchStatics[i] = GenericExtension.RandomEnumValue<MatchStatistic>(1);
        }

        string[] trophyURL = new string[] {
            "http://thumbnails.billiondigital.com/310/208/1208310/1252769_small_checkboard.jpg",
            "https://encrypted-tbn1.gstatic.com/images?q=tbn:ANd9GcRHq5CQfovswLWx2yCa6pV6OtYXigV3klb0GQwXXOUmq8oFBItT",
            "http://www.stadiumtrophy.com/store/images/FantasyFootballMetalTrophy.gif",
            "http://vignette2.wikia.nocookie.net/object-craziness-assets/images/1/17/TrophyIdle.png/revision/latest/scale-to-width-down/496?cb=20130823075636",
            "http://static.giantbomb.com/uploads/scale_small/0/4/1409402-world_cup_trophy.jpeg"
		};
        // Draws between 0 and 9 tournament results. Only TrophyURL and TotalWon are filled in each
        // one.
        user.TournamentResuts = new HTTournament[UnityEngine.Random.Range(0, 10)];
        for (int i = 0; i < user.TournamentResuts.Length; i++) {
            user.TournamentResuts[i] = new HTTournament();
            user.TournamentResuts[i].TrophyURL = trophyURL[UnityEngine.Random.Range(0, trophyURL.Length)];
            user.TournamentResuts[i].TotalWon = UnityEngine.Random.Range(0, 10);
        }

        return user;
    }

    public enum LeaderboardCategory {
        GOAL_SCORED,
        TOTAL_WON
    }

    public enum LeaderboardTimeFrame {
        ALL,
        MONTH
    }

    public enum MatchStatistic {
        Empty,
        Win,
        Lose,
        Draw
    }

    public enum SocialType {
        NONE,
        FACEBOOK,
        GPlus
    }
}
