/// <summary>
/// Controller of the error screen: turns model errors into messages.
/// </summary>
public interface IErrorController
{
	IScreenController ScreenControllerInstance { set; }

	void ShowRegisterError(bool nameTaken, bool invalidName);
}
