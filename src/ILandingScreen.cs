using System;
using UnityEngine;

/// <summary>
/// The landing screen as its controller sees it.
/// </summary>
public interface ILandingScreen
{
	event EventHandler<LandingScreenEventArgs> LandingScreenEventHandler;

	GameObject gameObject { get; }
	HTUser User { set; }

	void ShowInitScreen();
	void ShowLoginScreen();
	void ShowTeamNamePanel();
	void AvatarPhotoUpdated();
	void ShowConfirmMigration();
	void ShowSelectAvatarScreen();
	void ShowDailyRewardScreen();
}
