/// <summary>
/// Controller of the match screen.
/// </summary>
public interface IMatchController
{
	IScreenController ScreenControllerInstance { set; }

	void OnDestroy();
	void UpdateMatchScreen(MatchScreen.MatchScreenType type, HTMatch match);
	void UpdateMatchScreen(MatchScreen.MatchScreenType type, HTQuiz quiz);
}
