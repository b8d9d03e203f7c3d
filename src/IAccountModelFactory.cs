/// <summary>
/// Builds the account model.
/// </summary>
public interface IAccountModelFactory
{
	IAccountModel Model { get; }
}
