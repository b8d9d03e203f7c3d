/*
 * Error popup: one event out, AppError messages with optional text, a stamina variant taking a
 * refresh time, and removal.
 */
using System;

/// <summary>
/// The error popup.
/// </summary>
public interface IErrorScreen
{
	event EventHandler<ErrorScreenEventArgs> ErrorScreenEventHandler;

	void ShowMessage(NodeServer.AppError _type, string _message = "");
	void ShowStaminaErrorMessage(float staminaRefreshTime);
	void RemoveScreen();
}
