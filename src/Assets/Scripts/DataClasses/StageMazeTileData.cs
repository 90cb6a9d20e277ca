// Kinds of maze tiles (TileData.m_eTileType)
public static class StageMazeTileData
{
    /// <summary>
    /// WALL is value 0, the default of the enum; TileData also starts as WALL.
    /// </summary>
    public enum ETileType
    {
        WALL = 0,   // walls, nest and nest door: nobody walks here
        PATH,       // walkable
        TUNNEL      // walkable border tile leading out of the maze (wraps to the other side)
    }
}
