/// <summary>
/// Score and freeze of one pellet kind; a delay of 0 still freezes pacman one unit.
/// </summary>
[System.Serializable]
public class PelletData
{
    public int m_nScore;
    public int m_nMovementDelay;      // pacman freezes (m_nMovementDelay + 1) movement delay units after eating it
}
