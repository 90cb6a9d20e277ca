/*
 * Defines PacMan's behavior states. A serializable data object holds the values a state saves, a
 * base state runs timers shared by all states, and derived states add their own start and step
 * logic. Each derived override calls the base first and returns false if the base does. The base
 * StepUpdate counts down the bad-fruit and stun effects and drives teleports, moving PacMan at the
 * midpoint and switching to waiting if a wall blocks the exit. The dying state freezes the scene,
 * then after a delay hides the ghosts and starts the death animation; the end state requests idle.
 */
using UnityEngine;

[System.Serializable]
public class PacManStateRMSData  // Let it be a normal class (not inherited from IRMSObject) so it can be easy embeded in another IRMSObject
{
    [HideInInspector]
    public float m_fFreezeTime = -1;              // -1 if PacMan is not dying; if >= 0, the amount of freeze time remained'
    [HideInInspector]
    public Vector2 m_pTargetPos = Vector2.zero;   // The target pos for tweening
    [HideInInspector]
    public int m_nOldPacmanCellId = -1;           // The ID of the Cell where PacMan was last frame (so we can check if PacMan just eneted in a new Cell). -1 if none;
}

public class PacManState
{
	protected PacMan m_pacman;
    protected PacManStatesManager m_statesManager;

    #region RMS Data
    [HideInInspector]
    public PacManStateRMSData m_pPacManStateRMSData = new PacManStateRMSData();
    #endregion

    public virtual void	    Init(PacMan pacman, PacManStatesManager statesManager)
    {
        m_pacman = pacman;
        m_statesManager = statesManager;
    }

    public PacManStateRMSData PrepareForSave()
    {
        return m_pPacManStateRMSData;
    }

    public void LoadFromSave(PacManStateRMSData pPacManStateRMSData)
    {
        m_pPacManStateRMSData = pPacManStateRMSData;
    }

    public virtual bool     StepUpdate(float fStepDeltaTime, float fRealStepDeltaTime)
    {
        // The effect ends on the step whose real time reaches it. For example, with 0.3 left and a
        // step of 0.5 it is zeroed. The end sound plays only on that step, because later steps
        // find 0.
        if(m_pacman.effectFromMovingBadFruitsTime>fRealStepDeltaTime)
        {
            m_pacman.effectFromMovingBadFruitsTime -= fRealStepDeltaTime;
        }
        else
        {
            if (m_pacman.effectFromMovingBadFruitsTime > 0)
            {
                SpecificAudioManager.Instance.OnPacmaBadFruitEffectOver();
            }
            m_pacman.effectFromMovingBadFruitsTime = 0;
        }

        // Unlike the bad-fruit timer, the stun timer is not zeroed here; ending it is handed to
        // OnSetStunEffect(false).
        if (m_pacman.effectZeusHatStunTime > fRealStepDeltaTime)
        {
            m_pacman.effectZeusHatStunTime -= fRealStepDeltaTime;
        }
        else if (m_pacman.effectZeusHatStunTime > 0)
        {
            m_pacman.OnSetStunEffect(false);
        }

        if (m_pacman.eUsingPortalState != ETeleportState.NONE &&
            m_pacman.eUsingPortalState != ETeleportState.DONE)
        {
            if (m_pacman.fUsingPortalRemainingTime > 0)
            {
                if (m_pacman.fUsingPortalRemainingTime > fRealStepDeltaTime)
                    m_pacman.fUsingPortalRemainingTime -= fRealStepDeltaTime;
                else
                    m_pacman.fUsingPortalRemainingTime = 0;

                // At the halfway point the state flips from ENTER to EXIT and PacMan moves to the
                // center of the target tile. This is where the fade in PacManAnimManager reaches
                // zero alpha.
                if (m_pacman.eUsingPortalState == ETeleportState.ENTER &&
                    m_pacman.fUsingPortalRemainingTime <= Logics.GetGameplayDataManager().GetPacmanUsingPortalTotalTime() / 2)
                {
                    //Teleport pacman
                    m_pacman.eUsingPortalState = ETeleportState.EXIT;
                    m_pacman.SetPosition(LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[m_pacman.nPortalTargetTile].GetSubPosition(ETileSubpositionType.CENTER));

                    SpecificAudioManager.Instance.OnPacmaExitPortal();
                }

                if (m_pacman.eUsingPortalState == ETeleportState.EXIT &&
                    m_pacman.fUsingPortalRemainingTime <= 0)
                {
                    // Checks one cell ahead in the current direction: the row changes by minus the
                    // y component and the column by the x component. If that cell is off the maze
                    // (-1) or a wall, PacMan goes to WAITING.
                    int nDirCellToCheck = Logics.GetGameplayDataManager().GetStageMazeData().GetTileIdx_AddRowColumn(m_pacman.crtCellId, -1 * m_pacman.crtDirection.y, m_pacman.crtDirection.x);
                    if (nDirCellToCheck == -1 || Logics.GetGameplayDataManager().GetStageMazeData().m_arrTilesData[nDirCellToCheck].m_eTileType == StageMazeTileData.ETileType.WALL)
                    {
                        m_statesManager.SetCurrentState(PacManStatesManager.EStateTypes.WAITING, false);
                    }

                    // Once the state is DONE, the portal branch above is skipped on later steps.
                    m_pacman.eUsingPortalState = ETeleportState.DONE;
                }
            }
        }
        
        return true;
    }

    public virtual bool     StartState()
    {
        return true;
    }
    public virtual bool     EndState()
    {
        return true;
    }

    public virtual bool     On_InputDone(GameplayInput.InputTypes inputType)
    {
        return true;
    }
}

//////////////////////////////////////////////////////////////////////////

public class PacManState_Dying : PacManState
{
    /// <summary>
    /// Seconds of freeze left; -1 after Init. It lives in the saved data, so a loaded game resumes
    /// the countdown.
    /// </summary>
    private float freezeTimer { get { return m_pPacManStateRMSData.m_fFreezeTime; } set { m_pPacManStateRMSData.m_fFreezeTime = value; } }

    public override void	    Init(PacMan pacman, PacManStatesManager statesManager)
    {
        base.Init(pacman, statesManager);

		freezeTimer = -1.0f;
    }

    public override bool        StartState()
    {
        if (!base.StartState())
            return false;

        // PacMan's death is reported first. Then the ghosts and PacMan's own animation are frozen
        // for the configured time.
        LogicsManager.Instance.GetLogics().pLevelManager.OnPacManDied();

        // All characters Freeze, and the deactivation of the Ghosts will be dealt with below
        LogicsManager.Instance.GetLogics().pGhostsManager.SetFreezeGhostsInPosition(true);

        m_pacman.animManager.SetFreeze(true);
        
        freezeTimer = Logics.GetGameplayDataManager().GetPacmanDyingFreezeTime();

        return true;
    }

    public override bool        StepUpdate(float fStepDeltaTime, float fRealStepDeltaTime)
    {
        if (!base.StepUpdate(fStepDeltaTime, fRealStepDeltaTime))
            return false;

        // Runs only while time is left, so the release below happens once. For example, with 1.0 s
        // and 0.4 s steps it fires on the third step at -0.2. A freeze time of 0 or less skips it
        // entirely.
        if(freezeTimer > 0)
        {
            freezeTimer -= fRealStepDeltaTime;

            if(freezeTimer <=0 )
            {
                LogicsManager.Instance.GetLogics().pGhostsManager.HideGhosts();

                // DEATH is only requested here, so the anim manager starts it from frame 0 at its
                // next StepUpdate.
                m_pacman.animManager.SetNextAnimState(PacManAnimManager.EAnimStates.DEATH);
                m_pacman.animManager.SetFreeze(false);

                SpecificAudioManager.Instance.OnPacManStartDeathAnim();
            }
        }

        return true;
    }

    public override bool        EndState()
    {
        if (!base.EndState())
            return false;

        return true;
    }
}

//////////////////////////////////////////////////////////////////////////

public class PacManState_End : PacManState
{
    public override bool 	    StartState()
    {
        if (!base.StartState())
            return false;

        // The state is requested, not forced, so the change shows at the anim manager's next
        // StepUpdate.
        m_pacman.animManager.SetNextAnimState(PacManAnimManager.EAnimStates.IDLE);

        return true;
    }
}
