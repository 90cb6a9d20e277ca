/// <summary>
/// How a game ended: won, lost, or abandoned by the player.
/// </summary>
public enum EEndGameType
{
    WIN,
    LOSE,
    ABANDON,
}
