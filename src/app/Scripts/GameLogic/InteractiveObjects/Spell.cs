/*
 * A magician-hat spell that travels once from a start tile to an end tile and kills the first bad
 * fruit or eligible ghost it touches. After Init, SetProps places it on the start tile and turns
 * on movement when the two tiles differ. GetWantedTargetToReach then steers it to the end tile and
 * flags it for removal when it arrives. A hit stops the spell, moves it onto the victim and plays
 * DESTROY, after which UpdateState flags it for removal. The state and tile indices are kept in
 * the save record for LoadFromSave.
 */
using UnityEngine;

public class Spell : InteractiveObject
{
    public SpriteRenderer spellSpriteRenderer;
    /// <summary>
    /// Clip name for each ESpellState, indexed by the enum's integer value; the spell needs no clip
    /// lengths.
    /// </summary>
    private string[] m_arrAnimNames;

    private ESpellState spellState
    {
        get { return m_pInteractiveObjectRMSData.m_eSpellState; }
        set { m_pInteractiveObjectRMSData.m_eSpellState = value; }
    }

    /// <summary>
    /// Tile where the path starts; -1 until SetProps.
    /// </summary>
    private int tileStartIdx
    {
        get { return m_pInteractiveObjectRMSData.m_nTileStartIdx; }
        set { m_pInteractiveObjectRMSData.m_nTileStartIdx = value; }
    }

    /// <summary>
    /// Tile where the path ends; -1 until SetProps.
    /// </summary>
    private int tileEndIdx
    {
        get { return m_pInteractiveObjectRMSData.m_nTileEndIdx; }
        set { m_pInteractiveObjectRMSData.m_nTileEndIdx = value; }
    }

    /// <summary>
    /// Tile the spell is heading to; GetWantedTargetToReach compares it with crtTileId to detect
    /// arrival.
    /// </summary>
    private int currentTargetTileIDX
    {
        get { return m_pInteractiveObjectRMSData.m_nCurrentTargetTileIDX; }
        set { m_pInteractiveObjectRMSData.m_nCurrentTargetTileIDX = value; }
    }

    //-----------------------------------
    // PUBLIC MEMBER FUNCTIONS
    //-----------------------------------
    public override void Init(EInteractiveObjectType eInteractiveObjectType)
    {
        base.Init(eInteractiveObjectType);

        transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        spellSpriteRenderer.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_HAT_MAGICIAN__SPELL);
        tileStartIdx = -1;
        tileEndIdx = -1;
        currentTargetTileIDX = -1;
        needUpdate = true;
        isMoving = false;
        InitAnimation();
        // Must follow InitAnimation, which fills the clip names that SetState plays.
        SetState(ESpellState.ATTACK);
    }

    public void SetProps(int nTileStartIdx, int nTileEndIdx)
    {
        tileStartIdx = nTileStartIdx;
        tileEndIdx = nTileEndIdx;
        // Equal start and end tiles leave the spell standing on that tile.
        isMoving = (tileStartIdx != tileEndIdx);
        // Indexes the maze tiles directly, so both indices must be valid tile indices; the -1 set
        // by Init is not one.
        SetPosition(LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[tileStartIdx].GetSubPosition(ETileSubpositionType.CENTER));

        if (isMoving)
        {
            considerOppositeDirection = true;
            targetPoint = LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[tileStartIdx].GetSubPosition(ETileSubpositionType.CENTER);
            // The target starts as the start tile, so the first GetWantedTargetToReach call
            // switches it to the end tile.
            currentTargetTileIDX = tileStartIdx;
            SetDirection(DirectionVector2.GetRandomDirection());
            crtTileId = tileStartIdx;
            SetNewWantedTargetPoint();
            SetTrackMovement(true);
        }
    }

    public override void LoadFromSave(InteractiveObjectRMSData pInteractiveObjectRMSData)
    {
        base.LoadFromSave(pInteractiveObjectRMSData);

        // ATTACK and ATTACK_LOOP both resume in the loop clip, while a saved DESTROY is flagged
        // for removal at once instead of replaying its clip.
        switch (spellState)
        {
            case ESpellState.ATTACK:
            case ESpellState.ATTACK_LOOP:
                SetState(ESpellState.ATTACK_LOOP);
                break;

            case ESpellState.DESTROY:
                SetState(ESpellState.DESTROY, false);
                markedToDestroy = true;
                break;
        }
    }

    public override void StepUpdate(float fStepDeltaTime, float fRealStepDeltaTime)
    {
        base.StepUpdate(fStepDeltaTime, fRealStepDeltaTime);

        if (!markedToDestroy)
        {
            // During DESTROY the spell no longer takes fruit.
            if (spellState != ESpellState.DESTROY)
            {
                CheckCollisionWithBadFruits();
            }
            UpdateState();
        }
    }

    private void CheckCollisionWithBadFruits()
    {
        InteractiveObject pInteractiveObject = LogicsManager.Instance.GetLogics().pInteractiveManager.GetInteractiveObjectCollideWith(EInteractiveObjectType.MOVING_BAD_FRUIT, this);

        if (pInteractiveObject != null)
        {
            // A fruit is taken only when it is unclaimed (-1) or claimed by this spell.
            if (pInteractiveObject.attackedBySpellID == -1 || pInteractiveObject.attackedBySpellID == uniqueID)
            {
                Fruit pFruit = pInteractiveObject.GetComponent<Fruit>();
                OnCollidedWithBadFruit(pFruit);
            }
        }
    }

    public bool OnCollidedWithBadFruit(Fruit pFruit)
    {
        // The fruit is scored with bBySpell set and flagged for removal right away, and the spell
        // then plays DESTROY at the fruit's position.
        LogicsManager.Instance.GetLogics().pLevelManager.OnFruitEaten(pFruit, bByPacman: false, bBySpell: true, bByMine: false);
        pFruit.markedToDestroy = true;
        StartDestroy(pFruit.gameObject.transform.position);

        return false;
    }

    //Override
    public override bool OnCollidedWithGhost(Ghost pGhost)
    {
        // Dead ghosts, ghosts in a vortex (any state but NONE or DONE), and ghosts claimed by
        // another spell are all ignored.
        if (pGhost.crtState != Ghost.EState.DEAD)
        {
            if (pGhost.eUsingVortexState == ETeleportState.NONE || pGhost.eUsingVortexState == ETeleportState.DONE)
            {
                if (pGhost.attackedBySpellID == -1 || pGhost.attackedBySpellID == uniqueID)
                {
                    pGhost.SetFrightenedKilledBySpell();
                    pGhost.KillMe();
                    StartDestroy(pGhost.gameObject.transform.position);
                }
            }
        }

        // Always returns false, whether or not the ghost was killed.
        return false;
    }

    /// <summary>
    /// Stops the travel and parks the spell at z 0 on the victim's position before playing DESTROY.
    /// </summary>
    private void StartDestroy(Vector3 position)
    {
        isMoving = false;
        transform.position = new Vector3(position.x, position.y, 0);
        SetState(ESpellState.DESTROY);
    }

    /// <summary>
    /// Speed comes from the magician hat settings rather than per-object data.
    /// </summary>
    public override float GetCurrentSpeed()
    {
        return GlobalDataManager.hats.GetMagicianSpellSpeed();
    }

    /// <summary>
    /// Always false; the spell's path comes from its start and end tiles in GetWantedTargetToReach.
    /// </summary>
    public override bool UseNewRandomTargetPoint()
    {
        return false;
    }

    public override Vector2 GetWantedTargetToReach()
    {
        Vector2 vTargetPoint = Vector2.zero;

        // Example with start 3 and end 7: while the target is 3 and the spell is still on 3, the
        // target flips to 7. While the target is 7, reaching tile 7 flips it back to 3.
        bool bUseTargetStart = true;
        if (currentTargetTileIDX == tileStartIdx)
        {
            bUseTargetStart = (crtTileId != tileStartIdx);
        }
        else
        {
            bUseTargetStart = (crtTileId == tileEndIdx);
        }

        int nOldTileTarget = currentTargetTileIDX;
        currentTargetTileIDX = bUseTargetStart ? tileStartIdx : tileEndIdx;
        vTargetPoint = LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[currentTargetTileIDX].GetSubPosition(ETileSubpositionType.CENTER);
        // Only a change of target has side effects: a switch to the end tile enables
        // opposite-direction turns and movement tracking, while a switch back to the start tile
        // means the end was reached, so the spell snaps to the end tile's centre and is flagged
        // for removal.
        if (currentTargetTileIDX != nOldTileTarget)
        {
            if (currentTargetTileIDX == tileStartIdx)
            {
                SetPosition(LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[tileEndIdx].GetSubPosition(ETileSubpositionType.CENTER));
                markedToDestroy = true;
            }
            else
            {
                considerOppositeDirection = true;
                SetTrackMovement(true);
            }
        }

        return vTargetPoint;
    }

    //-----------------------------------
    // PRIVATE MEMBER FUNCTIONS
    //-----------------------------------
    private void UpdateState()
    {
        // Flags the spell for removal once the DESTROY clip has played through one time.
        if (markedToDestroy == false)
        {
            if (spellState == ESpellState.DESTROY)
            {
                if (!IsAnimatorPlaying())
                {
                    markedToDestroy = true;
                }
            }
        }
    }

    private bool IsAnimatorPlaying()
    {
        Animator pAnimator = GetComponent<Animator>();
        return pAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1.0f;
    }

    private void SetState(ESpellState eSpellState, bool bStartAnim = true)
    {
        spellState = eSpellState;

        if (bStartAnim)
        {
            Animator pAnimator = GetComponent<Animator>();
            pAnimator.enabled = true;
            pAnimator.Play(m_arrAnimNames[(int)spellState]);
        }
    }

    private void InitAnimation()
    {
        m_arrAnimNames = new string[(int)ESpellState.SIZE];

        for (int i = 0; i < (int)ESpellState.SIZE; ++i)
        {
            m_arrAnimNames[i] = string.Empty;
            switch ((ESpellState)i)
            {
                case ESpellState.ATTACK:
                    m_arrAnimNames[i] = "magician_spell_cast_start";
                    break;

                case ESpellState.ATTACK_LOOP:
                    m_arrAnimNames[i] = "magician_spell_cast_idle";
                    break;

                case ESpellState.DESTROY:
                    m_arrAnimNames[i] = "magician_spell_ghost";
                    break;
            }
        }
    }
}
