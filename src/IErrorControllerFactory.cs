/// <summary>
/// Builds the error controller.
/// </summary>
public interface IErrorControllerFactory
{
	IErrorController Controller { get; }
}
