/*
 * Describes one reward given to a player: its kind, a weekly reward currency, a price and rank,
 * and a leaderboard period. For tournament rewards it also holds the name, id, trophy image
 * address, season and category. The tournament id, season and category are not set by any
 * constructor and must be assigned directly.
 */
using UnityEngine;

public class HTReward {
    public RewardTypes RewardType;
    public TopWeeklyRewards TopWeeklyReward;
    public int RewardPrice;
    public int Ranking;
    public string LeaderboardPeriod;

    // For Tournament
    public string TournamentName;
    public int TournamentID;
    public string TournamentTrophyUrl;
    public string TournamentSeasonNumber;
    public string TournamentCategory;

    public HTReward() {
		
    }

	/// <summary>
	/// Sets up a non-tournament reward. If the price and rank are not given, both default to -1,
	/// and the period defaults to null.
	/// </summary>
	public HTReward(RewardTypes rt, TopWeeklyRewards twr = TopWeeklyRewards.NONE, int rp = -1, int rk = -1, string period = null) {
        RewardType = rt;
        TopWeeklyReward = twr;
        RewardPrice = rp;
        Ranking = rk;
        LeaderboardPeriod = period;
    }

	/// <summary>
	/// Sets up a tournament reward from its name and trophy address. The kind defaults to
	/// TOURNAMENT and the currency to REWARD_COINS, while the price and rank default to -1.
	/// </summary>
	public HTReward(string tn, string url, RewardTypes rt = RewardTypes.TOURNAMENT, TopWeeklyRewards twr = TopWeeklyRewards.REWARD_COINS, int rp = -1, int rk = -1, string period = null) {
        RewardType = rt;
        TournamentName = tn;
        TournamentTrophyUrl = url;
        TopWeeklyReward = twr;
        RewardPrice = rp;
        Ranking = rk;
        LeaderboardPeriod = period;
    }

    public enum RewardTypes {
        NONE,
        WEEKLY_GOAL_SCORER,
        WEEKLY_MOST_WINS,
        WEEKLY_GOAL_SAVED,
        LEVEL_UP,
        ACHIEVEMENT,
        TOURNAMENT
    }

    public enum TopWeeklyRewards {
        NONE,
        REWARD_CASH,
        REWARD_COINS,
        REWARD_STAMINA
    }
}
