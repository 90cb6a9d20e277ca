/// <summary>
/// Look of a tile in the tiles texture: empty, road, wall or nest door.
/// </summary>
public enum EVisualTileType
{
	EMPTY,
	ROAD,
	WALL,
	NEST_DOOR,
}
