using UnityEngine;

// Pinky (pink): starts waiting in the nest; aims 4 tiles ahead of Pac-Man; rests in the top-left corner
public class GhostPinky : Ghost
{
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

	public override Vector2 GetAttackingTarget()
	{
		return GhostBlinky.GetStaticAttackingTarget() + LogicsManager.Instance.GetLogics().pPacman.crtDirection * 4.0f;
	}

	// as in the arcade: 3 tiles above the maze, over the third column from the left
	public override Vector2 GetRestingTarget()
	{
		Rect mazeRect = LogicsManager.Instance.GetLogics().pStageMaze.getStageMazeRect;
		return new Vector2(mazeRect.xMin + 2.5f, mazeRect.yMax + 2.5f);
	}
}
