/*
 * The maintenance notice that a controller shows with a message, removes, and listens to for
 * events.
 */
using System;

/// <summary>
/// The maintenance notice.
/// </summary>
public interface IMaintenanceScreen
{
	event EventHandler<MaintenanceScreenEventArgs> MaintenanceScreenEventHandler;

	bool IsUnderMaintenance { set; }

	void ShowScreen(string message);
	void RemoveScreen();
}
