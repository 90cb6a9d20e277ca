/// <summary>
/// World gate states: locked, the locked-to-unlocked transition, unlocked; ERROR is zero.
/// </summary>
public enum ESagaWorldGateState
{
	ERROR,
	locked_IDLE,
	locked_TO_unlocked,
	unlocked_IDLE,
}
