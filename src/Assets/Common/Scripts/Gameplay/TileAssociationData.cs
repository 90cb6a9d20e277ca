/*
 * Four atlas UV corners that draw one visual tile type's quad from the atlas.
 */
using UnityEngine;

[System.Serializable]
public class TileAssociationData
{
    public EVisualTileType tileType;
    public Vector2 uvTopLeft;
    public Vector2 uvTopRight;
    public Vector2 uvBottomLeft;
    public Vector2 uvBottomRight;
}
