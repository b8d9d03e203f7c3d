/// <summary>
/// Builds the match controller.
/// </summary>
public interface IMatchControllerFactory
{
	IMatchController Controller { get; }
}
