/// <summary>
/// Pac-Man's place in the maze data, plus its starting direction.
/// </summary>
[System.Serializable]
public class PacmanData : ObjectInMazePositionWithSubposition
{
    public EDirectionVector2Type m_eStartDirection;
}
