/// <summary>
/// Builds the tutorial screen.
/// </summary>
public interface ITutorialScreenFactory
{
	ITutorialScreen View { get; }
}
