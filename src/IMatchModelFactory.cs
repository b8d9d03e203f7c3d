/// <summary>
/// Builds the match model.
/// </summary>
public interface IMatchModelFactory
{
	IMatchModel Model { get; }
}
