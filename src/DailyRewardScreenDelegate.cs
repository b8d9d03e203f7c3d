/// <summary>
/// Receives the daily reward screen's choice and close.
/// </summary>
public interface DailyRewardScreenDelegate
{
	void RewardSelect(int index);
	void CloseDailyReward();
}
