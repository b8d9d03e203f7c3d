/*
 * Holds one tournament as sent by the server: its schedule status, fee, rewards, champion, matches
 * and league scoreboards. Static helpers convert between the server's status and fee strings and
 * the enums here. The status conversion depends on statusList and TournamentStatusType keeping the
 * same order. ExpiringTimeTitle builds the countdown banner text from Status, Joined, NextAction,
 * NextDate and CountDown. It also rewrites NextDate into plain integer form each time it is read.
 */
using UnityEngine;
using System;

public class HTTournament : HTGameBase {
    public int TournamentID;
    public string Name;
    public string Description;
    public string TrophyURL;
    public int MinLevel;
    public int Fee;
    public FeeUnitType FeeUnit;
    public string ShortDescription;
    public TournamentStatusType Status;
    public bool Joined;
    public bool CanJoin;
    public string CountDown;
    public string NextDate;
    public string Banner;
    public string Rules;
    public int RewardQty;
    public FeeUnitType RewardUnit;

    public HTUser Champion;
    public TournamentReward[] Rewards;
    public int TotalWon;
    public HTMatch[] Matches;
    public NextActionType NextAction;
    public LeagueScoreboard PersonalScoreboard;
    public LeagueScoreboard[] OtherScoreboards;
    public string LeagueTableTitle;
    /// <summary>
    /// Tells which kind of request filled this object: a single tournament detail or a tournament
    /// list.
    /// </summary>
    public RequestTypes RequestType;

    public enum RequestTypes {
        GET_DETAIL,
        LIST_TOURNAMENT
    }

    public enum FeeUnitType {

		/// <summary>
		/// NONE is -1, so CASH is 0 and COIN is 1.
		/// </summary>
		NONE = -1,
        CASH,
        COIN
    }

    public enum TournamentStatusType {
        NONE,
        ENDED,
        PLAYING,
        WAITING_TO_START,
        OPEN_FOR_ENROL,
        PENDING_ENROLMENT,
        NO_SEASON,
        TABULATING
    }

    public enum NextActionType {
        NONE,
        ENROLMENTSTART,
        ENROLMENTEND,
        GAMESTART,
        END
    }

    public enum TournamentMode {
        view,
        join,
        play,
        waiting,
        locked
    }

    /// <summary>
    /// Each entry is the server text for the TournamentStatusType value with the same index. For
    /// example, index 3 "WAITINGTOSTART" matches WAITING_TO_START, and index 0 (empty) matches
    /// NONE. Reordering either this array or the enum breaks both conversion methods.
    /// </summary>
    private static string[] statusList = new string[] { string.Empty, "ENDED", "PLAYING", "WAITINGTOSTART", "OPENFORENROL", "WAITINGTOENROL", "NO-SEASON", "TABULATING" };

    public string ExpiringTimeTitle {
        get {
            if (NextDate != null) {
                // Normalizes a numeric day count, so "03" becomes "3". Non-numeric text makes
                // Int32.Parse throw a FormatException. The new text is stored back into NextDate.
                NextDate = Int32.Parse(NextDate).ToString();
            }
            // With NextDate null the countdown text is used, otherwise a day count. For example,
            // OPEN_FOR_ENROL with NextDate "2" gives "CLOSING IN 2 DAY". NONE, NO_SEASON and
            // TABULATING give an empty string.
            switch (Status) {
            case TournamentStatusType.PENDING_ENROLMENT:
                return NextDate == null ? "ENROLMENT STARTING IN " + CountDown : "ENROLMENT STARTING IN " + NextDate + " DAY";
            case TournamentStatusType.OPEN_FOR_ENROL:
                return NextDate == null ? "CLOSING IN " + CountDown : "CLOSING IN " + NextDate + " DAY";
            case TournamentStatusType.WAITING_TO_START:
                return NextDate == null ? "STARTING IN " + CountDown : "STARTING IN " + NextDate + " DAY";
            case TournamentStatusType.PLAYING:
                // A running tournament shows its end countdown only to joined players; everyone
                // else sees "LOCKED".
                return Joined ? (NextDate == null ? "ENDING IN " + CountDown : "ENDING IN " + NextDate + " DAY") : "LOCKED";
            case TournamentStatusType.ENDED:
                // After a tournament ends, the enrolment countdown shows only when the next action
                // is ENROLMENTSTART; otherwise the text is "ENDED".
                return NextAction == NextActionType.ENROLMENTSTART ? (NextDate == null ? "ENROLMENT STARTING IN " + CountDown : "ENROLMENT STARTING IN " + NextDate + " DAY") : "ENDED";
            default:
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Count of active matches, set by callers; nothing in this class updates it.
    /// </summary>
    public int ActiveMatchCount { get; set; }

    public HTTournament() {
		
    }

	/// <summary>
	/// Matches the enum names case-sensitively, so "CASH" gives CASH and "COIN" gives COIN. Any
	/// other name gives NONE.
	/// </summary>
	public static FeeUnitType GetFeeUnitType(string _type) {
        if (Enum.IsDefined(typeof(FeeUnitType), _type)) {
            return (FeeUnitType)Enum.Parse(typeof(FeeUnitType), _type);
        } else {
            return FeeUnitType.NONE;
        }
    }

    public static TournamentStatusType GetTournamentStatusType(string _type) {
       

        // Find index of our object
        int index = Array.IndexOf(statusList, _type);

        // The -1 from an unknown text is not a defined value, so it falls to NONE. For example,
        // "OPENFORENROL" is at index 4 and gives OPEN_FOR_ENROL, while "" gives index 0, which is
        // NONE.
        if (Enum.IsDefined(typeof(TournamentStatusType), index)) {

            return (TournamentStatusType)index;
        } else {
            return TournamentStatusType.NONE;
        }
    }



    /// <summary>
    /// Reverse of GetTournamentStatusType. NONE gives null rather than the empty string, and
    /// PLAYING (1) gives "PLAYING".
    /// </summary>
    public static string GetTournamentStatus(TournamentStatusType _type) {
        if (_type == TournamentStatusType.NONE) {
            return null;
        }
        return statusList[(int)(_type)];
    }


}

/// <summary>
/// One row of a tournament's prize list: a rank text, an amount with its currency, and an optional
/// label and note. The four-argument constructor leaves RewardQty at 0.
/// </summary>
public class TournamentReward {
    public string Rank;
    public string Label;
    public string Note;
    public int RewardQty;
    public HTTournament.FeeUnitType RewardUnit;

    public TournamentReward(string rank, int rewardQty, HTTournament.FeeUnitType rewardUnit) {
        this.Rank = rank;
        this.RewardQty = rewardQty;
        this.RewardUnit = rewardUnit;
    }

    public TournamentReward(string rank, int amount, HTTournament.FeeUnitType unit, string label, string note) {
        this.Rank = rank;
        this.RewardQty = amount;
        this.RewardUnit = unit;
        this.Label = label;
        this.Note = note;
    }

    public TournamentReward(string rank, HTTournament.FeeUnitType unit, string label, string note) {
        this.Rank = rank;
        this.RewardUnit = unit;
        this.Label = label;
        this.Note = note;
    }
}

/// <summary>
/// One row of a league table. Every column is kept as display text, not as a number.
/// </summary>
public class LeagueScoreboard {
    public string Placement;
    public string ThumbnailUrl;
    public string TeamName;
    public string GamePlayed;
    public string GameWin;
    public string GameDraw;
    public string GameLose;
    public string GameFor;
    public string GoalDifference;
    public string Points;

    public LeagueScoreboard() {
    }

    public LeagueScoreboard(string Placement, string ThumbnailUrl, string TeamName, string GamePlayed, string GameWin, string GameDraw, string GameLose, string GameFor, string GoalDifference, string Points) {
        this.Placement = Placement;
        this.ThumbnailUrl = ThumbnailUrl;
        this.TeamName = TeamName;
        this.GamePlayed = GamePlayed;
        this.GameWin = GameWin;
        this.GameDraw = GameDraw;
        this.GameLose = GameLose;
        this.GameFor = GameFor;
        this.GoalDifference = GoalDifference;
        this.Points = Points;
    }
}
