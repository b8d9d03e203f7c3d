/// <summary>
/// Controller of the tutorial screen.
/// </summary>
public interface ITutorialController
{
	IScreenController ScreenControllerInstance { set; }

	void OnDestroy();
}
