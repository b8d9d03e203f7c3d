/// <summary>
/// Builds the socket test screen.
/// </summary>
public interface ISocketConnectionViewFactory
{
}
