/*
 * Value type for one trophy a user holds: its image address, how many of it, and its name.
 */
using UnityEngine;

public struct HTTrophy {
    public HTTrophy(string ImageURL, int Amount, string TrophyName) {
        this.ImageURL = ImageURL;
        this.Amount = Amount;
        this.TrophyName = TrophyName;
    }

    public string ImageURL { get; set; }

    public int Amount { get; set; }

    public string TrophyName { get; set; }
}
