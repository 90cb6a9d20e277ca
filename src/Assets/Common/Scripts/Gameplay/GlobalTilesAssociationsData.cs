/*
 * Maze tile look data: one shared atlas, the tile color type each atlas pixel color stands for,
 * and each tile type's quad in the atlas.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalTilesAssociationsData : ScriptableObject
{
    [Tooltip("tiles atlas; its pixel colors are recolored per maze")]
    public Texture2D m_pTilesOriginalTexture;
    [Tooltip("atlas pixel color -> visual tile color type")]
    public List<StageMazeColorData> m_arrTileColorAssociationsList = new List<StageMazeColorData>();
    [Tooltip("visual tile type -> uv quad in the atlas")]
    public List<TileAssociationData> m_arrTileSpriteAssociationsList = new List<TileAssociationData>();
}
