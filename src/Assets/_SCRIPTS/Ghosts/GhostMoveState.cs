/*
 * Moves a Ghost along the nest path stored in enterNestRoadPosList. The entering state walks the
 * list forward from index 0 to the last point, then sets the ghost to NORMAL and switches it to
 * exit movement. The exiting state walks the same list backwards to index 0, then hands the ghost
 * to in-maze movement. At each arrival the ghost snaps to the reached target, faces from one path
 * point to the next and gets a new target, so the Ghost must call OnReachedTargetPoint on every
 * arrival. Init must run before StartState, because every state reads m_ghost.
 */
using UnityEngine;

//-------------------------------------------------
// GhostMoveState class
public class GhostMoveState
{
    //------------
    // Data Members
    protected Ghost m_ghost;
    
	/// <summary>
	/// Progress of this state, kept in a separate object so it can be saved. The subclass
	/// properties read and write through it, so replacing it in LoadFromSave also changes their
	/// values.
	/// </summary>
	[HideInInspector]
	public GhostMoveStateRMSData m_pGhostMoveStateRMSData = new GhostMoveStateRMSData();
 
    //------------
    // Methods
    public virtual void Init(Ghost ghost)
    {
        this.m_ghost = ghost;
    }

    /// <summary>
    /// The data type is a class, so this returns the live object, and later moves still change it.
    /// </summary>
    public GhostMoveStateRMSData PrepareForSave()
    {
        return m_pGhostMoveStateRMSData;
    }

    public void LoadFromSave(GhostMoveStateRMSData pGhostMoveStateRMSData)
    {
        m_pGhostMoveStateRMSData = pGhostMoveStateRMSData;
    }

    /// <summary>
    /// The base hooks always succeed. Overrides call them first and stop if they return false.
    /// </summary>
    public virtual bool StartState()
    {
        return true;
    }

    public virtual bool EndState()
    {
        return true;
    }

    public virtual void OnReachedTargetPoint()
    {
    }
}

//------------------------------------------------
// GhostMoveState_EnterNest class
public class GhostMoveState_EnterNest : GhostMoveState
{
	/// <summary>
	/// Index in enterNestRoadPosList of the point the ghost is heading to.
	/// </summary>
	public int crtMovingIdx { get { return m_pGhostMoveStateRMSData.m_crtMovingIdx; } set { m_pGhostMoveStateRMSData.m_crtMovingIdx = value; } }

	public override bool StartState()
	{
		if (!base.StartState())
			return false;

		// The ghost starts on the first path point facing down. The path needs at least two
		// points, because index 1 becomes the first target.
		m_ghost.SetPosition(m_ghost.enterNestRoadPosList[0]);
		m_ghost.SetDirection(DirectionVector2.down);

		crtMovingIdx = 1;
		m_ghost.SetTargetPoint(m_ghost.enterNestRoadPosList[crtMovingIdx]);

		return true;
	}

	public override void OnReachedTargetPoint()
	{
		base.OnReachedTargetPoint();

		m_ghost.SetPosition(m_ghost.targetPoint);

		// Example: with 4 points the targets are indices 1, 2 and 3, and reaching index 3 ends the
		// path.
		if (crtMovingIdx == (m_ghost.enterNestRoadPosList.Count - 1))
		{
			//end of path
			m_ghost.ChangeState(Ghost.EState.NORMAL, false);
			// A revived ghost goes straight into exit movement, so it walks back out along the
			// same path.
			m_ghost.SetCurrentMovingState(Ghost.EMovingStateTypes.EXIT_NEST, false);

			SpecificAudioManager.Instance.OnGhostRevived();

			return;
		}

		crtMovingIdx++;
		// The ghost faces from the point it just reached to the new target.
		m_ghost.SetDirection(DirectionVector2.GetDirectionVector2_BetweenPoints(m_ghost.enterNestRoadPosList[crtMovingIdx - 1], m_ghost.enterNestRoadPosList[crtMovingIdx]));
		m_ghost.SetTargetPoint(m_ghost.enterNestRoadPosList[crtMovingIdx]);
	}
}

//------------------------------------------------
// GhostMoveState_ExitNest class
public class GhostMoveState_ExitNest : GhostMoveState
{
	public int crtMovingIdx { get { return m_pGhostMoveStateRMSData.m_crtMovingIdx; } set { m_pGhostMoveStateRMSData.m_crtMovingIdx = value; } }
	public Vector2 offset { get { return m_pGhostMoveStateRMSData.m_offset; } set { m_pGhostMoveStateRMSData.m_offset = value; } }

	public override bool StartState()
	{
		if (!base.StartState())
			return false;

		// The walk starts one point before the end of the path. Example: with 4 points the index
		// is 2 and the ghost faces from point 3 to point 2.
		crtMovingIdx = m_ghost.enterNestRoadPosList.Count - 2;

		m_ghost.SetDirection(DirectionVector2.GetDirectionVector2_BetweenPoints(m_ghost.enterNestRoadPosList[crtMovingIdx+1], m_ghost.enterNestRoadPosList[crtMovingIdx]));

		// The offset keeps the ghost's current displacement from the last path point, so the first
		// leg runs parallel to the path. Example: ghost at (5, 1.2) with last point (5, 1) gives
		// offset (0, 0.2), and the target becomes point 2 plus that offset. With a two-point path
		// the index is 0 and the target is point 0 exactly.
		if (crtMovingIdx > 0)
		{
			Vector2 crtPos = m_ghost.transform.position;
			offset = crtPos - m_ghost.enterNestRoadPosList[crtMovingIdx+1];
			m_ghost.SetTargetPoint(m_ghost.enterNestRoadPosList[crtMovingIdx] + offset);
		}
		else
		{
			offset = Vector2.zero;
			m_ghost.SetTargetPoint(m_ghost.enterNestRoadPosList[crtMovingIdx]);
		}

		return true;
	}

	/// <summary>
	/// On leaving this state the ghost heads left, to the centre of the tile at relative (-1, 0)
	/// from the nest's left door.
	/// </summary>
	public override bool EndState()
	{
		if (!base.EndState())
			return false;

		m_ghost.SetDirection(DirectionVector2.left);

		int leftNestEntrance_tileId = Logics.GetGameplayDataManager().GetStageMazeData().GetTileIdxRelativeToNestLeftDoor(-1, 0);
		m_ghost.SetTargetPoint(LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[leftNestEntrance_tileId].tileCenterPosition);

		return true;
	}

	public override void OnReachedTargetPoint()
	{
		base.OnReachedTargetPoint();

		m_ghost.SetPosition(m_ghost.targetPoint);
		// The offset applies only to the first leg, so later targets are the exact path points.
		offset = Vector2.zero;

		// Reaching index 0 ends the path and hands control to in-maze movement.
		if (crtMovingIdx == 0)
		{
			//end of path
			m_ghost.SetCurrentMovingState(Ghost.EMovingStateTypes.IN_MAZE, false);
			return;
		}

		crtMovingIdx--;
		m_ghost.SetDirection(DirectionVector2.GetDirectionVector2_BetweenPoints(m_ghost.enterNestRoadPosList[crtMovingIdx+1], m_ghost.enterNestRoadPosList[crtMovingIdx]));
		m_ghost.SetTargetPoint(m_ghost.enterNestRoadPosList[crtMovingIdx]);
	}
}
