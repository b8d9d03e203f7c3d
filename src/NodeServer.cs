/// <summary>
/// Holds only enums with no logic: connection targets, application errors, the account and match
/// request and response kinds, and notification kinds. Members are listed in lower snake case for
/// the request and response kinds and mostly upper case elsewhere, and each name is used as it
/// stands.
/// </summary>
public class NodeServer
{
	/// <summary>
	/// Each enum's members take values from 0 in listed order, so adding one anywhere but the end
	/// shifts every later value.
	/// </summary>
	public enum ConnectionType
	{
		NONE,
		LOCAL,
		ALPHA,
		BETA,
		LIVE
	}

	public enum AppError
	{
		NONE,
		CONNECTION_FAILURE,
		GAME_ERROR,
		MATCH_EXPIRED
	}

	/// <summary>
	/// A leading none member makes default(AccountRequest) equal none, and the same holds for each
	/// response and match enum.
	/// </summary>
	public enum AccountRequest
	{
		none,
		init_device,
		init_user,
		check_screenname,
		register,
		link_account,
		logout,
		restore_account,
		get_profile,
		list_honour,
		get_leaderboard,
		get_achievement,
		get_friends_details,
		update_photo,
		save_setting,
		get_reward,
		claim_reward,
		list_reward,
		store_list,
		store_buy,
		confirm_maintenance,
		reset_account,
		view_tutorial,
		like_facebook,
		refresh_possession,
		claim_leaderboard,
		claim_tournament,
		list_banner,
		update_app_status
	}; 

	/// <summary>
	/// ToString on a member gives its name exactly, such as "checked_screenname".
	/// </summary>
	public enum AccountResponse
	{
		none,
		init_device,
		init_user,
		checked_screenname,
		registered,
		linked_account,
		migrate_account,
		restored_account,
		refresh_coin,
		refresh_cash,
		profile_my,
		profile_other,
		honours_list,
		settings,
		leaderboard,
		achievement_list,
		friends_details,
		photo_updated,
		reward,
		reward_claimed,
		reward_list,
		refresh_stamina,
		store_items,
		item_bought,
		refresh_exppoint,
		refresh_level,
		under_maintenance,
		reset_account,
		view_tutorial,
		like_facebook,
		online_status,
		online_new,
		online_remove,
		leaderboard_won,
		tournament_won,
		leaderboard_claimed,
		tournament_claimed,
		banner_list,
		win_reward_list,
		tournament_ended
	};

	public enum MatchRequest
	{
		none,
		list_match,
		list_tournament_match,
		create_match,
		create_match_challege_friend,
		create_match_random,
		nudge_opponent,
		accept_match,
		spin_event_wheel,
		spin_event_wheel_redo,
		confirm_event_wheel,
		list_question_category,
		select_question_category,
		answer_question,
		use_cheat,
		buy_secondchance,
		open_game,
		skip_secondchance,
		list_tournament,
		get_tournament_details,
		join_tournament,
		acknowledge_match_end,
		rematch_list,
		list_past_matches,
		get_match_result,
		get_league_table,
		notification,
		get_powershot_question,
		confirm_continue,
		get_unfinished_match_result,
		count_match
	}; 

	public enum MatchResponse
	{
		none,
		show_friendly_match,
		match_list,
		tournament_match_list,
		match_list_add,
		nudged_opponent,
		attack_now,
		choose_category_now,
		opponent_turn,
		spinned_wheel,
		question_categories,
		show_question,
		checked_answer,
		cheat_eliminate,
		cheat_extend,
		cheat_power,
		time_up,
		secondchance_timeup,
		countdown,
		countdown_secondchance,
		create_match_fail,
		accept_match_fail,
		create_match_success,
		tournament_list,
		tournament_detail,
		enrolled_tournament,
		rematch_list,
		past_match_list,
		match_result,
		leaguetable,
		notification,
		refresh_list,
		unfinished_match_result,
		match_count,
		respin_timeup,
		respin_countdown
	}; 

	/// <summary>
	/// No NONE member here, so default(Notification) is INVITATION_TO_FRIENDLY; reward_claimed and
	/// refresh_coin keep their lower case names.
	/// </summary>
	public enum Notification
	{
		INVITATION_TO_FRIENDLY,
		WAITING_FOR_DEFEND,
		WAITING_FOR_ATTACK,
		ATTACK_NOW,
		DEFEND_NOW,
		GOAL_MISSED,
		GOAL_SCORED,
		MATCH_EXPIRED,
		MATCH_ENDED,
		ACHIEVEMENT_UNLOCKED,
		reward_claimed,
		refresh_coin,
		OPPONENT_SCORE_PENALTY,
		MATCH_ACCEPTED,
		ACKNOWLEDGED,
		WALKED_OVER,
		MATCH_ACCEPTED_DEFEND,
		MATCH_ACCEPTED_ATTACK,
		POWERSHOT_Q2,
		NUDGE
	}; 
}
