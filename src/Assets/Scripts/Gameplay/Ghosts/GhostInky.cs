using UnityEngine;

// Inky (cyan): starts waiting in the nest; aims at the point 2 tiles ahead of Pac-Man mirrored away from Blinky;
// rests in the bottom-right corner
public class GhostInky : Ghost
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

	public override DirectionVector2 GetWaitInNestStartDirection()
	{
		return DirectionVector2.up;
	}

	public override Vector2 GetAttackingTarget()
	{
		Vector2 pivot = GhostBlinky.GetStaticAttackingTarget() + LogicsManager.Instance.GetLogics().pPacman.crtDirection * 2.0f;

		Ghost pBlinky = LogicsManager.Instance.GetLogics().pGhostsManager.GetGhostById(EGhostID.BLINKY);
		if (pBlinky == null)
		{
			return pivot;
		}

		Vector2 blinkyPos = LogicsManager.Instance.GetLogics().pStageMaze.GetAnyCellCenterPos(pBlinky.crtCellId, pBlinky.transform.position);
		return pivot + (pivot - blinkyPos);
	}

	// as in the arcade: 2 tiles below the maze, under the last column on the right
	public override Vector2 GetRestingTarget()
	{
		Rect mazeRect = LogicsManager.Instance.GetLogics().pStageMaze.getStageMazeRect;
		return new Vector2(mazeRect.xMax - 0.5f, mazeRect.yMin - 1.5f);
	}
}
