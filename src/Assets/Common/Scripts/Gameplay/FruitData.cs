/// <summary>
/// m_nTimer is in milliseconds and the getters divide it by 1000, so 9500 gives 9.5 seconds.
/// </summary>
[System.Serializable]
public class FruitData
{
    public string m_szName;     // FruitNameAndSpritePerTypedata.m_szNameFromEditor
    public int m_nTimer;        // milliseconds on the maze
    public int m_nScore;
}
