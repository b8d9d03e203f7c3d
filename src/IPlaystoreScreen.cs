using System;

/// <summary>
/// The store screen as the dashboard controller sees it.
/// </summary>
public interface IPlaystoreScreen
{
	event EventHandler<PlaystoreScreenEventArgs> PlaystoreScreenEventHandler;

	HTStore PurchaseItem { get; }

	void ShowThankyou();
}
