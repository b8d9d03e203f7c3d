/// <summary>
/// Builds the socket model.
/// </summary>
public interface IHTSocketModelFactory
{
	IHTSocketModel Model { get; }
}
