/// <summary>
/// Serializable end point; PositionStartData entries refer to it by list index.
/// </summary>
[System.Serializable]
public class PositionEndData
{
    public int m_nTileIDX;
}
