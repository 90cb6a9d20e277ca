/// <summary>
/// Difficulty tables: the settings for each speed difficulty and the per-stage tuning that stages
/// pick by index.
/// </summary>
[System.Serializable]
public class GlobalDifficultySettingsData
{
    public DifficultySettings[] m_arrDifficultySettings;                          // per ESpeedDifficultyID
    public GlobalDifficultyFromStageData[] m_arrGlobalDifficultyFromStageData;    // indexed by MazePerStageData.m_nDifficultyFromStage0To20
}
