/// <summary>
/// Builds the landing controller.
/// </summary>
public interface ILandingControllerFactory
{
	ILandingController Controller { get; }
}
