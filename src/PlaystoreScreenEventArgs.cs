using System;
using UnityEngine;
/// <summary>
/// Sent when a store item is bought; htDetails holds the chosen item and Type the event kind.
/// </summary>
public class PlaystoreScreenEventArgs : EventArgs
{
    public PlaystoreEventType Type;
    /// <summary>
    /// store id for the purchase / gardenid from the store screen
    /// </summary>
    public string Code { get; private set; }

    public HTStore htDetails { get; private set; }
    public enum PlaystoreEventType
    {
        NONE, GET_STORES, PURCHASE
    }

    /// <summary>
    /// Code is never set here, so it stays null for events built this way.
    /// </summary>
    public PlaystoreScreenEventArgs(PlaystoreEventType _type, HTStore ht)
    {
        Type = _type;
        htDetails = ht;
    }
}
