/// <summary>
/// Pellets a ghost's own counter needs before it leaves the nest.
/// </summary>
[System.Serializable]
public class GhostNestExitPelletsCounterData
{
    public EGhostID m_eGhostId;
    public int m_nNbOfPelletsForExit;
}
