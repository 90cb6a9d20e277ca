/// <summary>
/// Tile color types that atlas pixel colors map to: road and nest door.
/// </summary>
public enum EVisualTileColorType
{
    ROAD,
    NEST_DOOR,
}
