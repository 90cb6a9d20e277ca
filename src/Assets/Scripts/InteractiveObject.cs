/*
 * Base behaviour for objects placed or moving in the maze. All state lives in one
 * InteractiveObjectRMSData record that the properties wrap, so saving and loading work on that
 * whole record. StepUpdate moves the object when it is moving, not frozen and not stunned, and
 * runs an optional countdown that marks it for destruction. Movement heads along crtDirection
 * toward targetPoint. On arrival a new target is picked, either at random or toward
 * GetWantedTargetToReach, and CanMoveToDirection resolves tunnels, map exits and normal tiles.
 * Collisions with Pacman and ghosts use a square box around the position, and subclasses override
 * the virtual hooks.
 */
using UnityEngine;

public class InteractiveObject : MonoBehaviour
{
	/// <summary>
	/// Every property in this block reads and writes through m_pInteractiveObjectRMSData, so
	/// replacing that record in LoadFromSave changes all of them at once.
	/// </summary>
	public CollideSettings collideWithPacman
	{
		get { return m_pInteractiveObjectRMSData.m_pCollideWithPacman; }
		set { m_pInteractiveObjectRMSData.m_pCollideWithPacman = value; }
	}
	public CollideSettings collideWithGhosts
	{
		get { return m_pInteractiveObjectRMSData.m_pCollideWithGhosts; }
		set { m_pInteractiveObjectRMSData.m_pCollideWithGhosts = value; }
	}

	public float dynamicBoxColliderSize
	{
		get { return m_pInteractiveObjectRMSData.dynamicBoxColliderSize; }
		set { m_pInteractiveObjectRMSData.dynamicBoxColliderSize = value; }
	}
	public Vector2 dynamicBoxColliderOffset
	{
		get { return m_pInteractiveObjectRMSData.dynamicBoxColliderOffset; }
		set { m_pInteractiveObjectRMSData.dynamicBoxColliderOffset = value; }
	}


	public bool markedToDestroy
	{
		get { return m_pInteractiveObjectRMSData.m_bMarkedToDestroy; }
		set { m_pInteractiveObjectRMSData.m_bMarkedToDestroy = value; }
	}
	public int uniqueID
	{
		get { return m_pInteractiveObjectRMSData.m_nUniqueID; }
		set { m_pInteractiveObjectRMSData.m_nUniqueID = value; }
	}
	public EInteractiveObjectType type
	{
		get { return m_pInteractiveObjectRMSData.m_type; }
		set { m_pInteractiveObjectRMSData.m_type = value; }
	}
	public int parentMapCellId
	{
		get { return m_pInteractiveObjectRMSData.m_parentMapCellId; }
		set { m_pInteractiveObjectRMSData.m_parentMapCellId = value; }
	}
	public bool needUpdate
	{
		get { return m_pInteractiveObjectRMSData.m_needUpdate; }
		set { m_pInteractiveObjectRMSData.m_needUpdate = value; }
	}
	public bool collidedWithPacMan
	{
		get { return m_pInteractiveObjectRMSData.m_collidedWithPacMan; }
		set { m_pInteractiveObjectRMSData.m_collidedWithPacMan = value; }
	}
	public EGhostID eCollidedWithGhost
	{
		get { return m_pInteractiveObjectRMSData.m_eCollidedWithGhost; }
		set { m_pInteractiveObjectRMSData.m_eCollidedWithGhost = value; }
	}
	public bool disableAutodestroyOnTimer
	{
		get { return m_pInteractiveObjectRMSData.m_bDisableAutodestroyOnTimer; }
		set { m_pInteractiveObjectRMSData.m_bDisableAutodestroyOnTimer = value; }
	}
	public float autodestroyTimer
	{
		get { return m_pInteractiveObjectRMSData.m_fAutodestroyTimer; }
		set { m_pInteractiveObjectRMSData.m_fAutodestroyTimer = value; }
	}
	public int attackedBySpellID
	{
		get { return m_pInteractiveObjectRMSData.m_nAttackedBySpellID; }
		set { m_pInteractiveObjectRMSData.m_nAttackedBySpellID = value; }
	}
		
	protected bool isMoving
	{
		get { return m_pInteractiveObjectRMSData.m_bIsMoving; }
		set { m_pInteractiveObjectRMSData.m_bIsMoving = value; }
	}
	protected bool considerOppositeDirection
	{
		get { return m_pInteractiveObjectRMSData.m_bConsiderOppositeDirection; }
		set { m_pInteractiveObjectRMSData.m_bConsiderOppositeDirection = value; }
	}
	protected bool stunEffect
	{
		get { return m_pInteractiveObjectRMSData.m_bStunEffect; }
		set { m_pInteractiveObjectRMSData.m_bStunEffect = value; }
	}
		
	public int crtTileId
	{
		get { return m_pInteractiveObjectRMSData.m_crtTileId; }
		set { m_pInteractiveObjectRMSData.m_crtTileId = value; }
	}
	public Vector2 targetPoint
	{
		get { return m_pInteractiveObjectRMSData.m_targetPoint; }
		set { m_pInteractiveObjectRMSData.m_targetPoint = value; }
	}
	public DirectionVector2 crtDirection
	{
		get { return m_pInteractiveObjectRMSData.m_crtDirection; }
		set { m_pInteractiveObjectRMSData.m_crtDirection = value; }
	}	
	protected Vector2 previousPos
	{
		get { return m_pInteractiveObjectRMSData.m_previousPos; }
		set { m_pInteractiveObjectRMSData.m_previousPos = value; }
	}
	protected int previousTileId
	{
		get { return m_pInteractiveObjectRMSData.m_previousTileId; }
		set { m_pInteractiveObjectRMSData.m_previousTileId = value; }
	}
		
	private bool enableTrackMovement
	{
		get { return m_pInteractiveObjectRMSData.m_bEnableTrackMovement; }
		set { m_pInteractiveObjectRMSData.m_bEnableTrackMovement = value; }
	}
	private int[] arrTrackMovementPerTile
	{
		get { return m_pInteractiveObjectRMSData.m_arrTrackMovementPerTile; }
		set { m_pInteractiveObjectRMSData.m_arrTrackMovementPerTile = value; }
	}

	/// <summary>
	/// The single state record behind every property; PrepareForSave writes the position into it
	/// and LoadFromSave replaces the reference.
	/// </summary>
	public InteractiveObjectRMSData m_pInteractiveObjectRMSData = new InteractiveObjectRMSData();
	
	
	/// <summary>
	/// Enabling allocates one int per maze cell (width times height) on first use and zeroes it on
	/// every enable, e.g. a 28x31 maze gives 868 entries; disabling keeps the array.
	/// </summary>
	public void	SetTrackMovement( bool bEnable )
	{
		enableTrackMovement = bEnable;
		
		if ( enableTrackMovement == true )
		{
			if ( arrTrackMovementPerTile == null )
			{
				StageMazeData stageMazeData = Logics.GetGameplayDataManager().GetStageMazeData();
				int nSimpleTiles = stageMazeData.m_nWidth * stageMazeData.m_nHeight;
				arrTrackMovementPerTile = new int[nSimpleTiles];
			}
			for ( int i = 0; i < arrTrackMovementPerTile.Length; i++ )
			{
				arrTrackMovementPerTile[i] = 0;	//no movements done
			}
		}
	}
	/// <summary>
	/// Sets bit (1 &lt;&lt; direction type) in the current tile's mask to record that this
	/// direction was taken from here; it is skipped when tracking is off, the tile id is negative,
	/// or the id is past the array end.
	/// </summary>
	private void UpdateTrackMovement( DirectionVector2 newDirection )
	{
		if ( enableTrackMovement == true && 
		     crtTileId >= 0 && arrTrackMovementPerTile != null && arrTrackMovementPerTile.Length > crtTileId )
		{
			int direction = (int)DirectionVector2.GetDirectionType_FromVector2( newDirection );
			arrTrackMovementPerTile[crtTileId] |= (1 << direction);
		}
	}
	/// <summary>
	/// True when the direction's bit is already set for the current tile;
	/// CalculateNewDirectionAndTarget then ranks it behind directions not yet taken.
	/// </summary>
	private bool IsLowPriorityDirection( DirectionVector2 newDirection )
	{
		if ( enableTrackMovement == true && 
		     crtTileId >= 0 && arrTrackMovementPerTile != null && arrTrackMovementPerTile.Length > crtTileId )
		{
			int direction = (int)DirectionVector2.GetDirectionType_FromVector2( newDirection );
			return ( ( arrTrackMovementPerTile[crtTileId] & (1 << direction) ) != 0 );
		}
		return false;
	}



	/// <summary>
	/// Position is the only transform state copied into the record here; overrides may store more.
	/// </summary>
	public virtual void PrepareForSave()
	{
		m_pInteractiveObjectRMSData.POSITION = transform.position;
	}
	/// <summary>
	/// The passed record is adopted by reference, and the transform is moved directly rather than
	/// through SetPosition, so crtTileId keeps its saved value.
	/// </summary>
	public virtual void LoadFromSave( InteractiveObjectRMSData pInteractiveObjectRMSData )
	{
		m_pInteractiveObjectRMSData = pInteractiveObjectRMSData;
		
		transform.position = m_pInteractiveObjectRMSData.POSITION;
	}
	/// <summary>
	/// Resets the record to defaults and takes a fresh unique id from the manager's counter;
	/// autodestroy stays off and the tile ids stay -1 until the object is placed or moved, and z is
	/// forced to 0 while x and y are kept.
	/// </summary>
	public virtual void Init( EInteractiveObjectType eInteractiveObjectType )
	{
		uniqueID = LogicsManager.Instance.GetLogics().pInteractiveManager.GetObjectsCounterAndIncrement();
		type = eInteractiveObjectType;
		
		parentMapCellId = -1;
		markedToDestroy = false;
		needUpdate = false;
		
		collidedWithPacMan = false;
		eCollidedWithGhost = EGhostID.NULL;
		
		disableAutodestroyOnTimer = true;
		autodestroyTimer = -1;
		
		attackedBySpellID = -1; //all ok, -1 means that it's not attacked by any spell
		
		enableTrackMovement = false;
		isMoving = false;
		considerOppositeDirection = false;
		stunEffect = false;

		crtTileId = -1;
		targetPoint = Vector2.zero;
		crtDirection = DirectionVector2.zero;
		previousTileId = -1;
		
		enableTrackMovement = false;
		arrTrackMovementPerTile = null;
		
		transform.localScale = Vector3.one;
		transform.position = new Vector3(transform.position.x, transform.position.y, 0.0f);
	}

	
	/// <summary>
	/// Objects marked for destruction or held by a spell (attackedBySpellID not -1) do nothing;
	/// movement uses fStepDeltaTime while the countdown uses fRealStepDeltaTime.
	/// </summary>
	public virtual void StepUpdate( float fStepDeltaTime, float fRealStepDeltaTime )
	{
		if ( markedToDestroy == false && 
		     attackedBySpellID == -1 )
		{
			if ( isMoving == true && 
			     InteractiveManager.m_bFreeze == false && 
			     stunEffect == false )
			{
				MovingStepUpdate( fStepDeltaTime, fRealStepDeltaTime );
			}
				
			if ( disableAutodestroyOnTimer == false )
			{
				// Example: timer 2.0 and real step 0.5 reach 0 on the fourth step, which plays the
				// audio and marks the object; later steps return early, so this fires once.
				autodestroyTimer -= fRealStepDeltaTime;
				
				if ( autodestroyTimer <= 0 )
				{
					//audio
					SpecificAudioManager.Instance.OnInteractiveObjectAutodestroy( type );
				
					markedToDestroy = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Only objects attached through SetAsContentToMapCell have a parent cell, and they are removed
	/// from that cell's content here.
	/// </summary>
	public virtual void OnDestroyedMe()
	{
		if ( parentMapCellId != -1 )
		{
			LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[parentMapCellId].RemoveContent( this );
		}
	}
	/// <summary>
	/// The base reaction only records the hit; the returned flag tells callers whether the object
	/// destroyed itself, which the base never does.
	/// </summary>
	public virtual bool OnCollidedWithPacman()
	{
		collidedWithPacMan = true;
		bool bDestroyedMe = false;
		return bDestroyedMe;
	}
	/// <summary>
	/// Tests only while no earlier hit is recorded, so a Pacman hit registers once until
	/// collidedWithPacMan is cleared.
	/// </summary>
	public bool CheckDynamicCollisionsWithPacman()
	{
		bool bDestroyedMe = false;
		
		if ( collidedWithPacMan == false )
		{
			if ( CollideWithDynamicBox( LogicsManager.Instance.GetLogics().pPacman.transform.position ) == true )
			{
				bDestroyedMe = OnCollidedWithPacman();
			}
		}
		
		return bDestroyedMe;
	}
	public virtual bool OnCollidedWithGhost( Ghost pGhost )
	{
		eCollidedWithGhost = pGhost.ghostId;
		bool bDestroyedMe = false;
		return bDestroyedMe;
	}
	/// <summary>
	/// Only the first colliding ghost is remembered; eCollidedWithGhost stays set, so later ghosts
	/// are ignored.
	/// </summary>
	public bool CheckDynamicCollisionsWithGhost( Ghost pGhost )
	{
		bool bDestroyedMe = false;
		
		if ( eCollidedWithGhost == EGhostID.NULL )
		{
			if ( CollideWithDynamicBox( pGhost.transform.position ) == true )
			{
				bDestroyedMe = OnCollidedWithGhost( pGhost );
			}
		}
		
		return bDestroyedMe;
	}
	
	/// <summary>
	/// Tests whether a point lies inside a square of side dynamicBoxColliderSize centred at
	/// position plus offset, with edges included. Example: position (3,4), offset (0,0.5) and size
	/// 1 give x in [2.5,3.5] and y in [4,5], so (3.5,4.2) collides. Objects marked for destruction
	/// never collide.
	/// </summary>
	private bool CollideWithDynamicBox( Vector2 theOtherPosition )
	{
		bool bCollision = false;
		
		if ( markedToDestroy == false )
		{
			Vector2 selfPosition = transform.position;
			float selfLeft =  selfPosition.x + dynamicBoxColliderOffset.x - 0.5f * dynamicBoxColliderSize;
			float selfRight =  selfPosition.x + dynamicBoxColliderOffset.x + 0.5f * dynamicBoxColliderSize;
			float selfBottom =  selfPosition.y + dynamicBoxColliderOffset.y - 0.5f * dynamicBoxColliderSize;
			float selfTop =  selfPosition.y + dynamicBoxColliderOffset.y + 0.5f * dynamicBoxColliderSize;
			if ( theOtherPosition.x >= selfLeft && theOtherPosition.x <= selfRight && 
			     theOtherPosition.y >= selfBottom && theOtherPosition.y <= selfTop)
			{
				bCollision = true;
			}
		}
		
		return bCollision;
	}
	
	
	
	/// <summary>
	/// Keeps z, recomputes crtTileId from the new x and y, and notifies the entered cell only for
	/// moving objects whose cell changed.
	/// </summary>
	public virtual void SetPosition( float x, float y  )
	{
		transform.position = new Vector3( x, y, transform.position.z );
		
		int prevTileId = crtTileId;
		crtTileId = LogicsManager.Instance.GetLogics().pStageMaze.GetCellAtPosition( transform.position.x, transform.position.y );
		
		if ( isMoving && crtTileId != prevTileId )
		{
			OnChangedCurrentCell();
		}
	}
	public virtual void SetPosition( Vector2 pos  )
	{
		SetPosition( pos.x, pos.y );
	}
	
	/// <summary>
	/// Links the object to the cell and centres it there; OnDestroyedMe later undoes the link using
	/// parentMapCellId.
	/// </summary>
	public void SetAsContentToMapCell( int mapCellIdx )
	{
		parentMapCellId = mapCellIdx;
		SetPosition( LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[mapCellIdx].tileCenterPosition );
		LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[mapCellIdx].AddContent( this );
	}
	
	/// <summary>
	/// A positive, non-negligible time starts the countdown; zero, negative or near-zero values
	/// turn it off.
	/// </summary>
	protected void SetAutodestroyTimer( float fAutodestroyTime )
	{			
		autodestroyTimer = fAutodestroyTime;	
		if ( autodestroyTimer > 0.0f && ! Utils.AreFloatsEqual( autodestroyTimer, 0.0f ) )
		{
			disableAutodestroyOnTimer = false;
		}
		else
		{
			disableAutodestroyOnTimer = true;
		}
	}
	public void SetStunEffect( bool bNewValue )
	{
		stunEffect = bNewValue;
	}
	
	/// <summary>
	/// Previous position and tile are saved first so the Pacman check can cover the path between
	/// them; the step is speed times fStepDeltaTime, e.g. 4 times 0.05 gives 0.2 units.
	/// </summary>
	private void MovingStepUpdate( float fStepDeltaTime, float fRealStepDeltaTime )
	{
		Vector2 crtPos = transform.position;
		previousPos = crtPos;
		previousTileId = crtTileId;
		
		if ( Utils.AreVector2Equal( crtPos, targetPoint ) == false )
		{
			float deltaMove = GetCurrentSpeed() * fStepDeltaTime;
			Vector2 oldPos = crtPos;
			Vector2 newPos = crtPos;
			newPos.x += crtDirection.x * deltaMove;
			newPos.y += crtDirection.y * deltaMove;
			
			SetPosition( newPos );
			
			// Landing exactly on the target or crossing it on either axis both count as arrival,
			// so a long step cannot skip past; the object is not snapped here.
			if ( Utils.AreVector2Equal( newPos, targetPoint ) == true )
			{
				OnReachedTargetPoint();
			}
			else if ( Utils.AreFloatsOnSameSideOfTest( oldPos.x, newPos.x, targetPoint.x ) == false ||
					  Utils.AreFloatsOnSameSideOfTest( oldPos.y, newPos.y, targetPoint.y ) == false )
			{
				OnReachedTargetPoint();
			}
		}
		else
		{
			// Already sitting on the target, e.g. just placed there, picks a new target
			// immediately.
			OnReachedTargetPoint();
		}

//		notify Pacman
		if ( LogicsManager.Instance.GetLogics().pPacman.CanCollideWithMovingObjects() == true && 
		     LogicsManager.Instance.GetLogics().pPacman.CanEat(this.type) == true )
		{
			// Checked only when Pacman accepts moving objects and can eat this type; the maze
			// tests the path from the previous to the current position and tile.
			bool collidedWithPacman = LogicsManager.Instance.GetLogics().pStageMaze.CheckCollisionWithPacman( crtTileId, previousTileId,
															 transform.position, previousPos );
			if ( collidedWithPacman )
			{
				OnCollidedWithPacman();
			}
		}
	}	
	
	/// <summary>
	/// Base speed is 0, so a base object marked as moving never advances; subclasses supply the
	/// speed.
	/// </summary>
	public virtual float GetCurrentSpeed()
	{
		return 0.0f;
	}
	
	/// <summary>
	/// A tile id of -1 notifies no cell.
	/// </summary>
	private void OnChangedCurrentCell()
	{
		//set we are entering a new cell
		if ( crtTileId != -1 )
		{
			LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[crtTileId].OnMovingInteractiveObjectEnteredMe(this);
		}	
	}
	
	public void SetTargetPoint( Vector2 point )
	{
		targetPoint = point;
	}
	public void SetDirection( DirectionVector2 direction )
	{
		crtDirection = direction;
	}
	
	/// <summary>
	/// True makes the object wander at random; overrides returning false steer it toward
	/// GetWantedTargetToReach.
	/// </summary>
	public virtual bool UseNewRandomTargetPoint()
	{
		return true;
	}
	private void OnReachedTargetPoint()
	{
		if ( UseNewRandomTargetPoint() == true )
		{
			SetNewRandomTargetPoint();
		}
		else
		{
			SetNewWantedTargetPoint();	
		}
	}
	
	protected void SetNewWantedTargetPoint()
	{
		Vector2 targetToReach = GetWantedTargetToReach();
		
		DirectionVector2 newDirection = DirectionVector2.zero;
		Vector2 newTargetPos = Vector2.zero;
		CalculateNewDirectionAndTarget( targetToReach, ref newDirection, ref newTargetPos );
		
		SetNewDirectionAndTarget( newDirection, newTargetPos );
	}
	/// <summary>
	/// Starts at a random direction and tries up to four clockwise, skipping the reverse of the
	/// current direction unless considerOppositeDirection is set; the first passable one wins,
	/// otherwise the object turns back with the turn check off.
	/// </summary>
	private void SetNewRandomTargetPoint()
	{
		Vector2 newTargetPos = transform.position;
		DirectionVector2 newDirection = DirectionVector2.GetRandomDirection();
		
		for ( int i = 0; i < 4; ++i )
		{			
			if ( considerOppositeDirection == true || newDirection != ( -1 * crtDirection ) )
			{			
				if ( CanMoveToDirection( newDirection, ref newTargetPos, true ) == true )
				{
					SetNewDirectionAndTarget( newDirection, newTargetPos );						
					return;
				}
			}
			
			newDirection = DirectionVector2.GetNextDirection_Clockwise( newDirection );
		}
		
		newDirection = -1 * crtDirection;
		CanMoveToDirection( newDirection, ref newTargetPos, false );
		SetNewDirectionAndTarget( newDirection, newTargetPos );			
	}
	
	/// <summary>
	/// Base target is the origin; subclasses override it with their goal.
	/// </summary>
	public virtual Vector2 GetWantedTargetToReach() { return Vector2.zero; }
	/// <summary>
	/// Greedy choice over GhostMoveState_InMaze.m_directionsOrder. Each allowed, passable direction
	/// scores its target's squared distance to targetToReach, while directions already taken from
	/// this tile score 666666 plus their index, so they lose to any fresh one. A minSqrDist of -1
	/// means nothing has been chosen yet, and a later direction must score strictly lower, so ties
	/// go to the earlier entry. Example: scores 9 and 4 pick 4, but if the 4 direction was already
	/// tracked, 9 wins.
	/// </summary>
	private void CalculateNewDirectionAndTarget( Vector2 targetToReach, ref DirectionVector2 newDirection, ref Vector2 newTargetPos )
	{
		float minSqrDist = -1;
		float fSqrDist = -1;
		const float fSqrBigDistance = 666666.0f;
		
		Vector2 possibleNewTargetPos = Vector2.zero;		
		for ( int i = 0; i < GhostMoveState_InMaze.m_directionsOrder.Length; ++i )
		{
			if ( considerOppositeDirection == true || GhostMoveState_InMaze.m_directionsOrder[i] != ( -1 * crtDirection ) )
			{			
				if ( CanMoveToDirection( GhostMoveState_InMaze.m_directionsOrder[i], ref possibleNewTargetPos, true ) == true )
				{
					if ( IsLowPriorityDirection( GhostMoveState_InMaze.m_directionsOrder[i] ) == true )
					{
						fSqrDist = fSqrBigDistance + (float)i;
					}
					else
					{
						fSqrDist = Vector2.SqrMagnitude( possibleNewTargetPos - targetToReach );
					}
					
					if ( minSqrDist  < -0.01f || fSqrDist < minSqrDist - Mathf.Epsilon)
					{
						minSqrDist = fSqrDist;
						newTargetPos = possibleNewTargetPos;
						newDirection = GhostMoveState_InMaze.m_directionsOrder[i];
					}
				}
			}
		}
		
		// fSqrDist still holds the score of the last passable direction checked, not the minimum;
		// if that one was low priority, reversing is disallowed again.
		if ( fSqrDist >= fSqrBigDistance )
		{
			considerOppositeDirection = false;
		}
		
		// No passable direction was found, so the object reverses with the turn check off.
		if ( minSqrDist < -0.01f ) 
		{
			//end of road. return back the way it came
			newDirection = -1 * crtDirection;
			CanMoveToDirection( newDirection, ref newTargetPos, false );
		}
		
		
		//keep track on which direction was taken
		UpdateTrackMovement( newDirection );
	}
	/// <summary>
	/// On a turn the object is first snapped to the old target, which removes any overshoot so the
	/// new direction starts there; keeping the same direction keeps the overshoot.
	/// </summary>
	private void SetNewDirectionAndTarget( DirectionVector2 newDir, Vector2 newTargetPoint )
	{
		if ( newDir != this.crtDirection )
		{
			SetPosition( this.targetPoint );
		}
		
		SetDirection( newDir );
		SetTargetPoint( newTargetPoint );
	}

	/// <summary>
	/// The neighbour is found by moving -dir.y rows and dir.x columns, since positive y is up.
	/// There are three cases: inside a tunnel (crtTileId -1), a neighbour inside the maze, or
	/// stepping off the map edge.
	/// </summary>
	private bool CanMoveToDirection( DirectionVector2 dir, ref Vector2 finalePos, bool bCheckTurnRestriction )
	{
		int newCellTileId = Logics.GetGameplayDataManager().GetStageMazeData().GetTileIdx_AddRowColumn( crtTileId, -1 * dir.y, dir.x );
		
		if ( crtTileId == -1 ) //we are in the tunel
		{
			Transform pMeTransform = transform;
			ECanMoveToDirectionInTunnel eInTunnel = LogicsManager.Instance.GetLogics().pStageMaze.CanMoveToDirection_InTunnel( dir, ref finalePos, ref pMeTransform );
			// Both TowardsMap and AwayFromMap aim at the map position computed from the tunnel;
			// AwayFromMap first teleports, applying SetPosition only if the position actually
			// changed, and any result but FALSE counts as movable.
			if ( eInTunnel == ECanMoveToDirectionInTunnel.TowardsMap || eInTunnel == ECanMoveToDirectionInTunnel.AwayFromMap )
			{
				
//				set me to tunnel limit
				if ( eInTunnel == ECanMoveToDirectionInTunnel.AwayFromMap )
				{
					Vector2 newPos = LogicsManager.Instance.GetLogics().pStageMaze.TunnerTeleport( ref pMeTransform );
					if ( Utils.AreFloatsEqual( newPos.x, pMeTransform.position.x ) == false ||
						Utils.AreFloatsEqual( newPos.y, pMeTransform.position.y ) == false )
					{
						this.SetPosition( newPos );
					}
				}
				
				finalePos = LogicsManager.Instance.GetLogics().pStageMaze.CalculatePosInMapFromTunel( ref pMeTransform ); //assuming you can move into the specific tile
			}
			
			return ( eInTunnel != ECanMoveToDirectionInTunnel.FALSE );
		}
		else if ( newCellTileId != -1 ) //not out of bounds
		{
			if ( LogicsManager.Instance.GetLogics().pStageMaze.CanMoveToTile( newCellTileId ) == true )
			{
				finalePos = LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[newCellTileId].tileCenterPosition;
				return true;
			}
		}
		else //we are at an exit
		{
			// Off the map edge the target is placed the tunnel length beyond the current tile
			// centre, e.g. centre (0,5) moving left with length 3 gives (-3,5).
			finalePos = LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[crtTileId].tileCenterPosition + dir * Logics.GetGameplayDataManager().GetTunnelLength();
			return true;
		}
		
		return false;
	}
	
	
	/// <summary>
	/// Portals 1 to 3 share one tutorial entry; types not listed map to NONE.
	/// </summary>
	public ETutorialType GetTutorialType()
	{
		ETutorialType eTutorialType = ETutorialType.NONE;
		
		switch ( type )
		{
			case EInteractiveObjectType.MOVING_FRUIT: 				eTutorialType = ETutorialType.MOVING_FRUIT;			break;
			case EInteractiveObjectType.MOVING_BAD_FRUIT: 			eTutorialType = ETutorialType.MOVING_BAD_FRUIT;		break;
			case EInteractiveObjectType.HIDING_PLACE: 				eTutorialType = ETutorialType.HIDING_PLACE;			break;
			case EInteractiveObjectType.FIRE__STATIC_BLUE_GHOSTS: 	eTutorialType = ETutorialType.FIRE__STATIC_BLUE_GHOSTS;	break;
			case EInteractiveObjectType.FIRE__STATIC_BLUE_GHOSTS_ON_OFF: 	eTutorialType = ETutorialType.FIRE__STATIC_BLUE_GHOSTS_ON_OFF;	break;
			case EInteractiveObjectType.FIRE__STATIC_KILL_GHOSTS_ON_OFF: 	eTutorialType = ETutorialType.FIRE__STATIC_KILL_GHOSTS_ON_OFF;	break;
			case EInteractiveObjectType.FIRE__MOVING_BLUE_GHOSTS: 	eTutorialType = ETutorialType.FIRE__MOVING_BLUE_GHOSTS;	break;
			case EInteractiveObjectType.SPEED_BUMP: 				eTutorialType = ETutorialType.SPEED_BUMP;			break;
			case EInteractiveObjectType.SPEED_HIGH: 				eTutorialType = ETutorialType.SPEED_HIGH;			break;
			case EInteractiveObjectType.PORTAL_1:
			case EInteractiveObjectType.PORTAL_2:
			case EInteractiveObjectType.PORTAL_3:  					eTutorialType = ETutorialType.PORTAL;				break;
			case EInteractiveObjectType.VORTEX: 						eTutorialType = ETutorialType.VORTEX;				break;
		}
		return eTutorialType;
	}
	/// <summary>
	/// Most types try their tutorial when added, but FIRE__MOVING_BLUE_GHOSTS tries only on a later
	/// call with false; it shows only when the type has a tutorial that the progress manager
	/// reports as active.
	/// </summary>
	public void TryToShowTutorial( bool bOnAddObject )
	{
		if ( ( bOnAddObject == true && type != EInteractiveObjectType.FIRE__MOVING_BLUE_GHOSTS ) ||
				( bOnAddObject == false && type == EInteractiveObjectType.FIRE__MOVING_BLUE_GHOSTS ) )
		{
			ETutorialType eType = GetTutorialType();
			if ( eType != ETutorialType.NONE && PlayerProgressManager.IsTutorialEntityActive( eType ) == true )
			{
				TutorialGameplayVariationPopupMenu.Show( eType );
			}
		}	
	}
}
