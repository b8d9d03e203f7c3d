/*
 * Declares how a controller drives the dashboard screen. Three events carry panel, screen and
 * Facebook actions out of it. The Show and Update methods push matches, tournaments, profiles,
 * store items, rewards, banners and animations in. User and NotificationList are write-only, so
 * the screen receives them but they cannot be read back through this interface. DeviceSetting is
 * both read and written, and Coin and Cash are read only. The nested store, settings, leaderboard,
 * friend match, profile and header screens are exposed for direct access.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dashboard screen as its controller sees it.
/// </summary>
public interface IDashboardScreen
{
	event EventHandler<DashboardPanelEventArgs> DashboardPanelEventHandler;
	event EventHandler<DashboardScreenEventArgs> DashboardScreenEventHandler;
	event EventHandler<FacebookEventArgs> FacebookEventHandler;

	/// <summary>
	/// Named like Unity's Component.gameObject, so a MonoBehaviour implementing this interface
	/// meets it with its inherited property.
	/// </summary>
	GameObject gameObject { get; }
	HTUser User { set; }
	int Coin { get; }
	int Cash { get; }
	DeviceSettingData DeviceSetting { get; set; }
	List<NodeServer.Notification> NotificationList { set; }
	IPlaystoreScreen PlaystoreScreenInstance { get; }
	ISettingScreen SettingSreenInstance { get; }
	LeaderboardScreen LeaderboardScreenInstance { get; }
	FriendMatchScreen FriendMatchScreenInstance { get; }
	PlayerProfileScreen PlayerProfileScreenInstance { get; }
	DashboardHeaderPanel DashboardHeaderPanelInstance { get; }

	void CheckCurrentScreen();
	void ShowFriendlyMatchScreen();
	void ShowActiveMatchesPanel();
	void UpdateCounters(HTUser user);
	void UpdateActiveMathes(List<HTMatch> _matches);
	void UpdatePendingMatches(List<HTMatch> _matches);
	void UpdateTournament(HTTournament[] _tournaments);
	void ShowUserProfile(HTUser _user);
	void ShowOpponentProfile(HTUser _opponent);
	void ShowGameResult(HTMatch _match);
	void ShowRematchScreen(List<HTMatch> _matches);
	void ShowOpponentPastMatchesHistory(List<HTMatch> _matches, HTUser _opponent);
	void ShowHonours(HTTrophy[] htt, HTUser _player);
	void ShowNotification(NodeServer.Notification _notification, HTMatch _match, bool showPanel = false);
	void ShowPlayStore(Dictionary<HTStore.StoreType, List<HTStore>> _dict);
	void ShowDailyReward();
	void ShowTournamentDetails(HTTournament htt);
	void JoinTournamentResponse(HTTournament tournament);
	void ShowTournamentMatches(HTTournament tournament);
	void ShowLeagueTable(HTTournament tournament);
	void ShowMigrationPopup();
	void ShowLevelUpAnimation();
	void ShowLeaderboardRewardAnimation(HTReward htr);
	void ShowTournamentRewardAnimation(HTReward htr);
	void UpdateOpponentOnlineStatus();
	void ShowBanner(HTBanner[] htb);
}
