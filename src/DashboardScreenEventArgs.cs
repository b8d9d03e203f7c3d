/*
 * Event data for dashboard-screen requests. Each constructor fills one request kind (a general
 * request type, a match request or an account request) plus any user, match or tournament passed
 * to it. Properties that a constructor does not set keep their defaults, so a receiver has to know
 * which kind of request was built.
 */
using UnityEngine;
using System;

public class DashboardScreenEventArgs : EventArgs {
    /// <summary>
    /// None is the zero value, so RequestType reads None for every instance built by a constructor
    /// other than the RequestTypes one.
    /// </summary>
    public enum RequestTypes {
        None,
        MigrateFB,
        AppResume,
        Logout,
        ResetAccount,
        RewardClaimed,
        UpdateSetting,
        ShowTutorial,
        CloseBanner,
    }

    public DashboardScreenEventArgs(RequestTypes type) {
        RequestType = type;
    }

    public DashboardScreenEventArgs( NodeServer.MatchRequest type ) {
        MatchRequestType = type;
    }

    public DashboardScreenEventArgs( NodeServer.AccountRequest type) {
        AccountRequestType = type;
    }

    public DashboardScreenEventArgs(NodeServer.AccountRequest type, HTUser user) {
        AccountRequestType = type;
        User = user;
    }

    public DashboardScreenEventArgs( NodeServer.MatchRequest type, HTMatch match ) {
        MatchRequestType = type;
        Match = match;
    }

    public DashboardScreenEventArgs(NodeServer.MatchRequest type, HTUser user) {
        MatchRequestType = type;
        User = user;
    }

    public DashboardScreenEventArgs(NodeServer.MatchRequest type, HTTournament tournament) {
        MatchRequestType = type;
        Tournament = tournament;
    }

    public DashboardScreenEventArgs(NodeServer.MatchRequest type, HTUser user, HTMatch match) {
        MatchRequestType = type;
        Match = match;
        User = user;
    }

    public NodeServer.AccountRequest AccountRequestType { get; private set; }

    public NodeServer.MatchRequest MatchRequestType { get; private set; }

    public HTUser User { get; private set; }

    public HTMatch Match { get; private set; }

    public HTTournament Tournament { get; private set; }

    public RequestTypes RequestType { get; private set; }
}
