/// <summary>
/// ALL_OK is the zero value, so an unset field of this type reads as ALL_OK.
/// </summary>
public enum EApplyContinueStatus
{
    ALL_OK,
    NOT_ENOUGH,
    UNAVAILABLE,
}
