/// <summary>
/// Epic chest states: locked, unlocking, unlocked, opened; ERROR is zero.
/// </summary>
public enum EEpicChestState
{
	ERROR,
	LOCKED,
	LOCKED_TO_UNLOCKED,
	UNLOCKED,
	OPENED,
}
