using UnityEngine;

/// <summary>
/// One entry of a screen navigator.
/// </summary>
public interface IScreenNavigatorItem
{
	bool Active { get; set; }
	bool InHierarchy { get; }
	GameObject ScreenElement { get; }
	GameObject ScreenElementInstance { get; }

	void ShowScreen();
	void ClearScreen();
	void RemoveScreen();
}
