using UnityEngine;

/// <summary>
/// A page of the dashboard (current games, pending games, leaderboard).
/// </summary>
public interface IDashboardPanel
{
	HTUser User { set; }
	GameObject gameObject { get; }

	void UpdateContent();
}
