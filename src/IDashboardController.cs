/// <summary>
/// Controller of the dashboard: joins the dashboard screen to the models.
/// </summary>
public interface IDashboardController
{
	IScreenController ScreenControllerInstance { set; }
	IFootballKing FootballKingInstance { set; }

	void Start();
	void OnDestroy();
}
