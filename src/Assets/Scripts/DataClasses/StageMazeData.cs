/*
 * Maze layout asset for one stage. It holds the grid size, the start positions of the player,
 * ghosts, fruit, portals, moving fire and texts, the color sets, and tile data per cell. Cells are
 * stored row-major, so index = row * m_nWidth + column, and the methods convert between index and
 * row/column, step to neighbouring cells and test adjacency. A position outside the grid is
 * reported as -1 rather than wrapped onto another row, and higher row numbers count as up.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageMazeData : ScriptableObject
{
    [Tooltip("number of tiles horizontally")]
    public int                              m_nWidth;                   // number of tiles horizontally
    [Tooltip("number of tiles vertically")]
    public int                              m_nHeight;                  // number of tiles vertically
    [HideInInspector]
    public string                           m_szName = string.Empty;    // a unique identification

    [Tooltip("nest door left start position")]
    public ObjectInMazePosition             m_pNestDoorLeft;            // nest door left start position
    [Tooltip("pacman start position and direction")]
    public PacmanData                       m_pPacman;                  // pacman start position and direction
    public GhostData[]                      m_arrGhostsList;            // ghosts list
    [Tooltip("moving fire start position")]
    public List<PositionStartData> m_arrMovingFirePositionStartDataList = new List<PositionStartData>();   // moving fire start position
    [Tooltip("moving fire end position")]
    public List<PositionEndData> m_arrMovingFirePositionEndDataList = new List<PositionEndData>();    // moving fire end position
    [Tooltip("fruit start position")]
    public ObjectInMazePositionWithSubposition m_pFruit;                // fruit start position

    [Tooltip("portal start position")]
    public List<PositionStartData> m_arrPortalPositionStartDataList = new List<PositionStartData>();    // portal start position in relation to the tile
    [Tooltip("portal end position")]
    public List<PositionEndData> m_arrPortalPositionEndDataList = new List<PositionEndData>();      // portal end position in relation to the tile
    [Tooltip("text READY start position")]
    public ObjectInMazePositionWithSubposition m_pTextReady;            // text READY start position
    [Tooltip("text PLAYER_ONE start position")]
    public ObjectInMazePositionWithSubposition m_pTextPlayerOne;        // text PLAYER_ONE start position

    [Tooltip("pellets colors")]
    public StageMazePelletsColors m_pPelletsColors;             // pellets colors
    [Tooltip("other colors")]
    public StageMazeOtherColors m_pStageMazeOtherColors;        // other colors
    [Tooltip("normal colors")]
    public List<StageMazeColorData> m_arrNormalColorsList = new List<StageMazeColorData>();        // normal colors
    [Tooltip("blink colors")]
    public List<StageMazeColorData> m_arrBlinkColorsList = new List<StageMazeColorData>();         // blink colors

    /// <summary>
    /// Indexed row-major as GetTileIdx computes it: with width 10, row 2 column 3 is entry 23.
    /// </summary>
    [Tooltip("tiles info")]
    public TileData[]   m_arrTilesData;         // tiles info

    /// <summary>
    /// Returns -1 for any row or column outside the grid, so the arithmetic never wraps. With width
    /// 10, row 0 column 10 would otherwise alias row 1 column 0.
    /// </summary>
    public int GetTileIdx(int nRow, int nColumn)
    {
        if( nRow < 0 || nRow >= m_nHeight)
        {
            return -1;
        }
        if( nColumn < 0 || nColumn >= m_nWidth)
        {
            return -1;
        }

        return (nRow * m_nWidth) + nColumn;
    }

    // from Index form m_arrTilesData to Row & Column
    // please initialize the returning params with nRow = -1; nColumn = -1;
    public void GetTileRowColumn(int nIndex, ref int nRow, ref int nColumn)
    {
        nRow = nIndex / m_nWidth;
        nColumn = nIndex % m_nWidth;
    }

    // UP
    //      returns -1 if there is no tile
    public int GetTileUpIdx(int nRow, int nColumn)
    {
        if(nRow >= (m_nHeight - 1))
        {
            return -1;
        }
        return GetTileIdx(nRow + 1, nColumn);
    }
    // DOWN
    //      returns -1 if there is no tile
    public int GetTileDownIdx(int nRow, int nColumn)
    {
        if(nRow <= 0)
        {
            return -1;
        }
        return GetTileIdx(nRow - 1, nColumn);
    }
    // RIGHT
    //      returns -1 if there is no tile
    public int GetTileRightIdx(int nRow, int nColumn)
    {
        if(nColumn >= (m_nWidth - 1))
        {
            return -1;
        }
        return GetTileIdx(nRow, nColumn + 1);
    }
    // LEFT
    //      returns -1 if there is no tile
    public int GetTileLeftIdx(int nRow, int nColumn)
    {
        if(nColumn <= 0)
        {
            return -1;
        }
        return GetTileIdx(nRow, nColumn - 1);
    }
    
    /// <summary>
    /// Offsets a cell by any row and column delta. Returns -1 when the result leaves the grid on
    /// either axis, so moves never wrap between rows.
    /// </summary>
    public int GetTileIdx_AddRowColumn( int nStartTileRow ,
                                        int nStartTileColumn , 
                                        int nAddRow ,
                                        int nAddColumn
                                      )
    {
        int nRow = nStartTileRow + nAddRow;
        if(nRow < 0 || nRow >= m_nHeight)
        {
            return -1;
        }
        int nColumn = nStartTileColumn + nAddColumn;
        if(nColumn < 0 || nColumn >= m_nWidth)
        {
            return -1;
        }

        return GetTileIdx(nRow, nColumn);
    }
    
    /// <summary>
    /// Index overload: decodes the start index into row and column first, then applies the same
    /// bounded offset.
    /// </summary>
    public int GetTileIdx_AddRowColumn( int nStartTileIdx ,
                                        int nAddRow ,
                                        int nAddColumn
                                      )
    {
        int nStartTileRow = -1;
        int nStartTileColumn = -1;

        GetTileRowColumn(nStartTileIdx, ref nStartTileRow, ref nStartTileColumn);

        return GetTileIdx_AddRowColumn(nStartTileRow, nStartTileColumn, nAddRow, nAddColumn);
    }


    /// <summary>
    /// Compares decoded rows and columns rather than raw indices, so cells next to each other in
    /// the array but on different rows are not neighbours. With width 5, indices 4 and 5 are row 0
    /// column 4 and row 1 column 0. Diagonal cells and a tile compared with itself also return
    /// false.
    /// </summary>
    public bool AreTilesNeighbours(int nTileIdx_1, int nTileIdx_2)
    {
        int nTile_1_Row = -1;
        int nTile_1_Column = -1;

        int nTile_2_Row = -1;
        int nTile_2_Column = -1;

        GetTileRowColumn(nTileIdx_1, ref nTile_1_Row, ref nTile_1_Column);
        GetTileRowColumn(nTileIdx_2, ref nTile_2_Row, ref nTile_2_Column);

        if( nTile_1_Column == nTile_2_Column && (nTile_1_Row == (nTile_2_Row + 1) || 
            nTile_1_Row == (nTile_2_Row - 1)) ||
            nTile_1_Row == nTile_2_Row && (nTile_1_Column == (nTile_2_Column + 1) ||
            nTile_1_Column == (nTile_2_Column - 1))
          )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the cell at an offset from the nest door's left tile, or -1 when that cell falls off
    /// the grid.
    /// </summary>
    public int GetTileIdxRelativeToNestLeftDoor(int nRowOffset, int nCollumnOffset)
    {
        return GetTileIdx(m_pNestDoorLeft.m_nRowPosition + nRowOffset, m_pNestDoorLeft.m_nColumnPosition + nCollumnOffset);
    }
}
