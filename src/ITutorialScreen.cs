using System;
using UnityEngine;

/// <summary>
/// The tutorial screen as its controller sees it.
/// </summary>
public interface ITutorialScreen
{
	event EventHandler<TutorialScreenEventArgs> TutorialScreenEventHandler;

	GameObject gameObject { get; }
	HTUser User { set; }
}
