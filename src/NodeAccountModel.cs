/*
 * Defines the event-argument and data types for account traffic. Message arguments carry raw JSON
 * together with either a request kind or a response kind. AccountEventArgs carries a response kind
 * plus one parsed payload chosen by constructor overload, or else a screen kind. Error arguments
 * carry a response kind and optional JSON. Plain structs hold device settings, leaderboards,
 * leaderboard entries and achievements.
 */
using System.Collections.Generic;
using System;
using SocketIO;
using static NodeServer;

/// <summary>
/// Only one of RequestType and ResponseType is set, depending on the constructor; the other stays
/// at its enum default.
/// </summary>
public class AccountModelMassageEventArgs : EventArgs
{
	public AccountModelMassageEventArgs(AccountRequest art, JSONObject _data)
	{
		RequestType = art;
		Data = _data;
	}

	public AccountModelMassageEventArgs(AccountResponse art, JSONObject _data)
	{
		ResponseType = art;
		Data = _data;
	}

	public AccountRequest RequestType { get; private set; }

	public AccountResponse ResponseType { get; private set; }
	
	public JSONObject Data { get; private set; }
}




public class AccountEventArgs : EventArgs
{
	public enum ScreenTypes
	{
		none,
		login,
		facebook,
		dailyreward,
		dashboard
	}
	
	public AccountEventArgs(AccountResponse art)
	{
		ResponseType = art;
	}
	
	public AccountEventArgs(AccountResponse art, HTUser _user)
	{
		ResponseType = art;
		User = _user;
	}
	
	public AccountEventArgs(AccountResponse art, Dictionary<HTStore.StoreType, List<HTStore>> _dict)
	{
		ResponseType = art;
		StoreDict = _dict;
	}
	
	public AccountEventArgs(AccountResponse art, HTAchievement[] achievements)
	{
		ResponseType = art;
		Achievements = achievements;
	}
	
	/// <summary>
	/// Overloads are chosen at compile time by the argument's static type. For example, passing an
	/// HTUser picks the HTUser overload, so User is set and Data stays null.
	/// </summary>
	public AccountEventArgs(AccountResponse art, object data)
	{
		ResponseType = art;
		Data = data;
	}
	
	/// <summary>
	/// ResponseType is left at its enum default here, so a listener tells screen events apart by
	/// ScreenType.
	/// </summary>
	public AccountEventArgs(ScreenTypes type)
	{
		ScreenType = type;
	}
	
	public AccountResponse ResponseType { get; private set; }
	
	public ScreenTypes ScreenType { get; private set; }
	
	public HTUser User { get; private set; }
	
	public Dictionary<HTStore.StoreType, List<HTStore>> StoreDict { get; private set; }
	
	public HTAchievement[] Achievements { get; private set; }
	
	public object Data;
}

public class AccountErrorEventArgs : EventArgs
{
	public AccountErrorEventArgs(AccountResponse art)
	{
		ResponseType = art;
	}

	/// <summary>
	/// Without this overload Data stays null.
	/// </summary>
	public AccountErrorEventArgs(AccountResponse art, JSONObject _data)
	{
		ResponseType = art;
		Data = _data;
	}
	
	public AccountResponse ResponseType { get; private set; }
	
	public JSONObject Data;
}

public struct DeviceSettingData
{
	public bool MusicEnable;
	public bool SfxEnable;
	public bool RequestEnable;
	public bool TournamentEnable;
	public bool StaminaEnable;

	/// <summary>
	/// The parameter order is music, sfx, request, tournament, stamina; swapping the arguments
	/// silently swaps the flags.
	/// </summary>
	public DeviceSettingData(bool music, bool sfx, bool request, bool tournament, bool stamina)
	{
		MusicEnable = music;
		SfxEnable = sfx;
		RequestEnable = request;
		TournamentEnable = tournament;
		StaminaEnable = stamina;
	}
}

/// <summary>
/// Holds a rank, a score and an entry list for each of the three categories.
/// </summary>
public struct Leaderboard
{
	public enum Category
	{
		GOAL_SCORED,
		TOTAL_WON,
		GOAL_SAVED
	}

	public enum TimeFrame
	{
		ALL,
		MONTH
	}

	public int GoalScoredRank;
	public int GoalScoredScore;
	public List<LeaderboardUser> GoalScoredList;

	public int TotalWonRank;
	public int TotalWonScore;
	public List<LeaderboardUser> TotalWonList;

	public int GoalSavedRank;
	public int GoalSavedScore;
	public List<LeaderboardUser> GoalSavedList;

	/// <summary>
	/// The chained this() zeroes every field first, so ranks and scores start at 0 and the lists at
	/// null until filled.
	/// </summary>
	public Leaderboard(TimeFrame timeFrame) : this()
	{
		TimeFrameType = timeFrame;
	}

	public TimeFrame TimeFrameType { get; private set; }

	public Category CategoryType { get; private set; }
}

public struct LeaderboardUser
{
	/// <summary>
	/// The chained this() is needed so the auto-properties are assigned through their setters
	/// inside a struct constructor.
	/// </summary>
	public LeaderboardUser(string name, string photo, int score) : this()
	{
		Name = name;
		Photo = photo;
		Score = score;
	}

	public string Name { get; private set; }

	public string Photo { get; private set; }

	public int Score { get; private set; }
}

public struct HTAchievement
{
	/// <summary>
	/// nextTarget comes before achievedTarget in the parameters, although the body assigns them the
	/// other way round.
	/// </summary>
	public HTAchievement(string badgeURL, string label, int reward, string rewardUnit, int totalLevel, int achievedLevel, int nextTarget, int achievedTarget) : this()
	{
		BadgeURL = badgeURL;
		Label = label;
		Reward = reward;
		RewardUnit = rewardUnit;
		TotalLevel = totalLevel;
		AchievedLevel = achievedLevel;
		AchievedTarget = achievedTarget;
		NextTarget = nextTarget;
	}

	public string BadgeURL { get; private set; }

	public string Label { get; private set; }

	public int Reward { get; private set; }

	public string RewardUnit { get; private set; }

	public int TotalLevel { get; private set; }

	public int AchievedLevel { get; private set; }

	public int AchievedTarget { get; private set; }

	public int NextTarget { get; private set; }
}
