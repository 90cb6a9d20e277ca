/// <summary>
/// Blue time length for one speed difficulty, in GlobalDifficultyFromStageData's list.
/// </summary>
[System.Serializable]
public class SpeedDifficultySpecific
{
    public ESpeedDifficultyID m_eSpeedDifficultyID;
    public float m_fBlueTime;       // seconds
}
