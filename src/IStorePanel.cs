using System;

/// <summary>
/// One item panel of the store.
/// </summary>
public interface IStorePanel
{
	event Action<HTStore> OnPurchaseClick;

	void SetItemDetails(HTStore ht);
}
