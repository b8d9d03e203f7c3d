/// <summary>
/// Builds the landing screen.
/// </summary>
public interface ILandingViewFactory
{
	ILandingScreen View { get; }
}
