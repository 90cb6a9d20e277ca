/// <summary>
/// Wraps one stage maze in GameMazeData's array of stage mazes.
/// </summary>
[System.Serializable]
public class GameStageMazeData
{
    public StageMazeData m_pStageMazeData;
}
