using UnityEngine;

/// <summary>
/// When no progress info matches the started speed difficulty, entry 0 is used, so that entry acts
/// as the fallback.
/// </summary>
public class GameMazeData : ScriptableObject
{
    public string m_szName;

    public GameProgressInfoData[] m_arrGameProgressInfoDatas;     // one progress info per speed difficulty
    public GameStageMazeData[] m_arrGameStageMazes;               // the mazes the stages refer to by name
}
