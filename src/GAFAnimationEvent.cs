// What a GAFAnimation tells its listeners.
using System;

/// <summary>
/// Raised by GAFAnimation when a clip starts playing and when it has played to its end.
/// </summary>
public class GAFAnimationEvent : EventArgs
{
    public GAFAnimationEvent(EventTypes eventType)
    {
        EventType = eventType;
    }

    public EventTypes EventType { get; private set; }

    public enum EventTypes
    {
        ANIMATION_START,
        ANIMATION_STOP
    }
}
