/*
 * Holds one entry of a daily reward list: its status, frequency text, day number, display name and
 * amount text. The reward kind is worked out from the amount text on each read.
 */
using UnityEngine;
using System;

public class DailyReward {
    public Status DailyRewardType { get; private set; }
    public string DailyRewardFrequency { get; private set; }
    public int DayNum { get; private set; }
    public string Name;
    /// <summary>
    /// Checks Amount for the COIN enum name first, then for CASH, and otherwise returns STAMINA.
    /// For example, "500 COIN" gives "COIN", and a text naming both COIN and CASH also gives
    /// "COIN".
    /// </summary>
    public string Reward {
        get {
            if (Amount.IndexOf(RewardTypes.COIN.ToString()) != -1) {
                return RewardTypes.COIN.ToString();
            }
            if (Amount.IndexOf(RewardTypes.CASH.ToString()) != -1) {
                return RewardTypes.CASH.ToString();
            }

            return RewardTypes.STAMINA.ToString();
        }
    }
    public string Amount;

    public DailyReward(Status status, string frequency, int day, string name, string amount) {
        DailyRewardType = status;
        DailyRewardFrequency = frequency;
        DayNum = day;
        Name = name;
        Amount = amount;
    }

    public enum Status {
        active,
        disable,
        claimed
    }

    public enum RewardTypes {
        COIN,
        CASH,
        STAMINA
    }
}
