/*
 * Creates the ghosts enabled in the stage data and runs them each simulation step. Before updating
 * every ghost, it advances several shared clocks: the animation frame clock, the freeze after a
 * ghost is eaten, the attack/rest alternation and a timer that runs while no pellet is eaten. It
 * also decides when ghosts leave the nest, in one of three ways: through a global pellet counter
 * checked against configured thresholds, through the own counter of the next ghost in exit order,
 * or by force when no pellet is eaten for a while. All persistent values live in
 * GhostsManagerRMSData behind the properties, so saving captures them together with each ghost's
 * record. MyStart must run before StepUpdate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GhostsManager : MonoBehaviour
{
    /// <summary>
    /// Backing store for every property below. LoadFromSave replaces it as a whole.
    /// </summary>
    [HideInInspector]
    public GhostsManagerRMSData m_pGhostsManagerRMSData = new GhostsManagerRMSData();
    /// <summary>
    /// Filled by CreateGhosts in stage data order, holding only the ghosts whose prefab was found.
    /// </summary>
    [HideInInspector]
    public List< Ghost > m_ghostsList = new List< Ghost >();

    /// <summary>
    /// Next unique ID to hand to Ghost.Init. It grows by one per created ghost.
    /// </summary>
    public int ghostsCounter { get { return m_pGhostsManagerRMSData.m_nGhostsCounter; } set { m_pGhostsManagerRMSData.m_nGhostsCounter = value; } }
    public int animFrameCount { get { return m_pGhostsManagerRMSData.m_nAnimFrameCount; } set { m_pGhostsManagerRMSData.m_nAnimFrameCount = value; } }
    /// <summary>
    /// True only during the StepUpdate in which animFrameCount advanced. It is cleared at the end
    /// of that step, after every ghost has been updated.
    /// </summary>
    public bool shouldUpdateFrameAnim { get { return m_pGhostsManagerRMSData.m_bShouldUpdateFrameAnim; } set { m_pGhostsManagerRMSData.m_bShouldUpdateFrameAnim = value; } }
    public float animTimer { get { return m_pGhostsManagerRMSData.m_nAnimTimer; } set { m_pGhostsManagerRMSData.m_nAnimTimer = value; } }
    public bool crtAttackSequenceIsAttack { get { return m_pGhostsManagerRMSData.m_crtAttackSequenceIsAttack; } set { m_pGhostsManagerRMSData.m_crtAttackSequenceIsAttack = value; } }
    public float crtAttackSequenceTimer { get { return m_pGhostsManagerRMSData.m_crtAttackSequenceTimer; } set { m_pGhostsManagerRMSData.m_crtAttackSequenceTimer = value; } }
    public int crtAttackSequenceIdx { get { return m_pGhostsManagerRMSData.m_crtAttackSequenceIdx; } set { m_pGhostsManagerRMSData.m_crtAttackSequenceIdx = value; } }
    public int getTileAboveNestLeftDoor_id { get { return m_pGhostsManagerRMSData.m_nTileAboveNestLeftDoor_id; } set { m_pGhostsManagerRMSData.m_nTileAboveNestLeftDoor_id = value; } }
    public int getTileAboveNestRightDoor_id { get { return m_pGhostsManagerRMSData.m_nTileAboveNestRightDoor_id; } set { m_pGhostsManagerRMSData.m_nTileAboveNestRightDoor_id = value; } }
    /// <summary>
    /// A value of -1 means the global counter is off. A value of 0 or more counts pellets eaten
    /// since the last reset after Pacman's death.
    /// </summary>
    public int nestExitGlobalCounter { get { return m_pGhostsManagerRMSData.m_nestExitGlobalCounter; } set { m_pGhostsManagerRMSData.m_nestExitGlobalCounter = value; } }
    /// <summary>
    /// Position in arrNestExitGhostsInOrder of the next ghost to release. Once it passes the end,
    /// no ghost is left to release.
    /// </summary>
    public int nestExitGhostOrderIdx { get { return m_pGhostsManagerRMSData.m_nestExitGhostOrderIdx; } set { m_pGhostsManagerRMSData.m_nestExitGhostOrderIdx = value; } }
    public float nestExitNoEatTimer { get { return m_pGhostsManagerRMSData.m_nestExitNoEatTimer; } set { m_pGhostsManagerRMSData.m_nestExitNoEatTimer = value; } }
    /// <summary>
    /// Holds ghost unique IDs in exit order, not EGhostID values.
    /// </summary>
    public List< int > arrNestExitGhostsInOrder { get { return m_pGhostsManagerRMSData.m_arrNestExitGhostsInOrder; } set { m_pGhostsManagerRMSData.m_arrNestExitGhostsInOrder = value; } }
    public float timerGhostDeath { get { return m_pGhostsManagerRMSData.m_timerGhostDeath; } set { m_pGhostsManagerRMSData.m_timerGhostDeath = value; } }
    public int crtDyingGhostUniqueID { get { return m_pGhostsManagerRMSData.m_nCrtDyingGhostUniqueID; } set { m_pGhostsManagerRMSData.m_nCrtDyingGhostUniqueID = value; } }

    //--------------------------------------------
    // Data Members
    [Serializable]
    public class GhostAssocData 
	{ 
		/// <summary>
		/// Maps a ghost ID to the prefab that CreateGhost instantiates, looked up through
		/// GlobalDataManager.ghostsAssocList.
		/// </summary>
		public EGhostID ghostId; 
		public Ghost prefab; 
	}
    
    //--------------------------------------------
    // Methods
    public void MyStart()
    {
        // Tiles at offsets (-1, 0) and (-1, 1) relative to the nest's left door.
        getTileAboveNestLeftDoor_id = Logics.GetGameplayDataManager().GetStageMazeData().GetTileIdxRelativeToNestLeftDoor(-1, 0);
        getTileAboveNestRightDoor_id = Logics.GetGameplayDataManager().GetStageMazeData().GetTileIdxRelativeToNestLeftDoor(-1, 1);

        nestExitGhostOrderIdx = 0;

        // The global counter starts off. Only ResetAfterPacmanDeath switches it on.
        nestExitGlobalCounter = -1;
        nestExitNoEatTimer = Logics.GetGameplayDataManager().GetNestExitNoEatTime();

        // Ghosts are created before loading, so LoadFromSave can match saved records to them by
        // ghostId.
        CreateGhosts();

        // A loaded round restores the timers, counters and exit order from the save instead of
        // starting fresh.
        if (Logics.LoadRoundDataFromRMS())
        {
            LoadFromSave(Logics.GetGhostsManagerRMSDataFromRMS());
        }
        else
        {
            StartAttackSequence();

            ReadGhostsNestExitOrder();
            // Releases at once any leading ghosts whose counters already allow them to exit.
            CheckGhostForExitingTheNest();
        }        
    }

    public GhostsManagerRMSData PrepareForSave()
    {
        // Builds a fresh list of records. The "== true" test uses Unity's object-to-bool
        // conversion, so destroyed ghosts are skipped.
        m_pGhostsManagerRMSData.m_GhostRMSDataList = new List<GhostRMSData>();
        m_pGhostsManagerRMSData.m_GhostRMSDataList.Clear();

        foreach (var crtGhost in m_ghostsList)
        {
            if (crtGhost == true)
            {
                m_pGhostsManagerRMSData.m_GhostRMSDataList.Add(crtGhost.PrepareForSave());
            }
        }

        return m_pGhostsManagerRMSData;
    }

    public void LoadFromSave(GhostsManagerRMSData pGhostsManagerRMSData)
    {
        // The saved object replaces the live one, so every property now reads the saved values.
        m_pGhostsManagerRMSData = pGhostsManagerRMSData;

        if (m_pGhostsManagerRMSData.m_GhostRMSDataList != null)
        {
            foreach (var crtGhost in m_ghostsList)
            {
                if (crtGhost != null)
                {
                    // Records are matched by ghostId. A ghost with no saved record keeps its
                    // current state.
                    GhostRMSData pGhostRMSData = m_pGhostsManagerRMSData.m_GhostRMSDataList.Find(x => x.m_ghostId == crtGhost.ghostId);

                    if (pGhostRMSData != null)
                    {
                        crtGhost.LoadFromSave(pGhostRMSData);
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// After Pacman dies, the exit order and no-eat timer restart, every ghost is shown and reset,
    /// and nest exit switches to the global counter starting at 0.
    /// </summary>
    public void ResetAfterPacmanDeath()
    {
        nestExitGhostOrderIdx = 0;
        nestExitNoEatTimer = Logics.GetGameplayDataManager().GetNestExitNoEatTime();

        StartAttackSequence();

        foreach (var crtGhost in m_ghostsList)
        {
            crtGhost.gameObject.SetActive(true);
            crtGhost.ResetAfterPacmanDeath();
        }

        nestExitGlobalCounter = 0;
        // Running the check with the counter at 0 releases at once the ghost whose threshold is 0,
        // if it is still waiting.
        OnNestExitGlobalCounterUpdated();
    }

    void StartAttackSequence()
    {
        // The sequence starts in attack mode unless rest mode is set. Each list entry is a
        // duration scaled by the multiplier. Example: entries [7, 20] with multiplier 1 give 7 s
        // in the first mode, then a flip, 20 s, another flip, and that mode stays. With an empty
        // list the index and timer keep their old values.
        crtAttackSequenceIsAttack = Logics.GetGameplayDataManager().GetRestMode() == false;

        if (Logics.GetGameplayDataManager().GetGhostsAttackSequenceList().Length > 0)
        {
            crtAttackSequenceIdx = 0;
            crtAttackSequenceTimer = Logics.GetGameplayDataManager().GetGhostsAttackSequenceList()[crtAttackSequenceIdx] * Logics.GetGameplayDataManager().GetGhostsOrientationChangeTimeMultiplier();
        }
    }

    void CreateGhosts()
    {
        m_ghostsList.Clear();

        // Only enabled entries are created. CreateGhost silently skips a ghost with no associated
        // prefab.
        for (int i=0; i < Logics.GetGameplayDataManager().GetStageMazeData().m_arrGhostsList.Length; ++i)
        {
            if (Logics.GetGameplayDataManager().GetStageMazeData().m_arrGhostsList[i].m_bEnable == true)
            {
                CreateGhost(Logics.GetGameplayDataManager().GetStageMazeData().m_arrGhostsList[i]);
            }
        }
    }

    void CreateGhost(GhostData pGhostData)
    {
        GhostsManager.GhostAssocData pGhostAssocData = GlobalDataManager.Instance.ghostsAssocList.Find(x => x.ghostId == pGhostData.m_eGhostId);

        if ((pGhostAssocData == null) || (pGhostAssocData.prefab == null))
        {
            return;
        }

        Ghost pNewGhost = Instantiate(pGhostAssocData.prefab, LogicsManager.Instance.GetLogics().gameObject.transform);
        // The current counter value becomes the ghost's unique ID.
        pNewGhost.Init(pGhostData, ghostsCounter);
        ghostsCounter++;

        m_ghostsList.Add(pNewGhost);
    }

    /// <summary>
    /// Converts the configured EGhostID exit order into unique IDs, dropping any ID with no created
    /// ghost.
    /// </summary>
    void ReadGhostsNestExitOrder()
    {
        arrNestExitGhostsInOrder.Clear();
  
        Ghost pGhost = null;
        EGhostID[] nGhostsOrderArray = Logics.GetGameplayDataManager().GetGhostsOrderOfNestExit();

        for (int i = 0; i < nGhostsOrderArray.Length; ++i)
        {
            pGhost = GetGhostById(nGhostsOrderArray[i]);

            if (pGhost != null)
            {
                arrNestExitGhostsInOrder.Add(pGhost.uniqueID);
            }
        }
    }

    public void StepUpdate(float fStepDeltaTime, float fRealStepDeltaTime)
    {
        //check if should update frame anim
        animTimer += fRealStepDeltaTime;
        if (animTimer >= Logics.GetGameplayDataManager().GetGhostsAnimFramesTime())
        {
            animFrameCount++;
            shouldUpdateFrameAnim = true;

            // The timer resets to zero rather than subtracting the frame time, so leftover time is
            // dropped.
            animTimer = 0f;
        }

		// The death freeze is active while this timer is positive.
		if (timerGhostDeath > 0f)
        {
            timerGhostDeath -= fRealStepDeltaTime;
            if (timerGhostDeath <= 0f)
            {
                OnTimerGhostDeathEnded();
            }
        }

        // The attack sequence pauses while blue time is on. After the last entry the timer stays
        // at or below zero, so the final mode holds.
        if ((LogicsManager.Instance.GetLogics().pLevelManager.IsBlueTimeOn() == false) && (crtAttackSequenceTimer > 0f))
        {
            crtAttackSequenceTimer -= fStepDeltaTime;
            if (crtAttackSequenceTimer <= 0f)
            {
                crtAttackSequenceIsAttack = !crtAttackSequenceIsAttack;

                OnChangedAttackSequenceState();

                crtAttackSequenceIdx++;
                if (crtAttackSequenceIdx < Logics.GetGameplayDataManager().GetGhostsAttackSequenceList().Length)
                {
                    crtAttackSequenceTimer = Logics.GetGameplayDataManager().GetGhostsAttackSequenceList()[crtAttackSequenceIdx] * Logics.GetGameplayDataManager().GetGhostsOrientationChangeTimeMultiplier();
                }
            }
        }

        // If no pellet is eaten before this runs out, the next ghost in order is forced out and
        // the timer restarts. If no ghost is left, the timer stays expired.
        if (nestExitNoEatTimer > 0f)
        {
            nestExitNoEatTimer -= fStepDeltaTime;
            if (nestExitNoEatTimer <= 0f)
            {
                ForceGhostToExitNest_OnNoEatTime();
            }
        }

        // Ghosts update after the manager's timers, so they see this step's freeze state and frame
        // flag.
        foreach (var crtGhost in m_ghostsList)
        {
            crtGhost.StepUpdate(fStepDeltaTime, fRealStepDeltaTime);
        }

        shouldUpdateFrameAnim = false;
    }
    
    public void OnRoundEnded()
    {
        HideGhosts();
    }

    void OnChangedAttackSequenceState()
    {
        ChangeDirectionsToGhosts();
    }

    /// <summary>
    /// Freezes everything and re-shows a ghost hidden by an earlier death. It then records this
    /// ghost, sets it DEAD, hides it and Pacman, and tells the level manager the state the ghost
    /// had before it died.
    /// </summary>
    public void OnGhostDied(Ghost ghost)
    {
        SetFreezeGhostsInPosition(true);

        // Captured before ChangeState overwrites it.
        Ghost.EState eOldGhostState = ghost.crtState;

        bool bOriginalStunEffect = ghost.stunEffect;

        Ghost pOldDyingGhost = m_ghostsList.Find(x => x.uniqueID == crtDyingGhostUniqueID);
        if (pOldDyingGhost)
        {
            pOldDyingGhost.gameObject.SetActive(true);
        }
        crtDyingGhostUniqueID = ghost.uniqueID;

        ghost.ChangeState(Ghost.EState.DEAD, false);

        ghost.gameObject.SetActive(false);

		LogicsManager.Instance.GetLogics().pPacman.SetVisibility(false);

        LogicsManager.Instance.GetLogics().pLevelManager.OnGhostDied(ghost, eOldGhostState, bOriginalStunEffect);

        // Kills by fire, spell or mine get a tiny timer, so the freeze ends on the next step.
        // Other kills wait the configured freeze time.
        if ((eOldGhostState == Ghost.EState.FRIGHTENED_FIRE_KILL) || (eOldGhostState == Ghost.EState.FRIGHTENED_KILLED_BY_SPELL) || (eOldGhostState == Ghost.EState.FRIGHTENED_KILLED_BY_MINE))
            timerGhostDeath = 0.00001f;
        else
            timerGhostDeath = Logics.GetGameplayDataManager().GetGhostDyingFreezeTime();
    }

    public bool IsAnyGhostDead()
    {
        foreach (var crtGhost in m_ghostsList)
        {
            if (crtGhost.crtState == Ghost.EState.DEAD)
            {
                return true;
            }
        }

        return false;
    }

	/// <summary>
	/// True while the freeze started by OnGhostDied is still counting down.
	/// </summary>
	public bool IsGhostDeathFreezeOn() { return timerGhostDeath > 0f; }

	/// <summary>
	/// Re-shows the hidden ghost, which is still in DEAD state, restores Pacman's visibility and
	/// unfreezes all ghosts.
	/// </summary>
	void OnTimerGhostDeathEnded()
	{       
        Ghost pDyingGhost = m_ghostsList.Find(x => x.uniqueID == crtDyingGhostUniqueID);
        if (pDyingGhost)
        {
            pDyingGhost.gameObject.SetActive(true);
        }

		LogicsManager.Instance.GetLogics().pPacman.SetVisibility(true);
        SetFreezeGhostsInPosition(false);
	}

	public void ChangeDirectionsToGhosts() 
	{ 
		foreach(Ghost crtGhost in m_ghostsList) 
		{ 
			// Only normal ghosts that are not in a teleport are told to change direction.
			if ((crtGhost.crtState == Ghost.EState.NORMAL) && (crtGhost.eUsingVortexState == ETeleportState.NONE))
            {
			    crtGhost.SetChangeDirection(true); 
            }
		} 
	}

	public void MakeGhostsFrightened() 
	{ 
		foreach(Ghost crtGhost in m_ghostsList) 
		{ 
			// Ghosts already frightened enter FRIGHTENED again, with the second argument set to
			// true.
			if ((crtGhost.crtState == Ghost.EState.NORMAL) || (crtGhost.crtState == Ghost.EState.FRIGHTENED) || (crtGhost.crtState == Ghost.EState.FRIGHTENED_FIRE))
            {
			    crtGhost.ChangeState(Ghost.EState.FRIGHTENED, true); 
            }
		} 
	}

	public void EndGhostsFrightened() 
	{ 
		foreach(Ghost crtGhost in m_ghostsList) 
		{
            // Only plain FRIGHTENED ghosts return to NORMAL. Other frightened variants are left as
            // they are.
            if (crtGhost.crtState == Ghost.EState.FRIGHTENED)
            {
                crtGhost.ChangeState(Ghost.EState.NORMAL, false);
            }
		} 
	}

	public void SetFreezeGhostsInPosition(bool freeze) 
	{ 
		foreach(Ghost crtGhost in m_ghostsList) 
		{ 
			crtGhost.freezePosition = freeze; 
		} 

		// Interactive objects freeze together with the ghosts.
		InteractiveManager.SetFreeze(freeze);
	}

	public void HideGhosts()
	{
		foreach(Ghost crtGhost in m_ghostsList) 
		{
			crtGhost.gameObject.SetActive(false);
		}
	}

	public void ShowGhosts()
	{
		foreach(Ghost crtGhost in m_ghostsList) 
		{
			crtGhost.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Returns the first ghost with this ID, or null if there is none.
	/// </summary>
	public Ghost GetGhostById(EGhostID ghostId)
	{
		if (m_ghostsList != null)
		{
            foreach (var crtGhost in m_ghostsList)
            {
                if (crtGhost.ghostId == ghostId)
                {
                    return crtGhost;
                }
            }
        }

		return null;
	}

    /// <summary>
    /// Finds the first threshold equal to the counter. A match on the last entry turns the global
    /// counter off (-1) and re-enables each ghost's own counter. A match at an earlier index i
    /// releases the ghost at position i of the configured exit order, if it is still waiting.
    /// Example: thresholds [0, 7, 17, 32] with counter 7 release the second ghost in order, and 32
    /// returns control to the per-ghost counters.
    /// </summary>
    void OnNestExitGlobalCounterUpdated()
    {
        int[] nGhostsGlobalCounterValuesArray = Logics.GetGameplayDataManager().GetGhostsNestExitGlobalValuesList();
        Ghost ghost = null;

        for (int i = 0; i < nGhostsGlobalCounterValuesArray.Length; ++i)
        {
            if (nGhostsGlobalCounterValuesArray[i] == nestExitGlobalCounter)
            {
                if (i == nGhostsGlobalCounterValuesArray.Length - 1)
                {
                    nestExitGlobalCounter = -1;

                    foreach (var crtGhost in m_ghostsList)
                    {
                        crtGhost.EnableNestExitCounter(); 
                    }
                }
                else
                {
                    ghost = GetGhostById(Logics.GetGameplayDataManager().GetGhostsOrderOfNestExit()[i]);
                    if ((ghost != null) && (ghost.IsWaitingInNest() == true))
                    {
                        OnGhostExitTheNest(ghost);
                    }
                }

                break;
            }
        }

        CheckGhostForExitingTheNest();
    }

    /// <summary>
    /// Every pellet restarts the no-eat timer. While the global counter is on, the pellet counts
    /// toward it. Otherwise only the next ghost in order has its own counter lowered.
    /// </summary>
    public void OnPelletEaten()
    {
        nestExitNoEatTimer = Logics.GetGameplayDataManager().GetNestExitNoEatTime();

        if (nestExitGlobalCounter >= 0)
        {
            nestExitGlobalCounter++;
            
            OnNestExitGlobalCounterUpdated();
        }
        else
        {
            Ghost ghost = GetPreferdGhostToExitNest();
            if (ghost != null)
            {
                ghost.DecreaseNestExitCounter();

                CheckGhostForExitingTheNest();
            }
        }
    }

    public void OnSetStunEffect(bool bNewValue)
    {
        foreach (var crtGhostIt in m_ghostsList)
        {
            crtGhostIt.OnSetStunEffect(bNewValue);
        }
    }

    /// <summary>
    /// Returns null once every ghost in the order has been released, or when the ID matches no
    /// ghost.
    /// </summary>
    Ghost GetPreferdGhostToExitNest()
    {
        Ghost ghost = null;

        if (nestExitGhostOrderIdx < arrNestExitGhostsInOrder.Count)
        {
            ghost = m_ghostsList.Find(x => x.uniqueID == arrNestExitGhostsInOrder[nestExitGhostOrderIdx]);
        }
        
        return ghost;
    }

    /// <summary>
    /// Releases consecutive ghosts while each has its counter enabled and at or below zero, and
    /// stops at the first that does not. The loop ends because each release advances
    /// nestExitGhostOrderIdx.
    /// </summary>
    void CheckGhostForExitingTheNest()
    {
        Ghost ghost = null;

        while (true)
        {
            ghost = GetPreferdGhostToExitNest();
            if (ghost == null)
                break;

            if ((ghost.nestExitCounterEnabled == true) && (ghost.nestExitCounter <= 0))
            {
                OnGhostExitTheNest(ghost);
            }
            else
                break;
        }
    }

    /// <summary>
    /// The order index advances with every release, whatever state the ghost was in.
    /// </summary>
    void OnGhostExitTheNest(Ghost ghost)
    {
        ghost.ExitTheNest();

        nestExitGhostOrderIdx++;
    }

    /// <summary>
    /// Releases the next ghost in order when the no-eat timer expires, then restarts that timer.
    /// </summary>
    void ForceGhostToExitNest_OnNoEatTime()
    {
        Ghost ghost = GetPreferdGhostToExitNest();
        
        if (ghost != null)
        {
            OnGhostExitTheNest(ghost);

            nestExitNoEatTimer = Logics.GetGameplayDataManager().GetNestExitNoEatTime();
        }
    }

    /// <summary>
    /// The result reflects only the last ghost in the exit order. It is false when the order is
    /// empty or that ghost is not found.
    /// </summary>
    public bool IsAnyGhostWaitingInNest()
    {
        bool bResult = false;

        if (arrNestExitGhostsInOrder.Count > 0)
        {
            Ghost ghost = m_ghostsList.Find(x => x.uniqueID == arrNestExitGhostsInOrder[arrNestExitGhostsInOrder.Count - 1]);

            if (ghost != null)
            {
                bResult = ghost.IsWaitingInNest();
            }
        }

        return bResult;
    }
}
