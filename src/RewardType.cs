/// <summary>
/// Two reward kinds; BattleSoul is 0, the default value.
/// </summary>
public enum RewardType
{
	BattleSoul,
	CircleExp
}
