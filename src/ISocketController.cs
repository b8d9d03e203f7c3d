/// <summary>
/// Controller of the socket test screen.
/// </summary>
public interface ISocketController
{
}
