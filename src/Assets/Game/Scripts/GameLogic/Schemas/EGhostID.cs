/// <summary>
/// The four ghosts; NULL is -1, so the ghosts take the values 0 to 3.
/// </summary>
public enum EGhostID
{
    NULL = -1,
    BLINKY,
    PINKY,
    INKY,
    CLYDE,
}
