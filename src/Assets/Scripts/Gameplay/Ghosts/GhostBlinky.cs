using UnityEngine;

// Blinky (red): starts in the maze (above the nest door in the arcade); chases Pac-Man's own tile; rests in the top-right corner
public class GhostBlinky : Ghost
{
	// Pac-Man's tile (also followed by the moving bad fruit)
	public static Vector2 GetStaticAttackingTarget()
	{
		PacMan pPacman = LogicsManager.Instance.GetLogics().pPacman;
		return LogicsManager.Instance.GetLogics().pStageMaze.GetAnyCellCenterPos(pPacman.crtCellId, pPacman.transform.position);
	}

	// as in the arcade: 3 tiles above the maze, over the third column from the right
	public static Vector2 GetStaticRestingTarget()
	{
		Rect mazeRect = LogicsManager.Instance.GetLogics().pStageMaze.getStageMazeRect;
		return new Vector2(mazeRect.xMax - 2.5f, mazeRect.yMax + 2.5f);
	}

	// a ghost's place in the maze data (StageMazeData.m_arrGhostsList)
	public static Vector2 GetStaticStartPosition(EGhostID eGhostId)
	{
		StageMazeData pStageMazeData = Logics.GetGameplayDataManager().GetStageMazeData();
		GhostData pGhostData = System.Array.Find(pStageMazeData.m_arrGhostsList, x => x.m_eGhostId == eGhostId);
		int nTileIdx = pStageMazeData.GetTileIdx(pGhostData.m_nRowPosition, pGhostData.m_nColumnPosition);
		return LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[nTileIdx].GetSubPosition(pGhostData.m_eTileSubpositionType);
	}

	public override void Init(GhostData pGhostData, int nUniqueID)
	{
		base.Init(pGhostData, nUniqueID);

		StartInMaze();
	}

	public override void ResetAfterPacmanDeath()
	{
		base.ResetAfterPacmanDeath();

		StartInMaze();
	}

	private void StartInMaze()
	{
		SetDirection(DirectionVector2.left);
		SetTargetPoint(positionStart);
		SetCurrentMovingState(EMovingStateTypes.IN_MAZE, true);
	}

	public override void CalculateStartPosition()
	{
		positionStart = GhostBlinky.GetStaticStartPosition(ghostId);
	}

	public override void CalculateInNestPosition()
	{
		positionInNest = enterNestRoadPosList[enterNestRoadPosList.Count - 1];
	}

	public override Vector2 GetAttackingTarget()
	{
		return GetStaticAttackingTarget();
	}

	public override Vector2 GetRestingTarget()
	{
		return GetStaticRestingTarget();
	}
}
