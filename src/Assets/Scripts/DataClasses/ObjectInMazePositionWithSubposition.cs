/// <summary>
/// A tile position plus the spot inside that tile where the object sits.
/// </summary>
[System.Serializable]
public class ObjectInMazePositionWithSubposition : ObjectInMazePosition
{
    public ETileSubpositionType m_eTileSubpositionType;     // where inside the tile
}
