/*
 * A maze ghost component that keeps all of its changing state in one GhostRMSData object, reached
 * through pass-through properties, so PrepareForSave and LoadFromSave can store and restore that
 * state in one piece. Init must run first: it reads speeds and pellet thresholds from the gameplay
 * data manager, places the ghost and creates one move-state object for each EMovingStateTypes
 * slot. Each tick, StepUpdate counts down the vortex, frightened and mine timers, moves the ghost
 * along crtDirection toward targetPoint, passes arrival to the current move state through
 * OnReachedTargetPoint, and checks for a collision with the pacman. ChangeState, SetDirection and
 * SetFrightenedColor redraw the body, stroke, eye and goal sprites through UpdateFrameAnim, and
 * SetZOrder keeps their sorting orders in line with the state.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ghost : MonoBehaviour {
	/// <summary>
	/// Behaviour state of the ghost, separate from where it is moving (EMovingStateTypes). NORMAL
	/// is the only state that kills the pacman on contact, and DEAD is the only state that turns on
	/// per-tile movement tracking in ChangeState.
	/// </summary>
	public enum EState { 
		NORMAL, 
		FRIGHTENED, 
		FRIGHTENED_PARROT,
		FRIGHTENED_FIRE,
		FRIGHTENED_FIRE_KILL,
		FRIGHTENED_KILLED_BY_SPELL,
		FRIGHTENED_KILLED_BY_MINE,
		DEAD
	};
	
	/// <summary>
	/// The values double as indexes into m_movingStates, so IN_MAZE must stay at 0 and the entries
	/// must stay contiguous. MAX gives the array size, and NULL (-1) means no move state is active,
	/// which SetCurrentMovingState checks before calling EndState or StartState.
	/// </summary>
	public enum EMovingStateTypes
	{
		NULL = -1,
		IN_MAZE = 0,
		WAIT_IN_NEST,
		EXIT_NEST,
		ENTER_NEST,
		MAX
	}
	
	/// <summary>
	/// The order must match the four eye frames from GHOST_EYE_ANIM_FRAME_MOVE_DOWN and from
	/// GHOST_EYE_ANIM_FRAME_DEAD_DOWN, because UpdateFrameAnim adds ghostDirection to those first
	/// frames. For example, GHOST_RIGHT (2) plus MOVE_DOWN gives MOVE_RIGHT.
	/// </summary>
	public enum EGhostDirection { GHOST_DOWN = 0, GHOST_LEFT, GHOST_RIGHT, GHOST_UP };

	public enum EFrightenedColor { BLUE = 0, WHITE };
	
	/// <summary>
	/// Each value is an index into m_arrAnimFrames. Paired _1/_2 frames are chosen by adding 0 or 1
	/// (crtWhiteFrame) to the _1 value, so every pair must stay adjacent and in this order.
	/// </summary>
	public enum EGhostAnimFrames
	{ // sync with m_arrAnimFrames
		GHOST_ANIM_FRAME_MOVE_1 = 0,
		GHOST_ANIM_FRAME_MOVE_2,
		GHOST_ANIM_FRAME_FRIGHTENED_BLUE_1,
		GHOST_ANIM_FRAME_FRIGHTENED_BLUE_2,
		GHOST_ANIM_FRAME_FRIGHTENED_WHITE_1,
		GHOST_ANIM_FRAME_FRIGHTENED_WHITE_2,
		GHOST_ANIM_FRAME_FRIGHTENED_STROKE_1,
		GHOST_ANIM_FRAME_FRIGHTENED_STROKE_2,
		GHOST_EYE_ANIM_FRAME_MOVE_DOWN,
		GHOST_EYE_ANIM_FRAME_MOVE_LEFT,
		GHOST_EYE_ANIM_FRAME_MOVE_RIGHT,
		GHOST_EYE_ANIM_FRAME_MOVE_UP,
		GHOST_EYE_ANIM_FRAME_FRIGHTENED_BLUE,
		GHOST_EYE_ANIM_FRAME_FRIGHTENED_WHITE,
		GHOST_EYE_ANIM_FRAME_DEAD_DOWN,
		GHOST_EYE_ANIM_FRAME_DEAD_LEFT,
		GHOST_EYE_ANIM_FRAME_DEAD_RIGHT,
		GHOST_EYE_ANIM_FRAME_DEAD_UP,
		GHOST_EYE_ANIM_FRAME_ZEUS_GLITCH,
		GHOST_GOAL_ANIM_FRAME_EAT_ME,
		GHOST_GOAL_ANIM_FRAME_DON_T_EAT_ME,
		GHOST_ANIM_COUNT
	};

	
	// public
	public SpriteRenderer			m_pSpriteRenderer;
	/// <summary>
	/// Outline layer drawn around the body. It is made visible only in panic colouring, and
	/// otherwise set to Color.clear.
	/// </summary>
	public SpriteRenderer			m_pStrokeSpriteRenderer;
	public SpriteRenderer			m_pEyeSpriteRenderer;
	/// <summary>
	/// Shows the saga-mode EAT_ME / DON_T_EAT_ME marker. It is hidden by a clear colour rather than
	/// disabled.
	/// </summary>
	public SpriteRenderer			m_pGoalSpriteRenderer;
	
	/// <summary>
	/// Activated together with its Animator while stunEffect is set, and deactivated otherwise, in
	/// UpdateFrameAnim.
	/// </summary>
	public GameObject				m_pZeusStunEffectObj;
	public SpriteRenderer			m_pZeusGlitchOutlineSpriteRenderer;
	public SpriteRenderer			m_pZeusGlitchMaskSpriteRenderer;
			
	/// <summary>
	/// Its alpha is changed in place by UpdateFrameAnim (forced to 1 for panic, then scaled by the
	/// vortex fade), so the value set in the Inspector keeps only its RGB.
	/// </summary>
	public Color 					m_pStrokeColor = Color.clear;
	
	public Color 					m_pZeusGlitchOutlineColor = Color.clear;
	
	// sync with EGhostAnimFrames (association between EGhostAnimFrames and sprite)
	[Tooltip("sync with EGhostAnimFrames (association between EGhostAnimFrames and sprite)")]
	public List<Sprite>				m_arrAnimFrames = new List<Sprite>();
	
	/// <summary>
	/// Holds every value that is saved and restored. All the properties below read and write
	/// straight through to it, so when LoadFromSave replaces this reference, the whole ghost state
	/// changes at once.
	/// </summary>
	[HideInInspector]
	public GhostRMSData				m_pGhostRMSData = new GhostRMSData();
	
	/// <summary>
	/// One move-state object per EMovingStateTypes index. It is filled in Init, and
	/// OnReachedTargetPoint and SetCurrentMovingState index it with crtMovingStateType.
	/// </summary>
	public GhostMoveState[]			m_movingStates = new GhostMoveState[(int)EMovingStateTypes.MAX];
	
	public int uniqueID{
		get{return m_pGhostRMSData.m_nUniqueID;}
		set{m_pGhostRMSData.m_nUniqueID = value;}
	}
	
	public EGhostID ghostId{
		get{return m_pGhostRMSData.m_ghostId;}
		set{m_pGhostRMSData.m_ghostId = value;}
	}
	
	/// <summary>
	/// Stored as an int so it can be added directly to eye frame indexes. It is set only through
	/// SetDirection, from crtDirection.
	/// </summary>
	public int ghostDirection{
		get{return m_pGhostRMSData.m_nGhostDirection;}
		set{m_pGhostRMSData.m_nGhostDirection = value;}
	}
	
	public EFrightenedColor frightenedColor{
		get{return m_pGhostRMSData.m_FrightenedColor;}
		set{m_pGhostRMSData.m_FrightenedColor = value;}
	}
	
	public EGamplayZOrderType eZOrder{
		get{return m_pGhostRMSData.m_eZOrder;}
		set{m_pGhostRMSData.m_eZOrder = value;}
	}
	
	/// <summary>
	/// Counts down between blue/white toggles during the blink phase. Zero or less means the next
	/// check toggles the colour.
	/// </summary>
	public float blueWhiteTimer{
		get{return m_pGhostRMSData.m_nBlueWhiteTimer;}
		set{m_pGhostRMSData.m_nBlueWhiteTimer = value;}
	}

	public float frightenedParrotTimer{
		get{return m_pGhostRMSData.m_fFrightenedParrotTimer;}
		set{m_pGhostRMSData.m_fFrightenedParrotTimer = value;}
	}
	
	public float frightenedFireTimer{
		get{return m_pGhostRMSData.m_fFrightenedFireTimer;}
		set{m_pGhostRMSData.m_fFrightenedFireTimer = value;}
	}
	
	public float killedByMineAnimationTimer{
		get{return m_pGhostRMSData.m_fKilledByMineAnimationTimer;}
		set{m_pGhostRMSData.m_fKilledByMineAnimationTimer = value;}
	}
	
	public bool stunEffect{
		get{return m_pGhostRMSData.m_bStunEffect;}
		set{m_pGhostRMSData.m_bStunEffect = value;}
	}
	
	public EState crtState{
		get{return m_pGhostRMSData.m_crtState;}
		set{m_pGhostRMSData.m_crtState = value;}
	}
	
	public Vector2 positionStart{
		get{return m_pGhostRMSData.m_positionStart;}
		set{m_pGhostRMSData.m_positionStart = value;}
	}
	
	public Vector2 positionInNest{
		get{return m_pGhostRMSData.m_positionInNest;}
		set{m_pGhostRMSData.m_positionInNest = value;}
	}
	
	public int crtCellId{
		get{return m_pGhostRMSData.m_crtCellId;}
		set{m_pGhostRMSData.m_crtCellId = value;}
	}
	
	public Vector2 targetPoint{
		get{return m_pGhostRMSData.m_targetPoint;}
		set{m_pGhostRMSData.m_targetPoint = value;}
	}
	
	public DirectionVector2 crtDirection{
		get{return m_pGhostRMSData.m_crtDirection;}
		set{m_pGhostRMSData.m_crtDirection = value;}
	}
	
	public bool shouldChangeDirection{
		get{return m_pGhostRMSData.m_shouldChangeDirection;}
		set{m_pGhostRMSData.m_shouldChangeDirection = value;}
	}
	
	public Vector2 previousPos{
		get{return m_pGhostRMSData.m_previousPos;}
		set{m_pGhostRMSData.m_previousPos = value;}
	}
	
	public int previousCellId{
		get{return m_pGhostRMSData.m_previousCellId;}
		set{m_pGhostRMSData.m_previousCellId = value;}
	}
	
	public int attackedBySpellID{
		get{return m_pGhostRMSData.m_nAttackedBySpellID;}
		set{m_pGhostRMSData.m_nAttackedBySpellID = value;}
	}
	
	public bool freezePosition{
		get{return m_pGhostRMSData.m_bFreezePosition;}
		set{m_pGhostRMSData.m_bFreezePosition = value;}
	}
	
	public float fUsingVortexRemainingTime{
		get{return m_pGhostRMSData.m_fUsingVortexRemainingTime;}
		set{m_pGhostRMSData.m_fUsingVortexRemainingTime = value;}
	}
	
	public ETeleportState eUsingVortexState{
		get{return m_pGhostRMSData.m_eUsingVortexState;}
		set{m_pGhostRMSData.m_eUsingVortexState = value;}
	}
	
	public List<Vector2> enterNestRoadPosList{
		get{return m_pGhostRMSData.m_enterNestRoadPosList;}
		set{m_pGhostRMSData.m_enterNestRoadPosList = value;}
	}
	
	public int nestExitCounter{
		get{return m_pGhostRMSData.m_nestExitCounter;}
		set{m_pGhostRMSData.m_nestExitCounter = value;}
	}
	
	public bool nestExitCounterEnabled{
		get{return m_pGhostRMSData.m_nestExitCounterEnabled;}
		set{m_pGhostRMSData.m_nestExitCounterEnabled = value;}
	}
	
	public GhostSpeedUpNotEatenPelletsCounterData speedUpData{
		get{return m_pGhostRMSData.m_speedUpData;}
		set{m_pGhostRMSData.m_speedUpData = value;}
	}
	
	public bool isInSpeedUp{
		get{return m_pGhostRMSData.m_isInSpeedUp;}
		set{m_pGhostRMSData.m_isInSpeedUp = value;}
	}
	
	public float speedUpSpeed{
		get{return m_pGhostRMSData.m_fSpeedUpSpeed;}
		set{m_pGhostRMSData.m_fSpeedUpSpeed = value;}
	}
	
	public float speedNormal{
		get{return m_pGhostRMSData.m_fSpeedNormal;}
		set{m_pGhostRMSData.m_fSpeedNormal = value;}
	}
	
	public float speedFrightened{
		get{return m_pGhostRMSData.m_fSpeedFrightened;}
		set{m_pGhostRMSData.m_fSpeedFrightened = value;}
	}
	
	public float speedOnASpeedSlowTile{
		get{return m_pGhostRMSData.m_fSpeedOnASpeedSlowTile;}
		set{m_pGhostRMSData.m_fSpeedOnASpeedSlowTile = value;}
	}
	
	public float speedOnASpeedUpTile{
		get{return m_pGhostRMSData.m_fSpeedOnASpeedUpTile;}
		set{m_pGhostRMSData.m_fSpeedOnASpeedUpTile = value;}
	}
	
	public float speedDead{
		get{return m_pGhostRMSData.m_fSpeedDead;}
		set{m_pGhostRMSData.m_fSpeedDead = value;}
	}
	
	public float speedInNest{
		get{return m_pGhostRMSData.m_fSpeedInNest;}
		set{m_pGhostRMSData.m_fSpeedInNest = value;}
	}
	
	public EMovingStateTypes crtMovingStateType{
		get{return m_pGhostRMSData.m_crtMovingStateType;}
		set{m_pGhostRMSData.m_crtMovingStateType = value;}
	}
	
	/// <summary>
	/// Turned on only while DEAD (see ChangeState). While it is on, arrTrackMovementPerTile records
	/// which directions were already taken from each tile.
	/// </summary>
	private bool enableTrackMovement{
		get{return m_pGhostRMSData.m_bEnableTrackMovement;}
		set{m_pGhostRMSData.m_bEnableTrackMovement = value;}
	}
	
	/// <summary>
	/// One bitmask per maze tile, indexed by cell id, with bit n set when direction type n was used
	/// from that tile.
	/// </summary>
	private int[]	arrTrackMovementPerTile{
		get{return m_pGhostRMSData.m_arrTrackMovementPerTile;}
		set{m_pGhostRMSData.m_arrTrackMovementPerTile = value;}
	}
	
	/// <summary>
	/// The array is allocated once, with width*height entries, the first time tracking is enabled,
	/// and it is zeroed on every enable, so each new DEAD phase starts with no history. Disabling
	/// leaves the array and its contents in place.
	/// </summary>
	private void	SetTrackMovement(bool bEnable){
		enableTrackMovement = bEnable;
		if(enableTrackMovement){
			if(arrTrackMovementPerTile == null){
				StageMazeData stageMazeData = Logics.GetGameplayDataManager().GetStageMazeData();
				int arrayLenght = stageMazeData.m_nWidth * stageMazeData.m_nHeight;
				arrTrackMovementPerTile = new int[arrayLenght];
			}
			
			for(int pos=0;pos<arrTrackMovementPerTile.Length;pos++){
				arrTrackMovementPerTile[pos] = 0;
			}
		}
	}
	
	/// <summary>
	/// The guard ignores calls when tracking is off, when the ghost is off the grid (cell -1), or
	/// when the cell lies outside the array. For example, taking direction type 2 from cell 40 ORs
	/// 1&lt;&lt;2 = 4 into entry 40.
	/// </summary>
	public void UpdateTrackMovement(DirectionVector2 newDirection)
	{
		if(enableTrackMovement && crtCellId >=0 && arrTrackMovementPerTile != null && arrTrackMovementPerTile.Length>crtCellId)
		{
			// set info
			int direction = (int)DirectionVector2.GetDirectionType_FromVector2(newDirection);
			arrTrackMovementPerTile[crtCellId] |= (1 << direction);
		}
	}
	
	/// <summary>
	/// Reads the same bit that UpdateTrackMovement sets. Continuing the example, direction type 2
	/// from cell 40 now returns true because entry 40 holds 4. It returns false whenever tracking
	/// is off or the cell is invalid, so callers see every direction as normal priority.
	/// </summary>
	public bool IsLowPriorityDirection(DirectionVector2 newDirection)
	{
		if(enableTrackMovement && crtCellId >=0 && arrTrackMovementPerTile != null && arrTrackMovementPerTile.Length>crtCellId)
		{
			int direction = (int)DirectionVector2.GetDirectionType_FromVector2(newDirection);
			return ((arrTrackMovementPerTile[crtCellId] & (1 << direction)) != 0);
		}
		return false;
	}
	
	/// <summary>
	/// Needs the gameplay data manager and stage maze to be ready, because it reads speeds, pellet
	/// counters and tile positions from them. Subclasses supply the start and nest positions
	/// through the virtual Calculate methods.
	/// </summary>
	public virtual void Init(GhostData pGhostData, int nUniqueID)
	{
		uniqueID = nUniqueID;
		
		SetZOrder(true);
		
		ghostId = pGhostData.m_eGhostId;
		// -1 means no spell is holding the ghost, and GetCurrentSpeed tests for this value.
		attackedBySpellID = -1;
		
		enableTrackMovement = false;
		
		fUsingVortexRemainingTime = 0.0f;
		eUsingVortexState = ETeleportState.NONE;
		
		speedNormal = Logics.GetGameplayDataManager().GetGhostSpeedNormal();
		speedFrightened = Logics.GetGameplayDataManager().GetGhostSpeedFrightened();
		speedOnASpeedSlowTile = Logics.GetGameplayDataManager().GetGhostSpeedOnASpeedSlowTile();
		speedOnASpeedUpTile = Logics.GetGameplayDataManager().GetGhostSpeedOnASpeedUpTile();
		speedDead = Logics.GetGameplayDataManager().GetGhostSpeedDead();
		speedInNest = Logics.GetGameplayDataManager().GetGhostSpeedInNest();
		
		// When no entry matches this ghost id, nestExitCounter keeps its previous value.
		GhostNestExitPelletsCounterData nestExitData = Logics.GetGameplayDataManager().GetGhostNestExitPelletsCounterList().Find(x => x.m_eGhostId == ghostId);
		if(nestExitData != null){
			nestExitCounter = nestExitData.m_nNbOfPelletsForExit;
		}
		
		// The per-ghost speed-up entries are overwritten with global thresholds: entry 0 takes the
		// first remaining-pellets flag and every later entry takes the second flag. The list
		// element is changed in place, so every ghost that shares this data object sees the same
		// values.
		speedUpData = Logics.GetGameplayDataManager().GetGhostSpeedUpNotEatenPelletsCounterList().Find(x => x.m_eGhostId == ghostId);
		if(speedUpData != null && speedUpData.m_arrSpeedUpDataList != null){
			for(int i=0; i<speedUpData.m_arrSpeedUpDataList.Length; ++i){
				if(i == 0){
					speedUpData.m_arrSpeedUpDataList[i].m_nNbOfNotEatenPellets = Logics.GetGameplayDataManager().GetRemainingPelletsFirstDiffFlag();
				}else{
					speedUpData.m_arrSpeedUpDataList[i].m_nNbOfNotEatenPellets = Logics.GetGameplayDataManager().GetRemainingPelletsSecondDiffFlag();
				}
			}
		}
		isInSpeedUp = false;
		
		// Builds the two waypoints used to go back into the nest, so it must run after the maze
		// tiles exist.
		CreateEnterNestRoadPositions();
		
		CalculateStartPosition();
		CalculateInNestPosition();
		transform.position = new Vector3(positionStart.x, positionStart.y, 0);
		transform.localScale = Vector3.one;
		
		positionInNest = transform.position;
		
		targetPoint = transform.position;
		
		// The array is cleared first, then all four slots are filled, before the second loop calls
		// Init on every slot. That loop would throw if a slot were left null.
		for (int movingStateIndex = 0; movingStateIndex < (int)EMovingStateTypes.MAX; ++movingStateIndex) {
			m_movingStates[movingStateIndex] = null;
		}
				
		m_movingStates[(int)EMovingStateTypes.IN_MAZE] = new GhostMoveState_InMaze();
		m_movingStates[(int)EMovingStateTypes.WAIT_IN_NEST] = new GhostMoveState_WaitInNest();
		m_movingStates[(int)EMovingStateTypes.EXIT_NEST] = new GhostMoveState_ExitNest();
		m_movingStates[(int)EMovingStateTypes.ENTER_NEST] = new GhostMoveState_EnterNest();
		
		
		for (int movingStateIndex = 0; movingStateIndex < (int)EMovingStateTypes.MAX; ++movingStateIndex) {
			m_movingStates[movingStateIndex].Init(this);
		}
		
		// Sets the sprites for the starting state right away, so the ghost is not drawn with stale
		// frames until its first animation tick.
		UpdateFrameAnim();
	}
	
	/// <summary>
	/// Copies the transform position into the data object and rebuilds the move-state save array
	/// with one slot per index, leaving null where no move state exists. The returned object is the
	/// live data reference, not a copy.
	/// </summary>
	public GhostRMSData PrepareForSave(){
		
		m_pGhostRMSData.POSITION = transform.position;
		m_pGhostRMSData.m_arrGhostMoveStateRMSData = new GhostMoveStateRMSData[(int)EMovingStateTypes.MAX];
		for (int movingStateIndex = 0; movingStateIndex < (int)EMovingStateTypes.MAX; ++movingStateIndex) {
			if(m_movingStates[movingStateIndex] != null){
				m_pGhostRMSData.m_arrGhostMoveStateRMSData[movingStateIndex] = m_movingStates[movingStateIndex].PrepareForSave();
			}else{
				m_pGhostRMSData.m_arrGhostMoveStateRMSData[movingStateIndex] = null;
			}
		}
		
		return m_pGhostRMSData;
	}
	
	/// <summary>
	/// The incoming object replaces the current one entirely, so every property reads from it
	/// afterwards. Move states are restored only when the saved array has exactly MAX entries, and
	/// only into states that Init already created, which means Init has to be called before
	/// loading.
	/// </summary>
	public void LoadFromSave(GhostRMSData pGhostRMSData){
		
		m_pGhostRMSData = pGhostRMSData;
		
		transform.position = m_pGhostRMSData.POSITION;
		
		if(m_pGhostRMSData.m_arrGhostMoveStateRMSData.Length == (int)EMovingStateTypes.MAX){
			for (int movingStateIndex = 0; movingStateIndex < (int)EMovingStateTypes.MAX; ++movingStateIndex) {
				if(m_movingStates[movingStateIndex] != null && 
					m_pGhostRMSData.m_arrGhostMoveStateRMSData[movingStateIndex] != null){
					m_movingStates[movingStateIndex].LoadFromSave(m_pGhostRMSData.m_arrGhostMoveStateRMSData[movingStateIndex]);
				}
			}
		}
		
		UpdateFrameAnim();
	}
	
	/// <summary>
	/// Both points are found relative to the nest's left door tile: the centre-right of the tile
	/// one to its left, then the bottom-right of the tile two to its right. The list is cleared
	/// first so that repeated Init calls do not add more points.
	/// </summary>
	private void CreateEnterNestRoadPositions(){
		
		int crtCellId = Logics.GetGameplayDataManager().GetStageMazeData().GetTileIdxRelativeToNestLeftDoor(-1, 0);
		Vector2 enterNestRoad1 = LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[crtCellId].GetSubPosition(ETileSubpositionType.CENTER_RIGHT);
		
		crtCellId = Logics.GetGameplayDataManager().GetStageMazeData().GetTileIdxRelativeToNestLeftDoor(2, 0);
		Vector2 enterNestRoad2 = LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[crtCellId].GetSubPosition(ETileSubpositionType.BOTTOM_RIGHT);
		
		enterNestRoadPosList.Clear();
		enterNestRoadPosList.Add(enterNestRoad1);
		enterNestRoadPosList.Add(enterNestRoad2);
	}
	
	/// <summary>
	/// A dead ghost cannot be stunned, and ChangeState also clears the stun when the ghost dies.
	/// </summary>
	public void OnSetStunEffect(bool bNewValue){
		if(crtState != EState.DEAD){
			stunEffect = bNewValue;
		}
	}
	
	/// <summary>
	/// Returns the ghost to its start position in NORMAL state and clears the freeze, vortex,
	/// speed-up and nest-counter flags. The move state is not changed here.
	/// </summary>
	public virtual void ResetAfterPacmanDeath()
	{
		SetPosition(positionStart);
			
		ChangeState(EState.NORMAL);
		
		shouldChangeDirection = false;
		freezePosition = false;
		
		fUsingVortexRemainingTime = 0.0f;
		eUsingVortexState = ETeleportState.NONE;
		
		isInSpeedUp = false;
		nestExitCounterEnabled = false;
	}
	
	protected EGamplayZOrderType GetZOrder(){
		return eZOrder;
	}
	
	/// <summary>
	/// The base version only records the generic ghost layer. The overload below lets a caller pass
	/// the full set of layers for each state.
	/// </summary>
	protected virtual void SetZOrder(bool bForceAll){
		eZOrder = EGamplayZOrderType.ZORDER_GHOSTS;
	}
	
	/// <summary>
	/// Chooses the body layer from crtState. The sorting orders of all renderers are rewritten only
	/// when bForceAll is set or the body layer actually changed, so the work is skipped when a
	/// state change keeps the same layer.
	/// </summary>
	protected void SetZOrder(bool bForceAll,
		EGamplayZOrderType eZORDER_HAT_PIRATE__GHOST_xxxxx_PANIC_STROKE,
		EGamplayZOrderType eZORDER_HAT_PIRATE__GHOST_xxxxx_PANIC,
		EGamplayZOrderType eZORDER_HAT_PIRATE__GHOST_xxxxx_PANIC_EYE,
		EGamplayZOrderType eZORDER_HAT_PIRATE__GHOST_xxxxx_PANIC_GOAL,
		
		EGamplayZOrderType eZORDER_GHOST_xxxxx_PANIC_STROKE,
		EGamplayZOrderType eZORDER_GHOST_xxxxx_PANIC,
		EGamplayZOrderType eZORDER_GHOST_xxxxx_PANIC_EYE,
		EGamplayZOrderType eZORDER_GHOST_xxxxx_PANIC_ZEUS_OUTLINE,
		EGamplayZOrderType eZORDER_GHOST_xxxxx_PANIC_ZEUS_MASK,
		EGamplayZOrderType eZORDER_GHOST_xxxxx_PANIC_GOAL,	
			
		EGamplayZOrderType eZORDER_GHOST_xxxxx,
		EGamplayZOrderType eZORDER_GHOST_xxxxx_EYE,
		EGamplayZOrderType eZORDER_GHOST_xxxxx_ZEUS_OUTLINE,
		EGamplayZOrderType eZORDER_GHOST_xxxxx_ZEUS_MASK,
		EGamplayZOrderType eZORDER_GHOST_xxxxx_GOAL,
		EGamplayZOrderType eZORDER_GHOST_DEAD_EYE)
	{
		EGamplayZOrderType eOldZOrder = eZOrder;
		
		switch(crtState){
			case EState.NORMAL:
				eZOrder = eZORDER_GHOST_xxxxx;
				break;
			case EState.FRIGHTENED_PARROT:
				eZOrder = eZORDER_HAT_PIRATE__GHOST_xxxxx_PANIC;
				break;
			case EState.FRIGHTENED:
			case EState.FRIGHTENED_FIRE:
			case EState.FRIGHTENED_FIRE_KILL:
			case EState.FRIGHTENED_KILLED_BY_SPELL:
			case EState.FRIGHTENED_KILLED_BY_MINE:
			case EState.DEAD:
				eZOrder = eZORDER_GHOST_xxxxx_PANIC;
				break;
		}

		if(bForceAll || eOldZOrder != eZOrder){
			
			// Flattens z to 0. Draw order is decided only by the sortingOrder values set below.
			Vector2 posXY = transform.position;
			transform.position = new Vector3(posXY.x, posXY.y, 0);
			
			m_pSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(eZOrder);

			
			// The extra renderers use a different set of layers for each state. For example, DEAD
			// gives the eyes their own dead-eye layer, and FRIGHTENED_PARROT uses the pirate-hat
			// layers for stroke, eyes and goal.
			switch(crtState){
				case EState.NORMAL:
					m_pStrokeSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(eZORDER_GHOST_xxxxx_PANIC_STROKE);
					m_pEyeSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(eZORDER_GHOST_xxxxx_EYE);
					m_pGoalSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(eZORDER_GHOST_xxxxx_GOAL);
					
					m_pZeusGlitchOutlineSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(eZORDER_GHOST_xxxxx_ZEUS_OUTLINE);
					m_pZeusGlitchMaskSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(eZORDER_GHOST_xxxxx_ZEUS_MASK);
					break;
				case EState.FRIGHTENED:
				case EState.FRIGHTENED_FIRE:
				case EState.FRIGHTENED_FIRE_KILL:
				case EState.FRIGHTENED_KILLED_BY_SPELL:
				case EState.FRIGHTENED_KILLED_BY_MINE:
					m_pStrokeSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(eZORDER_GHOST_xxxxx_PANIC_STROKE);
					m_pEyeSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(eZORDER_GHOST_xxxxx_PANIC_EYE);
					m_pGoalSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(eZORDER_GHOST_xxxxx_PANIC_GOAL);
					
					m_pZeusGlitchOutlineSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(eZORDER_GHOST_xxxxx_PANIC_ZEUS_OUTLINE);
					m_pZeusGlitchMaskSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(eZORDER_GHOST_xxxxx_PANIC_ZEUS_MASK);
					break;
				case EState.FRIGHTENED_PARROT:
					m_pStrokeSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(eZORDER_HAT_PIRATE__GHOST_xxxxx_PANIC_STROKE);
					m_pEyeSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(eZORDER_HAT_PIRATE__GHOST_xxxxx_PANIC_EYE);
					m_pGoalSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(eZORDER_HAT_PIRATE__GHOST_xxxxx_PANIC_GOAL);
					
					m_pZeusGlitchOutlineSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(eZORDER_GHOST_xxxxx_PANIC_ZEUS_OUTLINE);
					m_pZeusGlitchMaskSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(eZORDER_GHOST_xxxxx_PANIC_ZEUS_MASK);
					break;
				case EState.DEAD:
					m_pStrokeSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(eZORDER_GHOST_xxxxx_PANIC_STROKE);
					m_pEyeSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(eZORDER_GHOST_DEAD_EYE);
					m_pGoalSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(eZORDER_HAT_PIRATE__GHOST_xxxxx_PANIC_GOAL);
					
					m_pZeusGlitchOutlineSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(eZORDER_GHOST_xxxxx_PANIC_ZEUS_OUTLINE);
					m_pZeusGlitchMaskSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(eZORDER_GHOST_xxxxx_PANIC_ZEUS_MASK);
					break;
			}
		}
	}
	
	/// <summary>
	/// Rebuilds every sprite and colour from the current state, in this order: body frame, stun
	/// effect, stroke, eyes, saga goal marker, then the vortex fade on top. It reads shared values
	/// from the ghosts manager and the round data, so it can be called at any time after Init.
	/// </summary>
	protected void UpdateFrameAnim(){
		
		// Picks frame 0 or 1 of each pair, alternating with the ghosts manager's frame counter
		// (even gives 0, odd gives 1). A stunned ghost stays on frame 1.
		int crtWhiteFrame = stunEffect ? 1 :(LogicsManager.Instance.GetLogics().pGhostsManager.animFrameCount%2);
		
		int beginFrame_NORMAL = (int)EGhostAnimFrames.GHOST_ANIM_FRAME_MOVE_1;
		
		int beginFrame_FRIGHTENED_BLUE = (int)EGhostAnimFrames.GHOST_ANIM_FRAME_FRIGHTENED_BLUE_1;
		int beginFrame_FRIGHTENED_WHITE = (int)EGhostAnimFrames.GHOST_ANIM_FRAME_FRIGHTENED_WHITE_1;
	
		int frameIndex = 0;
		m_pSpriteRenderer.color = Color.white;
		
		bool colorPanic = false;
		// States not listed here (FIRE_KILL, KILLED_BY_SPELL) keep frameIndex 0, the first move
		// frame. DEAD hides the body by making it fully transparent.
		switch(crtState)
		{
			case EState.NORMAL:
				frameIndex = beginFrame_NORMAL+crtWhiteFrame;
				break;
			case EState.FRIGHTENED:
			case EState.FRIGHTENED_PARROT:
			case EState.FRIGHTENED_FIRE:
			case EState.FRIGHTENED_KILLED_BY_MINE:
				if(frightenedColor == EFrightenedColor.BLUE){
					frameIndex = beginFrame_FRIGHTENED_BLUE+crtWhiteFrame;
				}else{
					frameIndex = beginFrame_FRIGHTENED_WHITE+crtWhiteFrame;
				}
				// The coloured stroke shows only outside classic mode and only when the ghost is
				// not stunned.
				colorPanic = (Logics.s_pRoundStaticRMSData.eGameType != EGameType.GAME_TYPE_CLASSIC && !stunEffect);
				break;
			case EState.DEAD:
				m_pSpriteRenderer.color = Color.clear;
				break;
		}
		
		m_pSpriteRenderer.sprite = m_arrAnimFrames[frameIndex];
		
		if(stunEffect){
			m_pZeusStunEffectObj.SetActive(true);
			
			Animator pAnimator = m_pZeusStunEffectObj.GetComponent<Animator>();
			if(pAnimator)
				pAnimator.enabled = true;
			
			// The glitch outline uses the Inspector glitch colour in NORMAL state and the stroke
			// colour in every other state. The mask takes the maze's road colour.
			if(crtState == EState.NORMAL){
				m_pZeusGlitchOutlineSpriteRenderer.color = m_pZeusGlitchOutlineColor;
			}
			else{
				m_pZeusGlitchOutlineSpriteRenderer.color = m_pStrokeColor;
			}
			
			StageMazeColorData stageMazeColorData = Logics.GetGameplayDataManager().GetStageMazeData().m_arrNormalColorsList.Find(el => el.m_eVisualTileColorType == EVisualTileColorType.ROAD);
			m_pZeusGlitchMaskSpriteRenderer.color = stageMazeColorData.m_pColor32;
		}
		else{
			m_pZeusStunEffectObj.SetActive(false);
		}
		
		int beginFrame_STROKE = (int)EGhostAnimFrames.GHOST_ANIM_FRAME_FRIGHTENED_STROKE_1;
		frameIndex = beginFrame_STROKE+crtWhiteFrame;
		m_pStrokeSpriteRenderer.sprite = m_arrAnimFrames[frameIndex];
		
		if(colorPanic){
			m_pStrokeColor.a = 1;
			m_pStrokeSpriteRenderer.color = m_pStrokeColor;
		}else{
			m_pStrokeSpriteRenderer.color = Color.clear;
		}
		
		int beginFrame_EYE_NORMAL = (int)EGhostAnimFrames.GHOST_EYE_ANIM_FRAME_MOVE_DOWN;
		
		int beginFrame_EYE_FRIGHTENED_BLUE = (int)EGhostAnimFrames.GHOST_EYE_ANIM_FRAME_FRIGHTENED_BLUE;
		int beginFrame_EYE_FRIGHTENED_WHITE = (int)EGhostAnimFrames.GHOST_EYE_ANIM_FRAME_FRIGHTENED_WHITE;
		
		int beginFrame_EYE_DEAD = (int)EGhostAnimFrames.GHOST_EYE_ANIM_FRAME_DEAD_DOWN;
		
		// A stunned ghost that is not dead always shows the glitch eye, whatever its state or
		// direction.
		if(stunEffect && crtState != EState.DEAD){
			frameIndex = (int)EGhostAnimFrames.GHOST_EYE_ANIM_FRAME_ZEUS_GLITCH;
		}else{
			switch(crtState)
			{
				case EState.NORMAL:
					// ghostDirection is added to the first move-eye frame. For example, GHOST_UP
					// (3) selects GHOST_EYE_ANIM_FRAME_MOVE_UP.
					frameIndex = beginFrame_EYE_NORMAL+ghostDirection;
					break;
				case EState.FRIGHTENED:
				case EState.FRIGHTENED_PARROT:
				case EState.FRIGHTENED_FIRE:
				case EState.FRIGHTENED_KILLED_BY_MINE:
					if(frightenedColor == EFrightenedColor.BLUE){
						frameIndex = beginFrame_EYE_FRIGHTENED_BLUE;
					}else{
						frameIndex = beginFrame_EYE_FRIGHTENED_WHITE;
					}
					break;
				case EState.DEAD:
					frameIndex = beginFrame_EYE_DEAD+ghostDirection;
					break;
			}
		}
		
		m_pEyeSpriteRenderer.sprite = m_arrAnimFrames[frameIndex];
		
		// Goal
		bool bShowGoalStatus = false;
		// Only saga mode shows a goal marker, and only the first objective in the list is checked.
		// HIDE, or any status not listed, keeps the marker hidden.
		if(Logics.s_pRoundStaticRMSData.eGameType == EGameType.GAME_TYPE_SAGA)
		{
			SagaMazeEntity pSagaMazeEntity = ((SagaMazeEntity)Logics.GetGameplayDataManager().m_pGameMazeEntity);
			GameObjective currentSagaObjective = pSagaMazeEntity.m_arrGameObjectives[0];
			if(currentSagaObjective != null){
				bShowGoalStatus = true;
				EGhostGoalStatus eGhostGoalStatus = currentSagaObjective.GetGhostGoalStatus(ghostId);
				switch(eGhostGoalStatus){
					case EGhostGoalStatus.EAT_ME:
						m_pGoalSpriteRenderer.sprite = m_arrAnimFrames[(int)EGhostAnimFrames.GHOST_GOAL_ANIM_FRAME_EAT_ME];
						break;
					case EGhostGoalStatus.DON_T_EAT_ME:
						m_pGoalSpriteRenderer.sprite = m_arrAnimFrames[(int)EGhostAnimFrames.GHOST_GOAL_ANIM_FRAME_DON_T_EAT_ME];
						break;
					case EGhostGoalStatus.HIDE:
					default:
						bShowGoalStatus = false;
						break;
				}
			}
		}
		
		if(crtState != EState.DEAD)
		{
			Color currentColor = Color.white;
			// Fades the ghost out during the first half of the vortex and back in during the
			// second half. For example, with a total of 1.0: 0.8 remaining gives 0.3/0.5 = 0.6
			// alpha, 0.5 remaining gives 0 (fully invisible at the point where the teleport
			// happens), and 0.0 remaining gives 0.5/0.5 = 1.
			if(eUsingVortexState != ETeleportState.NONE && eUsingVortexState != ETeleportState.DONE){
				// apply alpha depending on using vortex time 
				float totalUsingVortexTime = Logics.GetGameplayDataManager().GetGhostUsingVortexTotalTime();
				float timeToUse = fUsingVortexRemainingTime < 0 ? 0 : fUsingVortexRemainingTime;
				timeToUse = timeToUse > totalUsingVortexTime ? totalUsingVortexTime : timeToUse;
				timeToUse = timeToUse < totalUsingVortexTime/2 ? totalUsingVortexTime/2-timeToUse : timeToUse-totalUsingVortexTime/2;
				
				float alphaToSet = timeToUse/(totalUsingVortexTime/2);
				alphaToSet = alphaToSet < 0 ? 0 : alphaToSet;
				alphaToSet = alphaToSet > 1 ? 1 : alphaToSet;
				
				currentColor.a = alphaToSet;
				m_pStrokeColor.a = alphaToSet;
			}
			
			m_pSpriteRenderer.color = currentColor;
			
			// The stroke colour is assigned again here so that it carries the vortex alpha that
			// was just applied to m_pStrokeColor.
			if(colorPanic && Logics.s_pRoundStaticRMSData.eGameType != EGameType.GAME_TYPE_CLASSIC){
				m_pStrokeSpriteRenderer.color = m_pStrokeColor;
			}
			
			m_pEyeSpriteRenderer.color = currentColor;
			m_pGoalSpriteRenderer.color = (bShowGoalStatus ? currentColor : Color.clear);
		}
		else{
			m_pGoalSpriteRenderer.color = Color.clear;
		}
	}
	
	/// <summary>
	/// Redraws only when the colour actually changes, so repeated calls with the same colour cost
	/// nothing.
	/// </summary>
	private void SetFrightenedColor(EFrightenedColor color)
	{
		bool bDirtyFrame = false;
	
		if(frightenedColor != color)
			bDirtyFrame = true;
		
		frightenedColor = color;
		
		if(bDirtyFrame)
			UpdateFrameAnim();
	}
	
	/// <summary>
	/// Does nothing until the remaining frightened time fTime falls to the blink threshold or
	/// below. After that it toggles blue/white each time blueWhiteTimer runs out and resets the
	/// timer to one ninth of the threshold. For example, a 2.7 s threshold gives a toggle every 0.3
	/// s. ChangeState zeroes the timer, so the first call inside the window switches straight to
	/// WHITE.
	/// </summary>
	public void CheckAndUpdateGhostTimeBlinkInBlueTime(float fTime, float fRealStepDeltaTime)
	{
		if(fTime <= Logics.GetGameplayDataManager().GetGhostTimeBlinkInBlueTime())
		{
			if(blueWhiteTimer <= 0){
				EFrightenedColor newColor = ((frightenedColor == EFrightenedColor.BLUE) ? EFrightenedColor.WHITE : EFrightenedColor.BLUE);
				SetFrightenedColor(newColor);
				
				blueWhiteTimer = Logics.GetGameplayDataManager().GetGhostTimeBlinkInBlueTime()/9.0f;
			}
			
			blueWhiteTimer -= fRealStepDeltaTime;
		}
	}
		
	/// <summary>
	/// fStepDeltaTime scales movement, while fRealStepDeltaTime drives the vortex, frightened and
	/// mine countdowns. The previous position and cell are stored first so that the collision check
	/// at the end can test the whole path covered this step.
	/// </summary>
	public virtual void StepUpdate(float fStepDeltaTime, float fRealStepDeltaTime)
	{
		Vector2 crtPos = transform.position;
		previousPos = crtPos;
		previousCellId = crtCellId;
		
		if(eUsingVortexState != ETeleportState.NONE && eUsingVortexState != ETeleportState.DONE 
			&& fUsingVortexRemainingTime > 0)
		{
			if(fUsingVortexRemainingTime > fRealStepDeltaTime){
				fUsingVortexRemainingTime -= fRealStepDeltaTime;
			}
			else{
				fUsingVortexRemainingTime = 0.0f;
			}
			
			// switch to exit only once
			if(eUsingVortexState == ETeleportState.ENTER && fUsingVortexRemainingTime <= Logics.GetGameplayDataManager().GetGhostUsingVortexTotalTime()/2){
				eUsingVortexState = ETeleportState.EXIT;
				SpecificAudioManager.Instance.OnGhostExitVortex();
				
				int exitCellId = LogicsManager.Instance.GetLogics().pInteractiveManager.GetVortexTargetTileID(crtCellId);
				SetPosition(LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[exitCellId].GetSubPosition(ETileSubpositionType.CENTER));
			}
			
			// Once the vortex time runs out, the current position becomes the target, so the move
			// state can choose a new heading from the exit tile.
			if(eUsingVortexState == ETeleportState.EXIT && fUsingVortexRemainingTime <= 0){
				targetPoint = (Vector2)transform.position;
				OnReachedTargetPoint();
				eUsingVortexState = ETeleportState.DONE; // don't reset back to none, needed for moving.
			}
		}
		
		// check blinking in blue time
		if(crtState == EState.FRIGHTENED){
			CheckAndUpdateGhostTimeBlinkInBlueTime(LogicsManager.Instance.GetLogics().pLevelManager.blueTimeTimer, fRealStepDeltaTime);
		}
		else 
		if(crtState == EState.FRIGHTENED_PARROT){
			
			if(frightenedParrotTimer > fRealStepDeltaTime){
				frightenedParrotTimer -= fRealStepDeltaTime;
				
				CheckAndUpdateGhostTimeBlinkInBlueTime(frightenedParrotTimer, fRealStepDeltaTime);
				
			}
			else{
				frightenedParrotTimer = 0;
				
				ChangeState(EState.NORMAL);
			}
		}
		else 
		if(crtState == EState.FRIGHTENED_FIRE){
			
			if(frightenedFireTimer > fRealStepDeltaTime){
				frightenedFireTimer -= fRealStepDeltaTime;
				
				CheckAndUpdateGhostTimeBlinkInBlueTime(frightenedFireTimer, fRealStepDeltaTime);
			}
			else{
				frightenedFireTimer = 0;
				
				ChangeState(EState.NORMAL);
			}
		}
		else 
		if(crtState == EState.FRIGHTENED_KILLED_BY_MINE){
			if(killedByMineAnimationTimer > fRealStepDeltaTime){
				killedByMineAnimationTimer -= fRealStepDeltaTime;
			}
			else{
				targetPoint = (Vector2)transform.position;
				OnReachedTargetPoint();
				killedByMineAnimationTimer = 0.0f;
				
				KillMe();
			}
		}
		
		if(LogicsManager.Instance.GetLogics().pGhostsManager.shouldUpdateFrameAnim){
			UpdateFrameAnim();
		}
		
		CheckSpeedUp();
		
		// Movement is skipped while a vortex is in progress. The position is changed only by the
		// teleport above.
		if(eUsingVortexState == ETeleportState.NONE || eUsingVortexState == ETeleportState.DONE)
		{
			// update when disabled - Update is called only when the gameObject is enabled. 
			bool bCantMove = (!gameObject.activeSelf) || (freezePosition && crtState != EState.DEAD) || (crtState == EState.FRIGHTENED_PARROT) || (crtState == EState.FRIGHTENED_KILLED_BY_MINE) || stunEffect;
			
			if(!bCantMove
				&& !Utils.AreVector2Equal(crtPos, targetPoint) )
			{
				float speedMultiplayer = 1.0f; 
				
				// The speed-bump and speed-high multipliers combine by multiplication when both
				// are on one tile, and a cell of -1 leaves the multiplier at 1.
				if(crtCellId >= 0){
					StageMazeTile mazeTile = LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[crtCellId];
					if(mazeTile.HasContentOfType(EInteractiveObjectType.SPEED_BUMP)){
						speedMultiplayer *= Logics.GetGameplayDataManager().GetGhostSpeedBumpSpeedMultiplier();
					}
					
					if(mazeTile.HasContentOfType(EInteractiveObjectType.SPEED_HIGH)){
						speedMultiplayer *= Logics.GetGameplayDataManager().GetGhostSpeedHighSpeedMultiplier();
					}
				}
	
				float stepMove = GetCurrentSpeed()*fStepDeltaTime*speedMultiplayer;

				// position is given by Xo + v*t in every step
				Vector2 newPosValue = crtPos;
				newPosValue.x += crtDirection.x*stepMove;
				newPosValue.y += crtDirection.y*stepMove;
				
				SetPosition(newPosValue);
				
				// Arrival is reported when the new position equals the target, or when the step
				// moves past the target on either axis. For example, moving right from x 1.0
				// toward target 1.5 with a 0.7 step lands at 1.7, which is past the target.
				if(Utils.AreVector2Equal(newPosValue, targetPoint)){
					OnReachedTargetPoint();
				}
				else if(!Utils.AreFloatsOnSameSideOfTest(crtPos.x, newPosValue.x, targetPoint.x) ||
						!Utils.AreFloatsOnSameSideOfTest(crtPos.y, newPosValue.y, targetPoint.y)){
					OnReachedTargetPoint();
				}
			}
		}
		
		// Collisions are tested only while roaming the maze, not dead, and not inside a vortex. A
		// frightened ghost is tested only while the pacman can eat ghosts.
		if(crtMovingStateType == EMovingStateTypes.IN_MAZE
			&& crtState != EState.DEAD)
		{
			if(eUsingVortexState == ETeleportState.NONE || eUsingVortexState == ETeleportState.DONE){
				
				if(LogicsManager.Instance.GetLogics().pPacman.CanCollideWithMovingObjects()){
						
					if(LogicsManager.Instance.GetLogics().pPacman.CanEatGhosts() || crtState == EState.NORMAL){
						bool bCollideWithPacman = LogicsManager.Instance.GetLogics().pStageMaze.CheckCollisionWithPacman(crtCellId, previousCellId, (Vector2)transform.position, previousPos);
						
						if(bCollideWithPacman)
							OnCollidedWithPacman();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The result depends on the state: a NORMAL ghost kills the pacman, FRIGHTENED and
	/// FRIGHTENED_FIRE ghosts die, and a parrot-frightened ghost first has its parrot destroyed and
	/// then dies. All other states ignore the contact.
	/// </summary>
	private void OnCollidedWithPacman()
	{
		if(eUsingVortexState == ETeleportState.NONE || eUsingVortexState == ETeleportState.DONE)
		{		
			switch(crtState)
			{
				case EState.NORMAL:
					LogicsManager.Instance.GetLogics().pPacman.KillMe();
					
					break;
				case EState.FRIGHTENED:
				case EState.FRIGHTENED_FIRE:
					KillMe();
					
					break;
				case EState.FRIGHTENED_PARROT:
					LogicsManager.Instance.GetLogics().pInteractiveManager.DestroyInteractiveParrot(ghostId);
					KillMe();
					
					break;
			}
		}
	}
	
	/// <summary>
	/// Passes arrival to whichever move state is current. crtMovingStateType must not be NULL here,
	/// because NULL (-1) would be used as an array index.
	/// </summary>
	public void OnReachedTargetPoint(){
		m_movingStates[(int)crtMovingStateType].OnReachedTargetPoint();
	}
	
	/// <summary>
	/// Does nothing if the same state is asked for again, unless froceRestart is set, in which case
	/// the state runs EndState and StartState again. NULL is accepted on either side and skips the
	/// matching call.
	/// </summary>
	public void SetCurrentMovingState(EMovingStateTypes movingStateType, bool froceRestart = false){		
		
		EMovingStateTypes newMovingStateType = movingStateType;
		
		if(!froceRestart && crtMovingStateType == newMovingStateType)
			return;
			
		if(crtMovingStateType != EMovingStateTypes.NULL){
			m_movingStates[(int)crtMovingStateType].EndState();
		}
		
		crtMovingStateType = newMovingStateType;
		
		if(crtMovingStateType != EMovingStateTypes.NULL){
			m_movingStates[(int)crtMovingStateType].StartState();
		}
	}
	
	/// <summary>
	/// Movement tracking is switched on for DEAD and off for every other state. Each
	/// ChangeState(DEAD) therefore clears the tile history, even when the ghost is already dead.
	/// Layers, the blue colour and sprites are refreshed only when the state actually changes or
	/// bForceAll is set.
	/// </summary>
	public void ChangeState(EState newState, bool bForceAll = false)
	{
		EState oldGhostState = crtState;
		crtState = newState;
		
		SetTrackMovement((crtState == EState.DEAD));
		
		if(crtState == EState.DEAD){
			attackedBySpellID = -1;
			stunEffect = false;
		}
		
		if(bForceAll || oldGhostState != crtState)
		{
			SetZOrder(false);
			
			// Every frightened entry starts on blue with the blink timer at zero, so blinking
			// starts over from each new frightened period.
			if(crtState == EState.FRIGHTENED || crtState == EState.FRIGHTENED_PARROT || 
				crtState == EState.FRIGHTENED_FIRE ||
				crtState == EState.FRIGHTENED_KILLED_BY_MINE){
				
				blueWhiteTimer = 0.0f;
				
				this.SetFrightenedColor(EFrightenedColor.BLUE);
			}
			
			UpdateFrameAnim();
		}
	}
	
	/// <summary>
	/// The ghosts manager handles the death. The debug flag stops all ghost deaths caused by
	/// collisions and mines.
	/// </summary>
	public void KillMe(){
		if(PacMan.DEBUG_NOT_KILLING)
			return;
		
		LogicsManager.Instance.GetLogics().pGhostsManager.OnGhostDied(this);
	}
	
	/// <summary>
	/// The timer is set after ChangeState, because StepUpdate counts it down and returns the ghost
	/// to NORMAL when it reaches zero.
	/// </summary>
	public void SetFrightenedFire(float fFrightenedFireTimer)
	{
		ChangeState(EState.FRIGHTENED_FIRE);
		frightenedFireTimer = fFrightenedFireTimer;
	}
	
	public void SetFrightenedFireKill()
	{
		ChangeState(EState.FRIGHTENED_FIRE_KILL);
	}
	
	/// <summary>
	/// Clears any running fire timer, so a later return to FRIGHTENED_FIRE does not reuse the old
	/// time.
	/// </summary>
	public void SetFrightenedParrot(float fFrightenedParrotTimer)
	{
		ChangeState(EState.FRIGHTENED_PARROT);
		frightenedParrotTimer = fFrightenedParrotTimer;
		frightenedFireTimer = 0;
	}
	
	public void SetFrightenedKilledBySpell()
	{
		ChangeState(EState.FRIGHTENED_KILLED_BY_SPELL);
	}
	
	/// <summary>
	/// Moves the ghost to the given position and starts the mine animation countdown. StepUpdate
	/// holds the ghost still until the countdown ends and then kills it.
	/// </summary>
	public void SetFrightenedKilledByMine(float fKilledByMineAnimationTime, Vector2 newPosition)
	{
		ChangeState(EState.FRIGHTENED_KILLED_BY_MINE);
		
		killedByMineAnimationTimer = fKilledByMineAnimationTime;
		frightenedFireTimer = 0;
		
		SetPosition(newPosition);
	}
	
	/// <summary>
	/// The base versions of these methods return zero vectors and down. Subclasses override them to
	/// give each ghost its positions and targets.
	/// </summary>
	public virtual void CalculateStartPosition()
	{
		positionStart = Vector2.zero;
	}
	
	public virtual void CalculateInNestPosition()
	{	
		positionInNest = Vector2.zero;
	}
	
	public virtual DirectionVector2 GetWaitInNestStartDirection()
	{
		return DirectionVector2.down;
	}
	
	public virtual Vector2 GetAttackingTarget()
	{	
		return Vector2.zero;
	}
	
	public virtual Vector2 GetRestingTarget()
	{	
		return Vector2.zero;
	}
	
	/// <summary>
	/// Rules are checked in priority order: dead speed; zero while an active spell holds the ghost;
	/// zero for parrot, mine or stun; slow tile; speed-up tile; pellet speed-up; nest speed;
	/// frightened speed; normal speed. The first rule that matches decides the speed.
	/// </summary>
	private float GetCurrentSpeed()
	{
		if(crtState == EState.DEAD)
			return speedDead;
		
		// check if attacked by spell
		if(attackedBySpellID != -1){
			bool bIsSpellActive = LogicsManager.Instance.GetLogics().pInteractiveManager.ExistActiveObject(EInteractiveObjectType.HAT_MAGICIAN__SPELL, attackedBySpellID);
			if(bIsSpellActive){
				return 0;
			}
			else{
				attackedBySpellID = -1;
			}
		}
			
		if(crtState == EState.FRIGHTENED_PARROT || crtState == EState.FRIGHTENED_KILLED_BY_MINE || stunEffect)
			return 0;
		
		// check if we are on a speed(SLOW) tile ...
		if(crtCellId == -1 || LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[crtCellId].HasStartContentOfType(EInteractiveObjectType.GHOST_MOVE__ON_A_SPEED_SLOW_TILE)){
			return speedOnASpeedSlowTile;
		}
		
		// check if we are on a speed(UP) tile ...
		if(crtCellId == -1 || LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[crtCellId].HasStartContentOfType(EInteractiveObjectType.GHOST_MOVE__ON_A_SPEED_UP_TILE)){
			return speedOnASpeedUpTile;
		}
		
		if(isInSpeedUp)
		   return speedUpSpeed;
			
		if(crtMovingStateType == EMovingStateTypes.WAIT_IN_NEST 
			|| crtMovingStateType == EMovingStateTypes.EXIT_NEST){
			return speedInNest;
		}
		
		if(crtState == EState.FRIGHTENED || crtState == EState.FRIGHTENED_FIRE)
			return speedFrightened;
		
		return speedNormal;
	}
	
	/// <summary>
	/// Leaving the exit tile turns a DONE vortex state back into NONE. The tile the ghost has just
	/// entered is then notified, and an off-grid cell (-1) is ignored.
	/// </summary>
	private void OnChangedCurrentCell()
	{
		if(crtCellId != -1)
		{
			if(eUsingVortexState == ETeleportState.DONE){
				eUsingVortexState = ETeleportState.NONE;
			}
			
			LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[crtCellId].OnGhostEnteredMe(this);
		}
	}
	
	/// <summary>
	/// Keeps the current z, finds the cell under the new x/y, and runs the cell-change logic only
	/// when the cell id actually changes.
	/// </summary>
	public void SetPosition(float x, float y){
		Vector3 newPos = new Vector3(x, y, transform.position.z);
		transform.position = newPos;
		int oldCellId = crtCellId;
		crtCellId = LogicsManager.Instance.GetLogics().pStageMaze.GetCellAtPosition(newPos.x, newPos.y);
		if(crtCellId != oldCellId){
			OnChangedCurrentCell();
		}
	}
	
	public void SetPosition(Vector2 position) {
		SetPosition(position.x, position.y);
	}
	
	public void SetTargetPoint(Vector2 point){
		targetPoint = point;		
	}
	
	/// <summary>
	/// A vector that matches none of the four unit directions leaves ghostDirection unchanged. The
	/// sprites are redrawn only when the direction vector changes.
	/// </summary>
	public void SetDirection(DirectionVector2 direction){
		DirectionVector2 oldDirection = crtDirection;
		crtDirection = direction;
		
		if(crtDirection == DirectionVector2.right){
			ghostDirection =  (int)EGhostDirection.GHOST_RIGHT;
		}else if(crtDirection == DirectionVector2.left){
			ghostDirection =  (int)EGhostDirection.GHOST_LEFT;
		}
		else if(crtDirection == DirectionVector2.up){
			ghostDirection =  (int)EGhostDirection.GHOST_UP;
		}
		else if(crtDirection == DirectionVector2.down){
			ghostDirection =  (int)EGhostDirection.GHOST_DOWN;
		}
		
		if(crtDirection != oldDirection){
			UpdateFrameAnim();
		}
	}
	
	public void SetChangeDirection(bool change){
		shouldChangeDirection = change;
	}
	
	public void EnableNestExitCounter(){		
		nestExitCounterEnabled = true;
	}
	
	/// <summary>
	/// There is no lower limit, so the counter can go below zero.
	/// </summary>
	public void DecreaseNestExitCounter(){
		--nestExitCounter;
	}
	
	public void ExitTheNest(){
		if(IsWaitingInNest()){
			SetCurrentMovingState(EMovingStateTypes.EXIT_NEST);
		}
	}
	
	public bool IsWaitingInNest(){
		if(crtMovingStateType == EMovingStateTypes.WAIT_IN_NEST){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Speed-up applies only to a NORMAL ghost roaming the maze, while no ghost is waiting in the
	/// nest. The list is scanned from the last entry back, and the first threshold that the
	/// remaining pellet count does not exceed gives the speed. For example, with thresholds [40,
	/// 20], 15 remaining picks entry 1, 30 picks entry 0, and 50 turns speed-up off.
	/// </summary>
	private void CheckSpeedUp()
	{
		if(speedUpData == null || speedUpData.m_arrSpeedUpDataList == null || crtMovingStateType != EMovingStateTypes.IN_MAZE || crtState != EState.NORMAL){
			isInSpeedUp = false;
			return;
		}
		
		if(LogicsManager.Instance.GetLogics().pGhostsManager.IsAnyGhostWaitingInNest()){
			isInSpeedUp = false;
			return;
		}
		
		isInSpeedUp = false;
		
		GhostSpeedUpNotEatenPelletsCounterData.SpeedUpData[] speedUpDataList = speedUpData.m_arrSpeedUpDataList;
		for(int i=speedUpDataList.Length-1; i>=0; --i){
			if(LogicsManager.Instance.GetLogics().pLevelManager.crtNumOfPelletsNotEaten <= speedUpDataList[i].m_nNbOfNotEatenPellets){
				isInSpeedUp = true;
				speedUpSpeed = speedUpDataList[i].m_fSpeed;
				break;
			}
		}
	}
}
