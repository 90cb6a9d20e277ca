/*
 * Drives pacman while he travels through the maze grid and the tunnels at its edges, one fixed
 * step at a time. StartState and each StepUpdate choose a target point through CalculateTargetPos,
 * which checks turns with CanChangeDirection and wall tiles with CanMoveToTile. The target is a
 * neighbouring tile centre, or a point in or beyond a tunnel. StepUpdate then spends the step's
 * time, less any freeze time, moving straight toward that target at the current speed. When pacman
 * reaches the target inside the maze he stops there and the state switches to WAITING. Turn
 * requests arrive as the pacman's wanted direction or cached input and are retried each step until
 * one is accepted.
 */
using System;
using UnityEngine;

public class PacManState_Moving : PacManState
{
	#region properties
	/// <summary>
	/// Kept in the state's save data rather than in a field, so the point pacman is heading to is
	/// saved and loaded with the state.
	/// </summary>
	private Vector2 targetPos
	{
		get { return m_pPacManStateRMSData.m_pTargetPos;	}
		set { m_pPacManStateRMSData.m_pTargetPos = value; }
	}
	/// <summary>
	/// Cell id seen on the previous moving step; comparing it with pacman's current cell is how
	/// StepUpdate notices that he entered a new cell.
	/// </summary>
	private int oldPacmanCellId
	{
		get { return m_pPacManStateRMSData.m_nOldPacmanCellId;	}
		set { m_pPacManStateRMSData.m_nOldPacmanCellId = value;	}
	}
	#endregion
	
	//==================================================================
	public override void Init(PacMan pacman, PacManStatesManager statesManager)
	{
		base.Init(pacman, statesManager);

		// -1 is also the cell id pacman has while inside a tunnel outside the maze.
		oldPacmanCellId = -1;
	}

	//==================================================================
	public override bool StartState()
	{
		if (!base.StartState())
		{
			return false;
		}

		// Recording the current cell here keeps the first StepUpdate from treating the starting
		// cell as a newly entered one.
		oldPacmanCellId = m_pacman.crtCellId;

		// CalculateTargetPos writes targetPos only when it succeeds, so this is the target left in
		// place if no direction below is accepted.
		targetPos = m_pacman.transform.position;

		// The cached input takes priority over the wanted direction; each check sets targetPos
		// itself when it succeeds.
		if (CheckMoveToChachedInput())
		{
			// Set the direction towards the cached input.
			m_pacman.SetDirection(m_pacman.GetDirectionFromInput(m_pacman.cachedInput), true);
			m_pacman.SetWantedDirection(DirectionVector2.zero);
		}
		else if (CheckMoveToWantedDirection())
		{
			// Set the direction towards the wanted direction.
			m_pacman.SetDirection(m_pacman.wantedDirection, true);
			// The direction the cached input maps to is kept as the wanted one, so StepUpdate can
			// retry it on later steps.
			m_pacman.SetWantedDirection(m_pacman.GetDirectionFromInput(m_pacman.cachedInput));
		}
		else
		{
			// Switching here runs this state's EndState, which clears the cached input and the
			// wanted direction; false tells the caller this state did not start.
			m_statesManager.SetCurrentState(PacManStatesManager.EStateTypes.WAITING);
			return false;
		}

		return true;
	}

	//==================================================================
	private bool CheckMoveToChachedInput()
	{
		if (m_pacman.cachedInput != GameplayInput.InputTypes.NULL)
		{
			DirectionVector2 inputDirection = m_pacman.GetDirectionFromInput(m_pacman.cachedInput);
			return CalculateTargetPos(inputDirection);
		}
		return false;
	}

	//==================================================================
	private bool CheckMoveToWantedDirection()
	{
		return CalculateTargetPos(m_pacman.wantedDirection);
	}

	//==================================================================
	public override bool StepUpdate(float fStepDeltaTime, float fRealStepDeltaTime)
	{
		// True means pacman actually moved this step, and it is also the return value; the base
		// update, visibility and an expired timed-level timer can each veto movement.
		bool movePacman = true;
		// Time this step may spend moving; the freeze time handling below can shorten it.
		float fMoveDeltaTime = fStepDeltaTime;
		float fPelletDelaySpeedMultiplier = 1f;
		if (!base.StepUpdate(fStepDeltaTime, fRealStepDeltaTime))
		{
			movePacman = false;
		}
		else if (!m_pacman.isVisible)
		{
			movePacman = false;
		}
		else if (LogicsManager.Instance.GetLogics().pLevelManager.isATimedLevel && LogicsManager.Instance.GetLogics().pLevelManager.timedLevelTimer <= 0f)
		{
			movePacman = false;
		}
		else
		{
			float fEpsilon = 1e-06f;
			if (m_pacman.freezeTime > fEpsilon)
			{
				// Positive freeze time stops pacman; any leftover step time is used for moving.
				if (m_pacman.freezeTime >= fMoveDeltaTime)
				{
					// Example: freezeTime 0.05 with a 0.02 step leaves 0.03, and pacman does not
					// move this step.
					m_pacman.freezeTime -= fMoveDeltaTime;
					movePacman = false;
				}
				else
				{
					// Example: freezeTime 0.01 with a 0.02 step clears the freeze, and pacman
					// moves for the remaining 0.01.
					fMoveDeltaTime -= m_pacman.freezeTime;
					m_pacman.freezeTime = 0f;
				}
			}
			else if (m_pacman.freezeTime < fEpsilon)
			{
				// Negative freeze time slows pacman down.
				if (m_pacman.freezeTime <= -fMoveDeltaTime)
				{
					// Example: freezeTime -0.05 with a 0.02 step becomes -0.03, and the whole step
					// moves at the pellet delay multiplier.
					m_pacman.freezeTime += fMoveDeltaTime;
					fPelletDelaySpeedMultiplier = m_pacman.PelletMovementDelaySpeedMultiplier();
				}
				else
				{
					// The multiplier is applied only when the remaining slow time is more than
					// half the step. Example: a -0.015 freeze with a 0.02 step applies it, because
					// 0.02 < 0.03. A -0.01 freeze does not, because 0.02 is not below 0.02.
					if (fMoveDeltaTime < -m_pacman.freezeTime * 2f)
					{
						fPelletDelaySpeedMultiplier = m_pacman.PelletMovementDelaySpeedMultiplier();
					}
					// The leftover negative time is taken off the move time, so -0.01 with a 0.02
					// step moves for 0.01. A freezeTime of exactly 0 also lands in this branch and
					// changes nothing.
					fMoveDeltaTime += m_pacman.freezeTime;
					m_pacman.freezeTime = 0f;
				}
			}
		}

		if (movePacman)
		{
			// crtCellId is not set by this state; a difference means pacman just entered a new
			// cell or a tunnel, so the next target is worked out once per cell.
			if (oldPacmanCellId != m_pacman.crtCellId)
			{
				OnPacmanChangedCell();
			}

			// Turns a pending cached input into the wanted direction before the turn attempt
			// below, so a swipe made while moving is tried on the same step.
			CheckCachedInput();

			if (m_pacman.wantedDirection != DirectionVector2.zero)
			{
				// The wanted direction stays set, and is tried again next step, until a target in
				// that direction is accepted. A perpendicular turn also needs pacman to be within
				// the cornering offset of a tile centre.
				if (CalculateTargetPos(m_pacman.wantedDirection))
				{
					m_pacman.SetDirection(m_pacman.wantedDirection, true);
					m_pacman.SetWantedDirection(DirectionVector2.zero);
				}
			}

			// If pacman is not using a portal, or has completed it, it's position can be changed.
			if ((m_pacman.eUsingPortalState == ETeleportState.NONE) || (m_pacman.eUsingPortalState == ETeleportState.DONE))
			{
				// Tile effects stack: a tile with both speed bump and speed-high content
				// multiplies both factors. Tunnel cells (id -1) get no tile factor.
				float fSpeedMultiplier = 1f;
				if (m_pacman.crtCellId >= 0)
				{
					StageMazeTile crtTileData = LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[m_pacman.crtCellId];
					if (crtTileData.HasContentOfType(EInteractiveObjectType.SPEED_BUMP))
					{
						fSpeedMultiplier *= Logics.GetGameplayDataManager().GetPacmanSpeedBumpSpeedMultiplier();
					}
					if (crtTileData.HasContentOfType(EInteractiveObjectType.SPEED_HIGH))
					{
						fSpeedMultiplier *= Logics.GetGameplayDataManager().GetPacmanSpeedHighSpeedMultiplier();
					}
				}
				
				// Example: speed 4, move time 0.02 and both multipliers at 1 give a step length of
				// 0.08 units.
				float fMoveMagnitude = m_pacman.GetCurrentSpeed() * fMoveDeltaTime * fPelletDelaySpeedMultiplier * fSpeedMultiplier;

				Vector2 dirOfMove = GetDirOfMove(m_pacman.transform.position, targetPos);
				Vector2 crtPos = m_pacman.transform.position;
				Vector2 wantedPosition = crtPos + dirOfMove * fMoveMagnitude;
				// Unclamped copy, kept for the tunnel wrap, which needs the true overshoot past
				// the target.
				Vector2 storePositionXandY = wantedPosition;
			
				// Check if the wantedPosition is way too much. If something pushes pacman through a wall, he will correct his position.
				bool xWall = false;
				bool yWall = false;
				// On each axis, a step that would not change the coordinate, or would carry it
				// past targetPos, is clamped onto targetPos so pacman never overshoots the target.
				if (Utils.AreFloatsEqual(crtPos.x, wantedPosition.x) || !Utils.AreFloatsOnSameSideOfTest(crtPos.x, wantedPosition.x, targetPos.x))
				{
					xWall = true;
					wantedPosition.x = targetPos.x;
				}

				if (Utils.AreFloatsEqual(crtPos.y, wantedPosition.y) || !Utils.AreFloatsOnSameSideOfTest(crtPos.y, wantedPosition.y, targetPos.y))
				{
					yWall = true;
					wantedPosition.y = targetPos.y;
				}

				// Both axes at the target means the target was reached this step.
				if (xWall && yWall)
				{
					if (m_pacman.crtCellId == -1)
					{
						// Pacman is outside the maze inside the tunnels, just reposition him.
						TeleportPacman(storePositionXandY.x, storePositionXandY.y);

						// The clamped target point is dropped; the wrapped position set by
						// TeleportPacman is what gets set again below.
						wantedPosition = m_pacman.transform.position;
						CalculateTargetPos(m_pacman.crtDirection);
						// This was required to recalculate the next cell the pacman should step on afrer the portal, 
						// in case the first one was calculated before the teleport.
					}
					else
					{
						// Inside the maze, reaching a target that was not moved on (for example
						// because the next tile is a wall) stops pacman on it. The switch to
						// WAITING runs this state's EndState, which clears the cached input and
						// the wanted direction.
						m_pacman.SetPosition(wantedPosition);
						m_statesManager.SetCurrentState(PacManStatesManager.EStateTypes.WAITING);
						// False keeps the position just set from being set again below, and it is
						// also returned to the caller.
						movePacman = false;
					}
				}

				if (movePacman)
				{
					m_pacman.SetPosition(wantedPosition);
				}

				// Runs whenever position handling runs, including on steps that ended by switching
				// to WAITING.
				m_pacman.CheckMagicianHatLogic();
			}
		}
		return movePacman;
	}

	//==================================================================
	//determines a normalized direction from a position to another.
	private Vector2 GetDirOfMove(Vector2 pos, Vector2 targetPos)
	{
		// Each axis is -1, 0 or 1 toward the target before normalising, and equal positions give a
		// zero vector, so there is no movement. Example: a target up and to the right gives (1,1),
		// normalised to about (0.707,0.707), so a cornering pacman moves diagonally onto the new
		// lane.
		Vector2 dir = Vector2.zero;

		if (!Utils.AreFloatsEqual(pos.x, targetPos.x))
		{
			dir.x = (targetPos.x > pos.x) ? 1.0f : -1.0f;
		}
		if (!Utils.AreFloatsEqual( pos.y, targetPos.y))
		{
			dir.y = (targetPos.y > pos.y) ? 1.0f : -1.0f;
		}

		//normalize it so we move in the grid even if if the pacman is between two cells while changing direction
		dir.Normalize();

		return dir;
	}

	//==================================================================
	public override bool EndState()
	{
		if (!base.EndState())
		{
			return false;
		}

		// Leaving this state drops any pending turn, so the next state starts with nothing queued.
		m_pacman.SetCachedInput(GameplayInput.InputTypes.NULL);
		m_pacman.SetWantedDirection(DirectionVector2.zero);
		return true;
	}

	//==================================================================
	public override bool On_InputDone(GameplayInput.InputTypes inputType)
	{				
		if (!base.On_InputDone(inputType))
		{
			return false;
		}

		// Each input replaces whatever turn was pending, even when the new one is not kept below.
		m_pacman.SetWantedDirection(DirectionVector2.zero);

		DirectionVector2 inputDirection = m_pacman.GetDirectionFromInput(inputType);

		// An input along the current direction needs no turn, so it leaves the wanted direction
		// cleared.
		if (inputDirection != m_pacman.crtDirection)
		{
			m_pacman.SetWantedDirection(inputDirection);
		}
		
		return true;
	}

	#region functions used for changing pacman direction
	//==================================================================
	//check if we have a cached input to try executing from our current position
	private void CheckCachedInput()
	{
		if (m_pacman.cachedInput != GameplayInput.InputTypes.NULL)
		{
			DirectionVector2 inputDirection = m_pacman.GetDirectionFromInput(m_pacman.cachedInput);

			if (inputDirection == m_pacman.crtDirection)
			{
				m_pacman.SetWantedDirection(DirectionVector2.zero);
			}
			else
			{
				m_pacman.SetWantedDirection(inputDirection);	
			}
					
			// The cached input is used only once: it is cleared whether or not the turn can be
			// taken, and from then on the wanted direction carries the request.
			m_pacman.SetCachedInput(GameplayInput.InputTypes.NULL);
		}
	}

	//==================================================================
	private void TeleportPacman(float wantedNewX, float wantedNewY)
	{
		// Wraps pacman from the far end of one tunnel to the far end of the opposite one, keeping
		// his overshoot. Example: maze x from 0 to 10 and tunnel length 2; a wanted x of 12.3 is
		// 0.3 past the tunnel end, so he is placed at 0 - 2 + 0.3 = -1.7. Only the first matching
		// side is handled, and the other coordinate keeps its current value rather than the wanted
		// one.
		bool teleported = false;
		if (wantedNewX > LogicsManager.Instance.GetLogics().pStageMaze.getStageMazeRect.xMax)
		{
			float distance = wantedNewX - LogicsManager.Instance.GetLogics().pStageMaze.getStageMazeRect.xMax - Logics.GetGameplayDataManager().GetTunnelLength();
			float newX = LogicsManager.Instance.GetLogics().pStageMaze.getStageMazeRect.xMin - Logics.GetGameplayDataManager().GetTunnelLength() + distance;
			m_pacman.SetPosition(newX, m_pacman.transform.position.y);
			teleported = true;
		}
		else if (wantedNewX < LogicsManager.Instance.GetLogics().pStageMaze.getStageMazeRect.xMin)
		{
			float distance = LogicsManager.Instance.GetLogics().pStageMaze.getStageMazeRect.xMin - Logics.GetGameplayDataManager().GetTunnelLength() - wantedNewX;
			float newX = LogicsManager.Instance.GetLogics().pStageMaze.getStageMazeRect.xMax + Logics.GetGameplayDataManager().GetTunnelLength() - distance;
			m_pacman.SetPosition(newX, m_pacman.transform.position.y);
			teleported = true;
		}
		else if (wantedNewY > LogicsManager.Instance.GetLogics().pStageMaze.getStageMazeRect.yMax)
		{
			float distance = wantedNewY - LogicsManager.Instance.GetLogics().pStageMaze.getStageMazeRect.yMax - Logics.GetGameplayDataManager().GetTunnelLength();
			float newY = LogicsManager.Instance.GetLogics().pStageMaze.getStageMazeRect.yMin - Logics.GetGameplayDataManager().GetTunnelLength() + distance;
			m_pacman.SetPosition(m_pacman.transform.position.x, newY);
			teleported = true;
		}
		else if (wantedNewY < LogicsManager.Instance.GetLogics().pStageMaze.getStageMazeRect.yMin)
		{
			float distance = LogicsManager.Instance.GetLogics().pStageMaze.getStageMazeRect.yMin - Logics.GetGameplayDataManager().GetTunnelLength() - wantedNewY;
			float newY = LogicsManager.Instance.GetLogics().pStageMaze.getStageMazeRect.yMax + Logics.GetGameplayDataManager().GetTunnelLength() - distance;
			m_pacman.SetPosition(m_pacman.transform.position.x, newY);
			teleported = true;
		}

		// A wrap during the tutorial stage marks the tunnel highlight tutorial entry as displayed,
		// if it is still active.
		if ((teleported) && (Logics.IsTutorialStage()))
		{
			if (PlayerProgressManager.IsTutorialEntityActive(ETutorialType.SAGA_LEVEL_1_V2_TUNNELS_HIGHLIGHT))
			{
				PlayerProgressManager.DoTutorialEntityDisplayed(ETutorialType.SAGA_LEVEL_1_V2_TUNNELS_HIGHLIGHT);
			}
		}
	}
	#endregion

	#region logic for high seed tunnels
	//==================================================================
	private void OnPacmanChangedCell()
	{
		// Updated first, so each cell change is handled only once.
		oldPacmanCellId = m_pacman.crtCellId;

		// A tunnel has no grid neighbour, so the tunnel target is kept until a turn or a wrap
		// recalculates it.
		if (m_pacman.crtCellId != -1)
		{
			CalculateTargetPos(m_pacman.crtDirection);
		}
	}
	#endregion

	#region functions used to move pacman through actual cells
	//==================================================================
	private bool CalculateTargetPos(DirectionVector2 direction)
	{
		///// Check direction.
		if (!CanChangeDirection(direction))
		{
			// Pacman cannot change the direction in the maze, or in the tunnel. He will not change the direction.
			return false;
		}

		// Cell id -1 means pacman is in a tunnel outside the maze, where he can only head straight
		// back into the maze or further out.
		if (m_pacman.crtCellId == -1)
		{
			if (IsDirectionTowardsMap(direction))
			{
				// The target is the centre of the edge cell in line with pacman.
				targetPos = CalculatePosInMapFromTunel();
				return true;
			}
			else if (IsDirectionAwayFromMap(direction))
			{
				// Heading out, the target lies past that edge cell's centre by half a unit plus
				// the tunnel length.
				targetPos = CalculatePosInMapFromTunel() + direction * (0.5f + Logics.GetGameplayDataManager().GetTunnelLength());
				return true;
			}
			else
			{
				// Direction is towards or away from the map, but not exactly horizontally or vertically so the pacman cannot enter the maze.
				return false;
			}
		}

		// The row offset is -direction.y, so a positive y step goes to a lower row index, while
		// columns follow x. A result of -1 is treated as leaving the grid edge.
		int nextTileId = Logics.GetGameplayDataManager().GetStageMazeData().GetTileIdx_AddRowColumn(m_pacman.crtCellId, -1 * direction.y, direction.x);
		if (nextTileId != -1)
		{
			if ( !CanMoveToTile( nextTileId ) )
			{
				return false;
			}

			targetPos = LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[nextTileId].tileCenterPosition;
		}
		else
		{
			// Off the grid edge, the target lies out in the tunnel, half a unit plus the tunnel
			// length past the edge tile's centre.
			Vector2 tmpPos = LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[m_pacman.crtCellId].tileCenterPosition;
			targetPos = tmpPos + direction * (0.5f + Logics.GetGameplayDataManager().GetTunnelLength());
		}
		return true;
	}

	//==================================================================
	private bool CanChangeDirection(DirectionVector2 direction)
	{
		// Summing the current and new directions and taking absolute values gives one only for a
		// perpendicular turn. For example (1,0)+(0,-1) becomes (1,1), while reversing gives (0,0)
		// and keeping the same direction gives (2,0), and both of those pass.
		DirectionVector2 tempCurrentWeightedDirection = m_pacman.crtDirection + direction;
		tempCurrentWeightedDirection.x = Mathf.Abs(tempCurrentWeightedDirection.x);
		tempCurrentWeightedDirection.y = Mathf.Abs(tempCurrentWeightedDirection.y);
		if (tempCurrentWeightedDirection == DirectionVector2.one)
		{
			// A perpendicular turn is never allowed inside a tunnel.
			if (m_pacman.crtCellId == -1)
			{
				return false;
			}

			Vector2 pacmanPos = m_pacman.transform.position;
			// The squared distance is compared with the squared cornering offset. Example: an
			// offset of 0.2 allows turns while pacman is within 0.2 units of the tile centre,
			// which is 0.04 when squared.
			float dist = Vector2.SqrMagnitude(LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[m_pacman.crtCellId].tileCenterPosition - pacmanPos);

			if (dist > Logics.GetGameplayDataManager().GetCorneringOffsetFromCenter() * Logics.GetGameplayDataManager().GetCorneringOffsetFromCenter())
			{
				return false;
			}
		}

		return true;
	}

	//==================================================================
	private bool IsDirectionTowardsMap(DirectionVector2 direction)
	{
		// Probes half the maze's width or height ahead of pacman; if that point is inside the maze
		// rect, the direction points into the maze. Example: pacman 1 unit left of a maze 10 wide,
		// moving right, probes 4 units inside it.
		float directionXOffset = direction.x * 0.5f * LogicsManager.Instance.GetLogics().pStageMaze.getStageMazeRect.width;
		float directionYOffset = direction.y * 0.5f * LogicsManager.Instance.GetLogics().pStageMaze.getStageMazeRect.height;
		Vector2 mayNewPosition = new Vector2(m_pacman.transform.position.x + directionXOffset, m_pacman.transform.position.y + directionYOffset);
		if (LogicsManager.Instance.GetLogics().pStageMaze.getStageMazeRect.Contains(mayNewPosition)) // If the position rect of the map contains the cm_pacman.pos + wantedDir -> the map is towards our direction.
		{
			return true;
		}
		return false;
	}

	//==================================================================
	private bool IsDirectionAwayFromMap(DirectionVector2 direction)
	{
		// Away means the opposite direction points into the maze; a direction running along the
		// maze edge passes neither test.
		DirectionVector2 dir = -1 * direction;
		return IsDirectionTowardsMap(dir);
	}

	//==================================================================
	private Vector2 CalculatePosInMapFromTunel()
	{
		// Pacman's tunnel position is pulled 0.01 inside the maze rect so GetCellAtPosition finds
		// the edge cell in line with him. Example: x -1.5 with the maze starting at 0 becomes
		// 0.01, in the first column.
		float wantedXInMap = m_pacman.transform.position.x;
		float wantedYInMap = m_pacman.transform.position.y;
		
		// Make sure the wanted position is inside the map.
		wantedXInMap = Mathf.Clamp(wantedXInMap,
								   LogicsManager.Instance.GetLogics().pStageMaze.getStageMazeRect.xMin + 0.01f, // Add a bit of offset to avoid being on the edge.
								   LogicsManager.Instance.GetLogics().pStageMaze.getStageMazeRect.xMax - 0.01f
								   ); 
		wantedYInMap = Mathf.Clamp(wantedYInMap,
								   LogicsManager.Instance.GetLogics().pStageMaze.getStageMazeRect.yMin + 0.01f,
								   LogicsManager.Instance.GetLogics().pStageMaze.getStageMazeRect.yMax - 0.01f
								   ); 
		
		// Get the cell of that position.
		int potentionalWantedCellId = LogicsManager.Instance.GetLogics().pStageMaze.GetCellAtPosition(wantedXInMap, wantedYInMap);

		return LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[potentionalWantedCellId].tileCenterPosition;
	}

	//==================================================================
	private bool CanMoveToTile( int nTileId )
	{
		StageMazeData stageMazeData = Logics.GetGameplayDataManager().GetStageMazeData();
		// Any tile type other than WALL can be entered.
		if ( stageMazeData.m_arrTilesData[ nTileId ].m_eTileType != StageMazeTileData.ETileType.WALL )
		{ 
			return true;
		}
		else
		{
			return false;
		}
	}
	#endregion
}
