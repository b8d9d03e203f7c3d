using System;
using System.Collections.Generic;

/// <summary>
/// In-app purchases of the store.
/// </summary>
public interface IPlaystoreModel
{
	event EventHandler<PlaystoreModelEventArgs> PlaystoreModelEventHandler;

	void InitStoreListing(Dictionary<HTStore.StoreType, List<HTStore>> storeItems);
	void PurchaseItemFromStore(string productId);
}
