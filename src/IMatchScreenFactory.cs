/// <summary>
/// Builds the match screen.
/// </summary>
public interface IMatchScreenFactory
{
	IMatchScreen View { get; }
}
