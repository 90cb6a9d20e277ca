/// <summary>
/// Five out-of-diamonds reasons; CONTINUE is zero, the default value.
/// </summary>
public enum EOutOfDiamondsReason
{
	CONTINUE,
	MAGIC_DUST,
	QUARTERS,
	STAMINA_SAGA,
	REFILL,
}
