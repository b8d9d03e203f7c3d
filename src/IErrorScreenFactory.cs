/// <summary>
/// Builds the error screen.
/// </summary>
public interface IErrorScreenFactory
{
	IErrorScreen View { get; }
}
