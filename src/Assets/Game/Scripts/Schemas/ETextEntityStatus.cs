/// <summary>
/// Two-state status for a text entity: still to do, or done.
/// </summary>
public enum ETextEntityStatus
{
    TO_DO,
    DONE,
}
