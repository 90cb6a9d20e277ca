/// <summary>
/// NONE is the zero value, so an unset field of this type reads as NONE.
/// </summary>
public enum EEpicChestPopupType
{
    NONE,
    SHOW_CONTENT,
    CLAIMED,
}
