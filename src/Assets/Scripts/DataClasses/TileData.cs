using System;
using System.Collections.Generic;

/// <summary>
/// One entry of StageMazeData.m_arrTilesData, stored at index row * m_nWidth + column.
/// </summary>
[Serializable]
public class TileData
{
    public StageMazeTileData.ETileType      m_eTileType = StageMazeTileData.ETileType.WALL;   // walkable or not
    public EVisualTileType                  m_eVisualTileType;                                // look of the tile in the tiles texture
    public List<EInteractiveObjectType>     m_arrInteractiveObjects = new List<EInteractiveObjectType>();   // start contents and flags
}
