/// <summary>
/// Inventory popup kinds; NONE is 0, the default of an unset field.
/// </summary>
public enum EInventoryPopupType
{
	NONE,
	AVAILABLE,
	FULL,
	OUT,
	OUT_FREE,
}
