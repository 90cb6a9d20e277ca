/// <summary>
/// A start tile linked to one end by index, so reordering the end list breaks the links.
/// </summary>
[System.Serializable]
public class PositionStartData
{
    public int m_nTileIDX;              // < 0: not placed
    public int m_nConnectedToEndID;     // index in the matching PositionEndData list
}
