using UnityEngine;

// Clyde (orange): starts waiting in the nest; chases Pac-Man's tile while farther than 8 tiles, else heads to
// its bottom-left corner
public class GhostClyde : Ghost
{
	private const float CHASE_MIN_SQR_DISTANCE = 8.0f * 8.0f;

	public override void Init(GhostData pGhostData, int nUniqueID)
	{
		base.Init(pGhostData, nUniqueID);

		SetCurrentMovingState(EMovingStateTypes.WAIT_IN_NEST, true);
	}

	public override void ResetAfterPacmanDeath()
	{
		base.ResetAfterPacmanDeath();

		SetCurrentMovingState(EMovingStateTypes.WAIT_IN_NEST, true);
	}

	public override void CalculateStartPosition()
	{
		positionStart = GhostBlinky.GetStaticStartPosition(ghostId);
	}

	public override void CalculateInNestPosition()
	{
		positionInNest = positionStart;
	}

	public override DirectionVector2 GetWaitInNestStartDirection()
	{
		return DirectionVector2.up;
	}

	public override Vector2 GetAttackingTarget()
	{
		Vector2 pacmanTile = GhostBlinky.GetStaticAttackingTarget();
		Vector2 myTile = LogicsManager.Instance.GetLogics().pStageMaze.GetAnyCellCenterPos(crtCellId, transform.position);

		if (Vector2.SqrMagnitude(pacmanTile - myTile) > CHASE_MIN_SQR_DISTANCE)
		{
			return pacmanTile;
		}
		return GetRestingTarget();
	}

	// as in the arcade: 2 tiles below the maze, under the first column on the left
	public override Vector2 GetRestingTarget()
	{
		Rect mazeRect = LogicsManager.Instance.GetLogics().pStageMaze.getStageMazeRect;
		return new Vector2(mazeRect.xMin + 0.5f, mazeRect.yMin - 1.5f);
	}
}
