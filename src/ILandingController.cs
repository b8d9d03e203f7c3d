/// <summary>
/// Controller of the landing screen: sign-in and registration.
/// </summary>
public interface ILandingController
{
	IScreenController ScreenControllerInstance { set; }
	IFootballKing FootballKingInstance { set; }

	void Start();
	void OnDestroy();
}
