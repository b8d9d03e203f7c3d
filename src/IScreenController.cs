/// <summary>
/// Switches between the landing, dashboard, match and tutorial screens.
/// </summary>
public interface IScreenController
{
	IErrorController ErrorControllerInstance { get; }
	IMaintenanceController MaintenanceControllerInstance { get; }

	ILandingController ShowLanding(bool isConnected);
	IDashboardController ShowDashboard();
	void RemoveDashboard();
	IMatchController ShowMatchScreen();
	void ShowTutorial();
	void RemoveTutorial();
}
