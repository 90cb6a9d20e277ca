using UnityEngine;

//------------------------------------------------
// GhostMoveState_InMaze class: the ghost goes from tile centre to tile centre;
// at each centre it picks the next tile (chase/scatter target, random when frightened, the nest door when dead)
public class GhostMoveState_InMaze : GhostMoveState
{
	// arcade order used to break ties between equally good directions
	public static DirectionVector2[] m_directionsOrder = new DirectionVector2[] { DirectionVector2.up, DirectionVector2.left, DirectionVector2.down, DirectionVector2.right };

	// a direction already taken from a tile (dead ghosts only) is tried last
	private const float LOW_PRIORITY_SQR_DISTANCE = 666666.0f;

	public override bool StartState()
	{
		if (!base.StartState())
			return false;

		// started where it stands (level start, restart): carry on to the centre of the tile ahead
		Vector2 crtPos = m_ghost.transform.position;
		if (Utils.AreVector2Equal(crtPos, m_ghost.targetPoint))
		{
			StageMaze pStageMaze = LogicsManager.Instance.GetLogics().pStageMaze;
			int nCellId = pStageMaze.GetCellAtPosition(crtPos);
			if (nCellId != -1 && Utils.AreVector2Equal(crtPos, pStageMaze.m_arrStageMazeTiles[nCellId].tileCenterPosition))
			{
				OnReachedTargetPoint();
			}
			else
			{
				Vector2 aheadPos = crtPos + m_ghost.crtDirection * 0.5f;
				m_ghost.SetTargetPoint(pStageMaze.GetAnyCellCenterPos(pStageMaze.GetCellAtPosition(aheadPos), aheadPos));
			}
		}

		return true;
	}

	public override void OnReachedTargetPoint()
	{
		base.OnReachedTargetPoint();

		int nCellId = LogicsManager.Instance.GetLogics().pStageMaze.GetCellAtPosition(m_ghost.targetPoint);
		if (nCellId == -1)
		{
			OnReachedTunnelEnd();
			return;
		}

		GhostsManager pGhostsManager = LogicsManager.Instance.GetLogics().pGhostsManager;
		if (m_ghost.crtState == Ghost.EState.DEAD && (nCellId == pGhostsManager.getTileAboveNestLeftDoor_id || nCellId == pGhostsManager.getTileAboveNestRightDoor_id))
		{
			// the eyes are back above the nest door
			m_ghost.SetCurrentMovingState(Ghost.EMovingStateTypes.ENTER_NEST);
			return;
		}

		DirectionVector2 newDirection = DirectionVector2.zero;
		Vector2 newTargetPos = Vector2.zero;
		bool bFound = false;

		if (m_ghost.shouldChangeDirection && m_ghost.crtDirection != DirectionVector2.zero)
		{
			// mode change: turn back
			newDirection = -1 * m_ghost.crtDirection;
			bFound = CanMoveToDirection(nCellId, newDirection, ref newTargetPos);
		}
		m_ghost.SetChangeDirection(false);

		if (!bFound)
		{
			switch (m_ghost.crtState)
			{
				case Ghost.EState.NORMAL:
					Vector2 targetToReach = pGhostsManager.crtAttackSequenceIsAttack ? m_ghost.GetAttackingTarget() : m_ghost.GetRestingTarget();
					bFound = ChooseDirectionToTarget(nCellId, targetToReach, true, ref newDirection, ref newTargetPos);
					break;
				case Ghost.EState.DEAD:
					Vector2 nestDoorPos = LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[pGhostsManager.getTileAboveNestLeftDoor_id].tileCenterPosition;
					bFound = ChooseDirectionToTarget(nCellId, nestDoorPos, false, ref newDirection, ref newTargetPos);
					break;
				default:
					bFound = ChooseRandomDirection(nCellId, ref newDirection, ref newTargetPos);
					break;
			}
		}

		if (!bFound)
		{
			// dead end: go back the way it came
			newDirection = -1 * m_ghost.crtDirection;
			CanMoveToDirection(nCellId, newDirection, ref newTargetPos);
		}

		m_ghost.UpdateTrackMovement(newDirection);
		SetNewDirectionAndTarget(newDirection, newTargetPos);
	}

	// at the far end of a tunnel: come out on the other side of the maze (or turn back on a mode change)
	private void OnReachedTunnelEnd()
	{
		StageMaze pStageMaze = LogicsManager.Instance.GetLogics().pStageMaze;
		Transform pGhostTransform = m_ghost.transform;

		if (m_ghost.shouldChangeDirection)
		{
			m_ghost.SetChangeDirection(false);
			SetNewDirectionAndTarget(-1 * m_ghost.crtDirection, pStageMaze.CalculatePosInMapFromTunel(ref pGhostTransform));
			return;
		}

		m_ghost.SetPosition(pStageMaze.TunnerTeleport(ref pGhostTransform));
		m_ghost.SetTargetPoint(pStageMaze.CalculatePosInMapFromTunel(ref pGhostTransform));
	}

	private bool ChooseDirectionToTarget(int nCellId, Vector2 targetToReach, bool bCheckTurnRestriction, ref DirectionVector2 newDirection, ref Vector2 newTargetPos)
	{
		float fMinSqrDist = -1.0f;
		Vector2 possibleTargetPos = Vector2.zero;

		for (int i = 0; i < m_directionsOrder.Length; ++i)
		{
			DirectionVector2 direction = m_directionsOrder[i];
			if (direction == -1 * m_ghost.crtDirection || !CanMoveToDirection(nCellId, direction, ref possibleTargetPos))
				continue;
			if (bCheckTurnRestriction && IsTurnForbidden(nCellId, direction))
				continue;

			float fSqrDist = m_ghost.IsLowPriorityDirection(direction) ? (LOW_PRIORITY_SQR_DISTANCE + i) : Vector2.SqrMagnitude(possibleTargetPos - targetToReach);
			if (fMinSqrDist < 0.0f || fSqrDist < fMinSqrDist)
			{
				fMinSqrDist = fSqrDist;
				newDirection = direction;
				newTargetPos = possibleTargetPos;
			}
		}

		return fMinSqrDist >= 0.0f;
	}

	private bool ChooseRandomDirection(int nCellId, ref DirectionVector2 newDirection, ref Vector2 newTargetPos)
	{
		DirectionVector2 direction = DirectionVector2.GetRandomDirection();
		for (int i = 0; i < 4; ++i)
		{
			if (direction != -1 * m_ghost.crtDirection && CanMoveToDirection(nCellId, direction, ref newTargetPos))
			{
				newDirection = direction;
				return true;
			}
			direction = DirectionVector2.GetNextDirection_Clockwise(direction);
		}
		return false;
	}

	// the GHOST_MOVE__NO_TURN_* tile flags (chase and scatter only, as in the arcade)
	private bool IsTurnForbidden(int nCellId, DirectionVector2 direction)
	{
		StageMazeTile pTile = LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[nCellId];
		Vector2 straightTargetPos = Vector2.zero;

		if (pTile.HasStartContentOfType(EInteractiveObjectType.GHOST_MOVE__NO_TURN_STRAIGHT) && direction != m_ghost.crtDirection
			&& CanMoveToDirection(nCellId, m_ghost.crtDirection, ref straightTargetPos))
			return true;

		return (direction == DirectionVector2.up && pTile.HasStartContentOfType(EInteractiveObjectType.GHOST_MOVE__NO_TURN__UP))
			|| (direction == DirectionVector2.down && pTile.HasStartContentOfType(EInteractiveObjectType.GHOST_MOVE__NO_TURN__DOWN))
			|| (direction == DirectionVector2.left && pTile.HasStartContentOfType(EInteractiveObjectType.GHOST_MOVE__NO_TURN__LEFT))
			|| (direction == DirectionVector2.right && pTile.HasStartContentOfType(EInteractiveObjectType.GHOST_MOVE__NO_TURN__RIGHT));
	}

	// the centre of the next tile in that direction, or the far end of the tunnel when it leaves the maze
	private bool CanMoveToDirection(int nCellId, DirectionVector2 direction, ref Vector2 finalePos)
	{
		if (direction == DirectionVector2.zero)
			return false;

		StageMaze pStageMaze = LogicsManager.Instance.GetLogics().pStageMaze;
		int nNextCellId = Logics.GetGameplayDataManager().GetStageMazeData().GetTileIdx_AddRowColumn(nCellId, -1 * direction.y, direction.x);

		if (nNextCellId == -1)
		{
			finalePos = pStageMaze.m_arrStageMazeTiles[nCellId].tileCenterPosition + direction * (0.5f + Logics.GetGameplayDataManager().GetTunnelLength());
			return true;
		}

		if (pStageMaze.CanMoveToTile(nNextCellId))
		{
			finalePos = pStageMaze.m_arrStageMazeTiles[nNextCellId].tileCenterPosition;
			return true;
		}

		return false;
	}

	private void SetNewDirectionAndTarget(DirectionVector2 newDirection, Vector2 newTargetPos)
	{
		if (newDirection != m_ghost.crtDirection)
		{
			// turning happens exactly on the tile centre
			m_ghost.SetPosition(m_ghost.targetPoint);
		}
		m_ghost.SetDirection(newDirection);
		m_ghost.SetTargetPoint(newTargetPos);
	}
}
