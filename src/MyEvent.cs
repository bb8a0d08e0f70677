/// <summary>
/// Keys of EventManager's table; each names one event channel.
/// </summary>
public enum MyEvent
{
	Battle_Reset,
	Ad_Battle,
	Ad_Circle,
	SpellLvChange
}
