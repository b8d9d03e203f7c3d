// One match as the lists, the wheel and the quiz use it.
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A friendly or tournament match. The server's strings map to the nested enums by member name;
/// the parsers ignore case, '_', '-' and spaces, so "WAITING_FOR_ATTACK" and "waitingforattack"
/// both give WAITING_FOR_ATTACK. Type, Action and GameType go back to the server with ToString().
/// </summary>
public class HTMatch : HTGameBase {
    public string ID;
    public bool IsHost;
    /// <summary>
    /// Scores keep the JSON text the server sent, e.g. "3"; "0" until it sends them.
    /// </summary>
    public string HostScore = "0";
    public string GuestScore = "0";
    public MatchStatus Status;
    /// <summary>
    /// Extra line shown on the match card; null when the server sent none.
    /// </summary>
    public string Status_Text;
    public ActionType Action;
    /// <summary>
    /// Null when the server did not say whether the player has to act.
    /// </summary>
    public bool? ActionNeed;
    public MatchType Type;
    /// <summary>
    /// Minutes of match time played.
    /// </summary>
    public int LapsedTime;
    public string EndDateTime;
    public string TimeAllowed;
    public string RoundID;
    public int TotalTime;
    public SpinEvent SpinCode;
    public int RespinPrice;
    public bool CanRespin;
    public int ScreenLapsedTime;
    public int WheelSpinDuration;
    public List<JSONObject> QuestionCategories;
    public string CategoryID;
    public HTGameRecord GameRecord;
    public string TournamentName;

    public HTMatch() {
    }

    /// <summary>
    /// True when ExpiredTime reads as "hh:mm:ss" with no time left, e.g. "00:00:00". A missing or
    /// unreadable time never counts as expired.
    /// </summary>
    public bool IsExpired {
        get {
            if (string.IsNullOrEmpty(ExpiredTime)) {
                return false;
            }
            string[] parts = ExpiredTime.Split(':');
            int seconds = 0;
            for (int i = 0; i < parts.Length; i++) {
                int value;
                if (!int.TryParse(parts[i], out value)) {
                    return false;
                }
                seconds = seconds * 60 + value;
            }
            return seconds <= 0;
        }
    }

    /// <summary>
    /// "ACTIVE" or "PENDING"; anything else gives NONE, which updates no list.
    /// </summary>
    public static GameType GetGameType(string _type) {
        return parse(_type, GameType.NONE);
    }

    /// <summary>
    /// The status names, e.g. "WAITING_FOR_DEFEND", "PENDING_ACCEPTANCE", "WALKED_OVER";
    /// anything else gives NONE.
    /// </summary>
    public static MatchStatus GetMatchStatus(string _status) {
        return parse(_status, MatchStatus.NONE);
    }

    /// <summary>
    /// "FRIENDLY" or "TOURNAMENT"; anything else gives FRIENDLY.
    /// </summary>
    public static MatchType GetMatchType(string _type) {
        return parse(_type, MatchType.FRIENDLY);
    }

    /// <summary>
    /// The wheel sectors "ATTACK", "DIVING", "FIXED", "FREEKICK", "OFFSIDE", "PENALTY" ("FREE_KICK"
    /// too); anything else gives NONE.
    /// </summary>
    public static SpinEvent GetSpinCode(string _code) {
        return parse(_code, SpinEvent.NONE);
    }

    static T parse<T>(string _value, T _default) where T : struct, Enum {
        if (_value == null) {
            return _default;
        }
        string key = normalize(_value);
        foreach (T item in Enum.GetValues(typeof(T))) {
            if (normalize(item.ToString()) == key) {
                return item;
            }
        }
        Debug.Log("HTMatch: unknown " + typeof(T).Name + " \"" + _value + "\"");
        return _default;
    }

    static string normalize(string _value) {
        return _value.Replace("_", string.Empty).Replace("-", string.Empty).Replace(" ", string.Empty).ToUpperInvariant();
    }

    /// <summary>
    /// Member names are the server's "matchtype" values.
    /// </summary>
    public enum MatchType {
        FRIENDLY,
        TOURNAMENT
    }

    public enum MatchStatus {
        NONE,
        ATTACKING,
        DEFENDING,
        ENDED,
        NUDGE,
        PENDING_ACCEPTANCE,
        TABULATING,
        WAITING_FOR_ATTACK,
        WAITING_FOR_DEFEND,
        WALKED_OVER
    }

    /// <summary>
    /// Member names are the "action" values sent with the quiz requests.
    /// </summary>
    public enum ActionType {
        ATTACK,
        DEFEND
    }

    /// <summary>
    /// Member names are the list_match "type" values; NONE is the default of events that carry
    /// no list type.
    /// </summary>
    public enum GameType {
        NONE,
        ACTIVE,
        PENDING
    }

    public enum SpinEvent {
        NONE,
        ATTACK,
        DIVING,
        FIXED,
        FREEKICK,
        OFFSIDE,
        PENALTY
    }
}
