[System.Serializable]
public class GhostSpeedUpNotEatenPelletsCounterData
{
    [System.Serializable]
    public class SpeedUpData
    {
        public int m_nNbOfNotEatenPellets;      // the ghost speeds up when this many pellets or fewer are left
        public float m_fSpeed;                  // tiles per second
    }

    public EGhostID m_eGhostId;
    /// <summary>
    /// Speed steps for one ghost, each applied at its pellet threshold.
    /// </summary>
    public SpeedUpData[] m_arrSpeedUpDataList;
}
