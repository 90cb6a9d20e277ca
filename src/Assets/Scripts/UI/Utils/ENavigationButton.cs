/// <summary>
/// The navigation buttons as named values, from BACK to MAZES.
/// </summary>
public enum ENavigationButton
{
    BACK,
    HOME,
    PLAY,
    REPLAY,
    SOUND,
    HELP,
    MAZES,
}
