/*
 * Wraps a play mode, and optionally a leaderboard, as event data. The two-argument constructor
 * chains to the one-argument one, so the mode is set either way.
 */
using UnityEngine;
using System;

public class DashboardPanelEventArgs : EventArgs {
    public DashboardPanelEventArgs(DashboardScreen.PlayMode mode) {
        PlayModeType = mode;
    }
    public DashboardPanelEventArgs(DashboardScreen.PlayMode mode, Leaderboard data) : this(mode) {
        this.Leaderboard = data;
    }
    public DashboardScreen.PlayMode PlayModeType { get; private set; }
    public Leaderboard Leaderboard { get; private set; }
}
