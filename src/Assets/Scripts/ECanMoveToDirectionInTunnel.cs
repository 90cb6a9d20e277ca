/// <summary>
/// Answer for a move in a tunnel: not allowed, towards the maze, or away from it.
/// </summary>
public enum ECanMoveToDirectionInTunnel
{
	FALSE,
	TowardsMap,
	AwayFromMap,
}
