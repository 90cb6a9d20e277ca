/// <summary>
/// Each value names a corner: the vertical side first, then the horizontal.
/// </summary>
public enum EPositionRelativeToReferenceObject
{
    POS_UP_LEFT,
    POS_UP_RIGHT,
    POS_DOWN_LEFT,
    POS_DOWN_RIGHT,
}
