/// <summary>
/// A tile position in the maze. StageMazeData.GetTileIdx turns it into row * m_nWidth + column.
/// </summary>
[System.Serializable]
public class ObjectInMazePosition
{
    public int m_nRowPosition;          // row 0 is the top row
    public int m_nColumnPosition;
}
