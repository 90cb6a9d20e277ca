/// <summary>
/// Tuning for one speed difficulty: three multipliers that default to 1, plus the ghosts' fixed
/// speeds when dead and in the nest.
/// </summary>
[System.Serializable]
public class DifficultySettings
{
    public ESpeedDifficultyID m_eSpeedDifficulty;

    public float m_fGlobalSpeedMultiplier = 1f;
    public float m_fGhostsOrientationChangeTimeMultiplier = 1f;
    public float m_fGhostsInactivityCounterLimitMultiplier = 1f;
    public float m_fGhostSpeedDead;         // tiles per second
    public float m_fGhostSpeedInNest;       // tiles per second
}
