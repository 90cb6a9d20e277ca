/*
 * PacMan is the player-character component. It keeps nearly all of its per-round state inside one
 * PacManRMSData object, so that object can be saved and restored whole. MyStart prepares the
 * animation and state managers and then either restores a saved round or starts fresh in the
 * STARTING state. Each step, StepUpdate records the previous cell and position, then runs the
 * state manager and then the animation manager. SetPosition works out the maze cell and fires
 * cell-entry effects when the cell changes. The rest decides eating, collision and death
 * eligibility from visibility, state, portal use and effect timers, and aims the magician hat's
 * spells along the row or column of travel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable holder for animation-manager fields, defaulting to a zero timer, zero frame count,
/// not frozen, and frame animation enabled; only the frame count and the update flag appear in the
/// inspector.
/// </summary>
[Serializable]
public class PacManAnimManagerRMSData
{
    [HideInInspector]
    public PacManAnimManager.EAnimStates m_eCrtAnimState;

    [HideInInspector]
    public PacManAnimManager.EAnimStates m_eNextAnimState;
    
    [HideInInspector]
    public float                         m_fAnimTimer         = 0.0f;

    public int                           m_nAnimFrameCount    = 0;

    [HideInInspector]
    public bool                          m_bFreezeAnime       = false;

    public bool                          m_bShouldUpdateFrameAnim = true;
}

/// <summary>
/// Most properties below read and write m_pPacManRMSData rather than fields of this component, so
/// whatever is assigned through them is exactly what PrepareForSave hands back and what
/// LoadFromSave replaces.
/// </summary>
public class PacMan : MonoBehaviour
{
	/// <summary>
	/// When true, KillMe returns at once, so no DYING state is entered and m_nLostLives is not
	/// incremented.
	/// </summary>
	public static bool DEBUG_GODMODE = false;
	
	public static bool DEBUG_NOT_KILLING = false;

    public const string PACMAN_TAG = "PacMan";

    /// <summary>
    /// Sorting orders of these five renderers come from the gameplay data's draw orders in both
    /// MyStart and LoadFromSave; SetVisibility toggles the game objects of the main, sick-effect,
    /// hat and magician-charge renderers.
    /// </summary>
    public SpriteRenderer m_pPacManSpriteRenderer            = null;
    public SpriteRenderer m_pSickEffectSpriteRenderer        = null;
    public GameObject     m_pSickEffectAnimObject            = null;
    public SpriteRenderer m_pSickEffectAnimSpriteRenderer    = null;
    public SpriteRenderer m_pHatSpriteRenderer               = null;
    public SpriteRenderer m_pMagicianChargeSpriteRenderer    = null;

    [Tooltip("sync with PacManAnimManager.EPacManAnimFrames!!!")]
    public List<Sprite>   m_arrAnimSprites = new List<Sprite>();

    public List<Sprite>   m_arrSickEffectAnimFrames = new List<Sprite>();

    /// <summary>
    /// Pairs one hat type with the sprite list drawn for that hat.
    /// </summary>
    [Serializable]
    public class HatAnimSprites
    {
        public EHatType     m_eHatType;

        [Tooltip("sync with PacManAnimManager.EPacManAnimFrames!!! - without xxx_DEATH_xxx")]
        public List<Sprite> m_arrHatsAnimSprites = new List<Sprite>();
    }

    public List<HatAnimSprites> m_arrHatsAnimSprites = new List<HatAnimSprites>();

    public List<Sprite>         m_arrMagicianChargeAnimFrames = new List<Sprite>();

    /// <summary>
    /// LoadFromSave swaps this reference for the loaded object, and PrepareForSave returns this
    /// same instance after filling it, so the returned data keeps changing as the character plays
    /// on.
    /// </summary>
    [HideInInspector]
    public PacManRMSData        m_pPacManRMSData = new PacManRMSData();

    /// <summary>
    /// Created here but unusable until MyStart calls Init(this), which must happen before any
    /// LoadFromSave on it.
    /// </summary>
    private PacManAnimManager   m_animManager = new PacManAnimManager();
    public PacManAnimManager    animManager
    {
        get
        {
            return m_animManager;
        }
    }

    private PacManStatesManager         m_statesManager = new PacManStatesManager();
    public PacManStatesManager          statesManager
    {
        get
        {
            return m_statesManager;
        }
    }
    
    //////////////////////////////////////////////////////////////////////////
    public DirectionVector2 wantedDirection
    {
        // Assigning directly skips the swipe animation event that SetWantedDirection raises.
        get 
        {
            return m_pPacManRMSData.m_wantedDirection;
        }
        set
        {
            m_pPacManRMSData.m_wantedDirection = value;
        }
    }

    //////////////////////////////////////////////////////////////////////////
    public DirectionVector2 crtDirection
    {
        // Assigning directly skips the animation change that SetDirection makes by default.
        get
        {
            return m_pPacManRMSData.m_crtDirection;
        }
        set
        {
            m_pPacManRMSData.m_crtDirection = value;
        }
    }
    
    //////////////////////////////////////////////////////////////////////////
    public int crtCellId
    {
        // -1 means the character is on no maze tile; OnChangedCurrentCell and
        // CheckMagicianHatLogic skip tile lookups in that case.
        get 
        {
            return m_pPacManRMSData.m_crtCellId;
        }
        set
        {
            m_pPacManRMSData.m_crtCellId = value;
        }
    }
    
    //////////////////////////////////////////////////////////////////////////
    public int previousCellId
    {
        // Copied from crtCellId at the start of every StepUpdate, so during a step it holds the
        // cell from before that step's updates.
        get 
        {
            return m_pPacManRMSData.m_previousCellId;
        }
        set
        {
            m_pPacManRMSData.m_previousCellId = value;
        }
    }
    
    //////////////////////////////////////////////////////////////////////////
    public Vector2 previousPosition
    {
        // Snapshotted alongside previousCellId at the start of each StepUpdate.
        get
        {
            return m_pPacManRMSData.m_previousPosition;
        }
        set
        {
            m_pPacManRMSData.m_previousPosition = value;
        }
    }

    //////////////////////////////////////////////////////////////////////////
    public float freezeTime
    {
        // Zeroed by both MyStart and ResetAfterDying.
        get
        {
            return m_pPacManRMSData.m_fFreezeTime;
        }
        set
        {
            m_pPacManRMSData.m_fFreezeTime = value;
        }
    }

    //////////////////////////////////////////////////////////////////////////
    public float effectFromMovingBadFruitsTime
    {
        // While this is above zero, CanEatGhosts returns false, which also blocks every food type
        // listed in CanEat.
        get
        {
            return m_pPacManRMSData.m_fEffectFromMovingBadFruitsTime;
        }
        set
        {
            m_pPacManRMSData.m_fEffectFromMovingBadFruitsTime = value;
        }
    }

    //////////////////////////////////////////////////////////////////////////
    public float effectZeusHatStunTime
    {
        // Written by OnSetStunEffect: the configured stun time when the stun is set, 0 when it is
        // cleared.
        get
        {
            return m_pPacManRMSData.m_fEffectZeusHatStunTime;
        }
        set
        {
            m_pPacManRMSData.m_fEffectZeusHatStunTime = value;
        }
    }

    //////////////////////////////////////////////////////////////////////////
    public int nPortalTargetTile
    {
        get
        {
            return m_pPacManRMSData.m_nPortalTargetTile;
        }
        set
        {
            m_pPacManRMSData.m_nPortalTargetTile = value;
        }
    }

    //////////////////////////////////////////////////////////////////////////
    public float fUsingPortalRemainingTime
    {
        // Zeroed alongside eUsingPortalState in MyStart and ResetAfterDying.
        get
        {
            return m_pPacManRMSData.m_fUsingPortalRemainingTime;
        }
        set
        {
            m_pPacManRMSData.m_fUsingPortalRemainingTime = value;
        }
    }

    //////////////////////////////////////////////////////////////////////////
    public ETeleportState eUsingPortalState
    {
        // NONE or DONE means the character is not mid-teleport; CanEatGhosts,
        // CanCollideWithMovingObjects and KillMe only act in those two values, and
        // OnChangedCurrentCell turns DONE back into NONE on entering a real tile.
        get
        {
            return m_pPacManRMSData.m_eUsingPortalState;
        }
        set
        {
            m_pPacManRMSData.m_eUsingPortalState = value;
        }
    }
    
    //////////////////////////////////////////////////////////////////////////
    public float PelletMovementDelaySpeedMultiplier()
    {
        // Picks between two configured multipliers: the energized one while the level manager
        // reports blue time, otherwise the normal one.
        if (LogicsManager.Instance.GetLogics().pLevelManager.IsBlueTimeOn())
        {
            return Logics.GetGameplayDataManager().GetNegativeMovementDelayPacmanSpeedEnergizedMultiplicator();
        }
        else
        {
            return Logics.GetGameplayDataManager().GetNegativeMovementDelayPacmanSpeedNormalMultiplicator();
        }
    }

    //////////////////////////////////////////////////////////////////////////
    public GameplayInput.InputTypes cachedInput
    {
        // Kept in the saved data so a stored input survives a save and reload; set through
        // SetCachedInput.
        get
        {
            return m_pPacManRMSData.m_cachedInput;
        }
        set
        {
            m_pPacManRMSData.m_cachedInput = value;
        }
    }

    //////////////////////////////////////////////////////////////////////////
    public bool isVisible
    {
        // Changed by SetVisibility; while false, CanEatGhosts and CanCollideWithMovingObjects both
        // return false.
        set
        {
            m_pPacManRMSData.m_isVisible = value;
        }
        get
        {
            return m_pPacManRMSData.m_isVisible;
        }
    }

    //////////////////////////////////////////////////////////////////////////
    public void MyStart()
    {
        // These resets run before the managers are initialised; on the load path LoadFromSave then
        // replaces the whole data object, so the saved values win over these zeros.
        freezeTime = 0.0f;
        effectFromMovingBadFruitsTime = 0.0f;
        effectZeusHatStunTime = 0.0f;
        fUsingPortalRemainingTime = 0.0f;
        eUsingPortalState = ETeleportState.NONE;
        
        // Both managers get their owner before LoadFromSave, because LoadFromSave hands them their
        // saved sub-data.
        m_animManager.Init(this);
        m_statesManager.Init(this);
        
        if (Logics.LoadRoundDataFromRMS())
        {
            LoadFromSave(Logics.GetPacManRMSDataFromRMS());
        }
        else
        {
            // Depth is forced to 0 only on a fresh start; a loaded round keeps the saved POSITION
            // as stored.
            Vector3 v3Pos = transform.position;
            v3Pos.z = 0.0f;
            transform.position = v3Pos;
            
            // The same five draw orders are applied in LoadFromSave, so both start paths end with
            // identical layering.
            m_pPacManSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_PACMAN);
            m_pSickEffectSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_PACMAN_SICK_EFFECT);
            m_pSickEffectAnimSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_PACMAN_SICK_ANIM_EFFECT);
            m_pHatSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_PACMAN_HAT);
            m_pMagicianChargeSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_PACMAN_HAT_MAGICIAN_CHARGE);

            // A fresh round begins in STARTING; OnReadyToStart later moves it to MOVING.
            m_statesManager.SetCurrentState(PacManStatesManager.EStateTypes.STARTING, false);
        }

    }

    //////////////////////////////////////////////////////////////////////////
    public PacManRMSData PrepareForSave()
    {
        // The transform is not otherwise mirrored in the data object, so the position is copied in
        // at save time, followed by snapshots from both managers.
        m_pPacManRMSData.POSITION = transform.position;
        m_pPacManRMSData.m_pPacManAnimManagerRMSData = m_animManager.PrepareForSave();
        m_pPacManRMSData.m_pPacManStatesManagerRMSData = m_statesManager.PrepareForSave();

        return m_pPacManRMSData;
    }
    
    //////////////////////////////////////////////////////////////////////////
    public void LoadFromSave(PacManRMSData pPacManRMSData)
    {
        // Adopted by reference, so every property accessor now reads and writes the loaded object.
        m_pPacManRMSData = pPacManRMSData;

        transform.position = m_pPacManRMSData.POSITION;
        m_animManager.LoadFromSave(m_pPacManRMSData.m_pPacManAnimManagerRMSData);
        m_statesManager.LoadFromSave(m_pPacManRMSData.m_pPacManStatesManagerRMSData);

        // Sorting orders are set on the renderers rather than stored in the save data, so they are
        // reapplied after loading.
        m_pPacManSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_PACMAN);
        m_pSickEffectSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_PACMAN_SICK_EFFECT);
        m_pSickEffectAnimSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_PACMAN_SICK_ANIM_EFFECT);
        m_pHatSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_PACMAN_HAT);
        m_pMagicianChargeSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_PACMAN_HAT_MAGICIAN_CHARGE);
    }

    //////////////////////////////////////////////////////////////////////////
    public void ResetAfterDying()
    {
        // Clears the same timers and portal state as MyStart, but the stun is cleared through
        // OnSetStunEffect so the interactive and ghost managers are told as well.
        freezeTime = 0.0f;
        effectFromMovingBadFruitsTime = 0.0f;
        fUsingPortalRemainingTime = 0.0f;
        eUsingPortalState = ETeleportState.NONE;
        OnSetStunEffect(false);
        statesManager.SetCurrentState(PacManStatesManager.EStateTypes.STARTING, false);
    }

    //////////////////////////////////////////////////////////////////////////
    public void OnSetStunEffect(bool bNewValue)
    {
        // The flag picks the stun length, either the value from the hats data or 0, and is then
        // forwarded unchanged to the interactive and ghost managers.
        effectZeusHatStunTime = bNewValue ? GlobalDataManager.hats.GetStunEffectTime(false) : 0.0f;
        LogicsManager.Instance.GetLogics().pInteractiveManager.OnSetStunEffect(bNewValue);
        LogicsManager.Instance.GetLogics().pGhostsManager.OnSetStunEffect(bNewValue);
    }

    //////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////

    //////////////////////////////////////////////////////////////////////////
    public void OnReadyToStart()
    {
        // Ends the STARTING phase set by MyStart or ResetAfterDying.
        m_statesManager.SetCurrentState(PacManStatesManager.EStateTypes.MOVING, false);
    }

    //////////////////////////////////////////////////////////////////////////
    public void StepUpdate(float fStepDeltaTime, float fRealStepDeltaTime)
    {
        // The snapshot is taken before the state update so the previous cell and position describe
        // the step's start; states then run before animation so the animation manager sees this
        // step's state.
        previousCellId = crtCellId;
        previousPosition = transform.position;
       
        m_statesManager.StepUpdate(fStepDeltaTime, fRealStepDeltaTime);
        m_animManager.StepUpdate(fStepDeltaTime, fRealStepDeltaTime);
    }

    //////////////////////////////////////////////////////////////////////////
    // USER INPUT REACTION
    public void On_InputDone(GameplayInput.InputTypes inputType)
    {
        // Input is not acted on here; the current state in the states manager decides how to
        // react.
        m_statesManager.On_InputDone(inputType);
    }

    //////////////////////////////////////////////////////////////////////////
    public void OnRoundEnded()
    {
        // Switches to the END state when the round finishes.
        m_statesManager.SetCurrentState(PacManStatesManager.EStateTypes.END, false);
    }

    //////////////////////////////////////////////////////////////////////////
    private void OnChangedCurrentCell()
    {
        // Only SetPosition calls this, and only when the cell id changed; the audio manager is
        // told even when the new cell is -1, while the tile logic below needs a real tile.
        SpecificAudioManager.Instance.OnPacManChangedCell(crtCellId);

        if(crtCellId != -1)
        {
            // A finished teleport counts as over once the character reaches a real tile, so the
            // portal checks elsewhere see NONE from here on.
            if(eUsingPortalState == ETeleportState.DONE)
            {
                eUsingPortalState = ETeleportState.NONE;
            }

            // In tutorial stages, entering a tile whose starting content includes the tunnels
            // display trigger restarts the level manager's tunnel hint timer with the configured
            // duration.
            if(LogicsManager.Instance.GetLogics() != null && Logics.IsTutorialStage() && LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[crtCellId].HasStartContentOfType(EInteractiveObjectType.TUNNELS_DISPLAY_TRIGGER) == true)
            {
                LogicsManager.Instance.GetLogics().pLevelManager.fTunnelHintDisplayTimer = Logics.GetGameplayDataManager().GetTunnelHintDisplayTimer();
            }

            // Lets the entered tile run its own reaction to the character.
            LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[crtCellId].OnPacmanEnteredMe();
        }
    }

    //////////////////////////////////////////////////////////////////////////
    // MR MAGICIAN //
    private int GetTargetIfIsAGoodTileToShotASpell(int nTileId, int nPacmanRow, int nPacmanColumn, bool bCheckOnTheSameRow)
    {
        // Returns -1 unless the tile is on the character's row (row mode) or column (column mode),
        // 1 to GetSpellMaxTilesDistanceToTarget tiles away, with no wall or missing tile strictly
        // between them. Otherwise it returns the far end of that line beyond the tile: the first
        // wall hit, or the last open tile before the grid ends. Example: character at row 3 column
        // 2, ghost at column 5 and a maximum of 6 give a distance of 3; columns 3 and 4 are
        // checked, then the walk goes on from column 6. A wall at column 8 makes (3,8) the target;
        // the grid ending at 8 makes (3,7) the target.
        int nTargetTileId = -1;

        int nTileRow = -1;
        int nTileCol = -1;

        // Row and column come back through the ref arguments; both stay -1 if the lookup fails.
        Logics.GetGameplayDataManager().GetStageMazeData().GetTileRowColumn(nTileId, ref nTileRow, ref nTileCol);

        if(nPacmanRow != -1 && nPacmanColumn != -1)
        {
            // These defaults make the span -1 when the tile is not aligned with the character, so
            // the distance test below fails and -1 is returned; the same tile gives a span of 0
            // and also fails.
            int nStartLoop = 0;
            int nEndLoop = -1;

            if(bCheckOnTheSameRow == true && nPacmanRow == nTileRow)
            {
                nStartLoop = Mathf.Min(nPacmanColumn, nTileCol);
                nEndLoop = Mathf.Max(nPacmanColumn, nTileCol);
            }
            else if(bCheckOnTheSameRow == false && nPacmanColumn == nTileCol)
            {
                nStartLoop = Mathf.Min(nPacmanRow, nTileRow);
                nEndLoop = Mathf.Max(nPacmanRow, nTileRow);
            }

            int nIntervalDifference = nEndLoop - nStartLoop;

            if(nIntervalDifference > 0 && nIntervalDifference <= GlobalDataManager.hats.GetSpellMaxTilesDistanceToTarget())
            {
                nTargetTileId = nTileId;

                StageMazeData pStageMazeData = Logics.GetGameplayDataManager().GetStageMazeData();

                // Interval
                for(int i = nStartLoop + 1; i < nEndLoop; i++)
                {
                    // In row mode the row is fixed and i is the column; in column mode the column
                    // is fixed and i is the row.
                    int nTile = pStageMazeData.GetTileIdx((bCheckOnTheSameRow == true) ? nPacmanRow : i, (bCheckOnTheSameRow == true) ? i : nPacmanColumn);

                    if(nTile == -1 || pStageMazeData.m_arrTilesData[nTile].m_eTileType == StageMazeTileData.ETileType.WALL)
                    {
                        nTargetTileId = -1;
                        break;
                    }
                }

                if(nTargetTileId != -1)
                {
                    // Step of +1 or -1 that points from the character toward the tile, so the walk
                    // goes on past the tile away from the character.
                    int nLoopReversed = (bCheckOnTheSameRow == true) ? (((nPacmanColumn > nTileCol) ? (-1) : (1))) : (((nPacmanRow > nTileRow) ? (-1) : (1)));

                    // Begins one tile beyond the aligned tile, which is already known to be open.
                    int nStart = ((bCheckOnTheSameRow == true) ? nTileCol : nTileRow) + nLoopReversed;

                    bool bStop = false;
                    while(bStop == false)
                    {
                        int nTile = pStageMazeData.GetTileIdx((bCheckOnTheSameRow == true) ? nPacmanRow : nStart, (bCheckOnTheSameRow == true) ? nStart : nPacmanColumn);

                        if(nTile == -1 || pStageMazeData.m_arrTilesData[nTile].m_eTileType == StageMazeTileData.ETileType.WALL)
                        {
                            // A wall tile itself becomes the target; a missing tile (-1) leaves
                            // the last open tile as the target.
                            if(nTile != -1)
                            {
                                nTargetTileId = nTile;
                            }

                            bStop = true;

                            break;
                        }
                        else
                        {
                            nTargetTileId = nTile;
                        }

                        nStart += nLoopReversed;
                    }
                }
            }
        }
        
        return nTargetTileId;
    }

    //////////////////////////////////////////////////////////////////////////
    public void CheckMagicianHatLogic()
    {
        // Spells are only cast while the magician hat is the selected hat for the round.
        if(Logics.s_pRoundStaticRMSData.eSelectedHatType != EHatType.HAT_MAGICIAN)
        {
            return;
        }
        
        // Needs at least one stacked spell and the character on a real tile; each call casts at
        // most one spell and uses up one stacked spell.
        if(Logics.s_pRoundStaticRMSData.nHatMagicianNbOfSpellsStacked > 0 && crtCellId != -1)
        {
            int nTargetTileId = -1;

            int nPacmanRow = -1;
            int nPacmanColumn = -1;

            // Moving left or right aims along the row; any other direction, including zero, aims
            // along the column.
            bool bCheckOnTheSameRow = (crtDirection == DirectionVector2.left || crtDirection == DirectionVector2.right);

            Logics.GetGameplayDataManager().GetStageMazeData().GetTileRowColumn(crtCellId, ref nPacmanRow, ref nPacmanColumn);
            
            Ghost pGhostTarget = null;
            InteractiveObject pInteractiveObjTarget = null;

            if(nPacmanRow != -1 && nPacmanColumn != -1)
            {
                // GHOSTS //
                foreach(Ghost pGhost in LogicsManager.Instance.GetLogics().pGhostsManager.m_ghostsList)
                {
                    // A ghost qualifies only if it is in the NORMAL state, not mid-vortex, on a
                    // tile, IN_MAZE, and not already targeted by a spell.
                    bool bCheckGhost = (pGhost != null && pGhost.crtState == Ghost.EState.NORMAL);

                    if(bCheckGhost == true)
                    {
                        bCheckGhost &= (pGhost.eUsingVortexState == ETeleportState.NONE || pGhost.eUsingVortexState == ETeleportState.DONE);
                    }

                    if(bCheckGhost == true)
                    {
                        bCheckGhost &= (pGhost.crtCellId != -1 && pGhost.crtMovingStateType == Ghost.EMovingStateTypes.IN_MAZE && pGhost.attackedBySpellID == -1);
                    }

                    if(bCheckGhost == false)
                    {
                        continue;
                    }

                    // Ghosts are tried in list order, and the first one in line with a clear path
                    // wins.
                    nTargetTileId = GetTargetIfIsAGoodTileToShotASpell(pGhost.crtCellId, nPacmanRow, nPacmanColumn, bCheckOnTheSameRow);

                    if(nTargetTileId != -1)
                    {
                        pGhostTarget = pGhost;
                        break;
                    }
                }
                
                // MOVING BAD FRUITS //
                if(nTargetTileId == -1)
                {
                    for(int i = 0; i < LogicsManager.Instance.GetLogics().pInteractiveManager.m_interactiveObjectsList.Count; i++)
                    {
                        // A fruit qualifies only if it is not marked for destruction, is a
                        // MOVING_BAD_FRUIT, sits on a tile, and is not already targeted by a
                        // spell.
                        bool bCheckMovingBadFruit = (LogicsManager.Instance.GetLogics().pInteractiveManager.m_interactiveObjectsList[i].markedToDestroy == false 
                            && LogicsManager.Instance.GetLogics().pInteractiveManager.m_interactiveObjectsList[i].type == EInteractiveObjectType.MOVING_BAD_FRUIT
                            && LogicsManager.Instance.GetLogics().pInteractiveManager.m_interactiveObjectsList[i].crtTileId != -1
                            && LogicsManager.Instance.GetLogics().pInteractiveManager.m_interactiveObjectsList[i].attackedBySpellID == -1);

                        if(bCheckMovingBadFruit == false)
                        {
                            continue;
                        }

                        nTargetTileId = GetTargetIfIsAGoodTileToShotASpell(LogicsManager.Instance.GetLogics().pInteractiveManager.m_interactiveObjectsList[i].crtTileId, nPacmanRow, nPacmanColumn, bCheckOnTheSameRow);

                        if(nTargetTileId != -1)
                        {
                            pInteractiveObjTarget = LogicsManager.Instance.GetLogics().pInteractiveManager.m_interactiveObjectsList[i];
                            break;
                        }
                    }
                }
            }
            
            if(nTargetTileId != -1)
            {
                // The spell is created through the interactive manager and sent from the
                // character's cell toward the end tile returned by the helper, which can lie past
                // the creature itself.
                Spell pSpell = LogicsManager.Instance.GetLogics().pInteractiveManager.AddInteractiveObject(EInteractiveObjectType.HAT_MAGICIAN__SPELL, -1).GetComponent<Spell>();
                pSpell.SetProps(crtCellId, nTargetTileId);

                // Stamping the spell id on the target makes later calls skip it, because both
                // filters require attackedBySpellID to be -1.
                if(pGhostTarget != null)
                {
                    pGhostTarget.attackedBySpellID = pSpell.uniqueID;
                }
                else if(pInteractiveObjTarget != null)
                {
                    pInteractiveObjTarget.attackedBySpellID = pSpell.uniqueID;
                }

                SpecificAudioManager.Instance.OnMagicianSpellIsCasted();

                Logics.s_pRoundStaticRMSData.nHatMagicianNbOfSpellsStacked--;
            }
        }
    }

    //////////////////////////////////////////////////////////////////////////
    public bool CanEatGhosts()
    {
        // True only when visible, in MOVING or WAITING, not mid-teleport, and with no
        // moving-bad-fruit effect running.
        if(isVisible == false)
        {
            return false;
        }

        if(m_statesManager.GetCurrentStateType() == PacManStatesManager.EStateTypes.MOVING
            || m_statesManager.GetCurrentStateType() == PacManStatesManager.EStateTypes.WAITING)
        {
            if((eUsingPortalState == ETeleportState.NONE || eUsingPortalState == ETeleportState.DONE)
                && effectFromMovingBadFruitsTime <= 0.0f)
            {
                return true;
            }
        }

        return false;
    }

    //////////////////////////////////////////////////////////////////////////
    public bool CanEat(EInteractiveObjectType pEInteractiveObjectType)
    {
        // The listed food types share the ghost-eating conditions, so none can be eaten while the
        // bad-fruit effect runs; any other type always returns true.
        switch(pEInteractiveObjectType)
        {
            case EInteractiveObjectType.PELLET:
            case EInteractiveObjectType.POWER_PELLET:
            case EInteractiveObjectType.FRUIT:
            case EInteractiveObjectType.BONUS_FRUIT_PELLET:
            case EInteractiveObjectType.FAT_PELLET:
            case EInteractiveObjectType.FAST_PELLET:
            case EInteractiveObjectType.MOVING_FRUIT:
            case EInteractiveObjectType.MOVING_BAD_FRUIT:
                return CanEatGhosts();

            default:
                return true;
        }
    }

    //////////////////////////////////////////////////////////////////////////
    public bool CanCollideWithMovingObjects()
    {
        // The same test as CanEatGhosts but without the bad-fruit timer, so the character still
        // collides with moving objects while that effect runs.
        if(isVisible == false)
        {
            return false;
        }

        if(m_statesManager.GetCurrentStateType() == PacManStatesManager.EStateTypes.MOVING
            || m_statesManager.GetCurrentStateType() == PacManStatesManager.EStateTypes.WAITING)
        {
            if(eUsingPortalState == ETeleportState.NONE || eUsingPortalState == ETeleportState.DONE)
            {
                return true;
            }
        }

        return false;
    }

    //////////////////////////////////////////////////////////////////////////
    public void KillMe()
    {
        if (PacMan.DEBUG_GODMODE)
        {
            return;
        }
        
        // While a teleport is in progress the kill is ignored entirely: no DYING state is entered
        // and no lost life is counted.
        if(eUsingPortalState == ETeleportState.NONE || eUsingPortalState == ETeleportState.DONE)
        {
            m_statesManager.SetCurrentState(PacManStatesManager.EStateTypes.DYING, false);

            Logics.gameplayStatsRMSData.m_nLostLives++;
        }
    }

    //////////////////////////////////////////////////////////////////////////
    // !! Called from animation event
    public void SetVisibility(bool visible)
    {
        // The data flag is stored as well, so saved visibility matches the shown state.
        isVisible = visible;
        
        m_pPacManSpriteRenderer.gameObject.SetActive(visible);
        m_pSickEffectSpriteRenderer.gameObject.SetActive(visible);
        m_pHatSpriteRenderer.gameObject.SetActive(visible);
        m_pMagicianChargeSpriteRenderer.gameObject.SetActive(visible);
    }

    //////////////////////////////////////////////////////////////////////////
    // !! Called from animation event
    public void OnDeathAnimationEnded()
    {
        // Hands control to the level manager once the death animation finishes.
        LogicsManager.Instance.GetLogics().pLevelManager.OnPacManDeathAnimEnded();
    }

    //////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////

    //////////////////////////////////////////////////////////////////////////
    public float GetCurrentSpeed()
    {
        // The energized speed is used during blue time, otherwise the normal speed.
        return (LogicsManager.Instance.GetLogics().pLevelManager.IsBlueTimeOn())
                   ? Logics.GetGameplayDataManager().GetPacmanSpeedEnergized() 
                   : Logics.GetGameplayDataManager().GetPacmanSpeedNormal();
    }

    //////////////////////////////////////////////////////////////////////////
    public void SetPosition(float x, float y)
    {
        // Keeps the current depth; only x and y change.
        transform.position = new Vector3(x, y, transform.position.z);

        int prevCellId = crtCellId;
        // The cell is recomputed on every move, but OnChangedCurrentCell runs only on a change:
        // moving inside cell 10 fires nothing, while crossing into 11 fires it once, and so does
        // leaving to -1.
        crtCellId = LogicsManager.Instance.GetLogics().pStageMaze.GetCellAtPosition(transform.position);
        if(prevCellId != crtCellId)
        {
            OnChangedCurrentCell();
        }
    }

    //////////////////////////////////////////////////////////////////////////
    public void SetPosition(Vector2 position)
    {
        // Vector2 form of the position setter, with the same cell-change handling.
        SetPosition(position.x, position.y);
    }

    //////////////////////////////////////////////////////////////////////////
    public void SetWantedDirection(DirectionVector2 direction)
    {
        // The swipe animation event is raised on every call, even when the direction is unchanged.
        wantedDirection = direction;

        LogicsManager.Instance.GetLogics().pLevelManager.GenerateSwipeAnimationEvent();
    }

    //////////////////////////////////////////////////////////////////////////
    public void SetDirection(DirectionVector2 direction, bool setAnimation = true)
    {
        // Passing false changes the direction without changing the animation state.
        crtDirection = direction;
        
        if (setAnimation)
        {
            m_animManager.SetNextAnimState_ForDirection(crtDirection);
        }
    }

    //////////////////////////////////////////////////////////////////////////
    public DirectionVector2 GetDirectionFromInput(GameplayInput.InputTypes input)
    {
        // Only the four swipe inputs map to directions; any other input gives a zero vector.
        switch (input)
        {
            case GameplayInput.InputTypes.SWIPE_RIGHT:
                return DirectionVector2.right;
            case GameplayInput.InputTypes.SWIPE_LEFT:
                return DirectionVector2.left;
            case GameplayInput.InputTypes.SWIPE_UP:
                return DirectionVector2.up;
            case GameplayInput.InputTypes.SWIPE_DOWN:
                return DirectionVector2.down;

            default:
                return DirectionVector2.zero;
        }
    }

    //////////////////////////////////////////////////////////////////////////
    public void SetCachedInput(GameplayInput.InputTypes input)
    {
        // The input is only stored here; this class never reads it back.
        cachedInput = input;
    }

//////////////////////////////////////////////////////////////////////////
}
