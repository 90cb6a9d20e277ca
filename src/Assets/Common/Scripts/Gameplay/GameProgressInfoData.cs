/// <summary>
/// Pairs a speed difficulty with the progress data used at it.
/// </summary>
[System.Serializable]
public class GameProgressInfoData
{
    public ESpeedDifficultyID m_eSpeedDifficulty;
    public ProgressInfoData m_pProgressInfoData;
}
