/*
 * Places a timed trap on the maze that catches the first bad fruit or normal ghost touching it
 * while idle. Init reads each state's clip length from the Animator controller and starts the
 * active-time countdown. Each StepUpdate then checks fruit contact and moves the state on from the
 * autodestroy timer: idle states loop until the remaining time drops below the end clip's length,
 * and a catch switches to TRAP with a shorter timer. The state is kept in the save record, so
 * LoadFromSave can resume it. A fruit is claimed by writing this mine's uniqueID into its
 * attackedBySpellID.
 */
using UnityEngine;

public class Mine : InteractiveObject
{
    public SpriteRenderer sprite;
    /// <summary>
    /// Clip name for each EMineState value, indexed by the enum's integer value and filled by
    /// InitAnimation.
    /// </summary>
    private string[] m_arrAnimNames;
    /// <summary>
    /// Clip length in seconds for each state, found by matching names in the runtime controller; a
    /// state with no matching clip keeps 0.
    /// </summary>
    private float[] m_arrAnimDuration;
    /// <summary>
    /// Fraction of the TRAP clip after which caught objects are removed. With a 1.0 s trap clip, a
    /// caught ghost is frightened for 0.2 s and fruits are eaten 0.2 s into the trap.
    /// </summary>
    private const float fDestroyAttackedObjectsTimePercent = 0.20f;
    /// <summary>
    /// Fraction of the TRAP clip used as the mine's remaining lifetime once the trap fires; a 1.0 s
    /// clip leaves 0.5 s.
    /// </summary>
    private const float fAutoDestroyAttackedObjectsTimePercent = 0.50f;

    /// <summary>
    /// Stored in the serializable record rather than in a field, so the state survives save and
    /// load.
    /// </summary>
    public EMineState mineState
    {
        get { return m_pInteractiveObjectRMSData.m_eMineState; }
        set { m_pInteractiveObjectRMSData.m_eMineState = value; }
    }

    //-----------------------------------
    // PUBLIC MEMBER FUNCTIONS
    //-----------------------------------
    public override void Init(EInteractiveObjectType eInteractiveObjectType)
    {
        base.Init(eInteractiveObjectType);

        // Keeps the maze x and y position but forces z to 0.
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        sprite.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_HAT_ALIEN__MINE);
        needUpdate = true;
        // The lifetime comes from the hat settings, and UpdateState measures every later idle
        // transition against this countdown.
        SetAutodestroyTimer(GlobalDataManager.hats.GetMineActiveTime());

        // Must run before SetState, because SetState indexes m_arrAnimNames.
        InitAnimation();
        SetState(EMineState.START);
    }

    public override void LoadFromSave(InteractiveObjectRMSData pInteractiveObjectRMSData)
    {
        base.LoadFromSave(pInteractiveObjectRMSData);

        // START and IDLE both resume as looping IDLE with the clip restarted, while END and TRAP
        // keep their state without replaying the clip; any other saved value is left as it was.
        switch (mineState)
        {
            case EMineState.START:
            case EMineState.IDLE:
                SetState(EMineState.IDLE);
                break;

            case EMineState.END:
                SetState(EMineState.END, false);
                break;

            case EMineState.TRAP:
                SetState(EMineState.TRAP, false);
                break;
        }
    }

    public override void StepUpdate(float fStepDeltaTime, float fRealStepDeltaTime)
    {
        base.StepUpdate(fStepDeltaTime, fRealStepDeltaTime);

        // Once flagged for removal, the mine skips both the fruit check and the state update.
        if (!markedToDestroy)
        {
            CheckCollisionWithBadFruits();
            UpdateState();
        }
    }

    private void CheckCollisionWithBadFruits()
    {
        // Only an idle mine can catch; after it switches to TRAP, no more fruit is taken.
        if (IsMineInIdleMode())
        {
            InteractiveObject pInteractiveObject = LogicsManager.Instance.GetLogics().pInteractiveManager.GetInteractiveObjectCollideWith(EInteractiveObjectType.MOVING_BAD_FRUIT, this);

            if (pInteractiveObject != null)
            {
                // A fruit is taken only when it is unclaimed (-1) or already claimed by this mine,
                // so a fruit held by another spell or mine is left alone.
                if (pInteractiveObject.attackedBySpellID == -1 || pInteractiveObject.attackedBySpellID == uniqueID)
                {
                    Fruit pFruit = pInteractiveObject.GetComponent<Fruit>();
                    OnCollidedWithBadFruit(pFruit);
                }
            }
        }
    }

    public bool OnCollidedWithBadFruit(Fruit pFruit)
    {
        if (IsMineInIdleMode())
        {
            // Claiming the fruit lets DestroyAttackedObjects find it later and keeps other spells
            // and mines off it.
            pFruit.attackedBySpellID = uniqueID;
            pFruit.SetPosition(this.gameObject.transform.position);
            StartDestroy();
        }

        // Always returns false, whether or not the fruit was caught.
        return false;
    }

    /// <summary>
    /// Called on every step once the trap passes its destroy point, and only acts on a fruit
    /// claimed by this mine; the markedToDestroy check stops that fruit from being reported as
    /// eaten again on later steps.
    /// </summary>
    public void DestroyAttackedObjects()
    {
        InteractiveObject pInteractiveObject = LogicsManager.Instance.GetLogics().pInteractiveManager.GetInteractiveObjectCollideWith(EInteractiveObjectType.MOVING_BAD_FRUIT, this);

        if (pInteractiveObject != null)
        {
            if (pInteractiveObject.markedToDestroy == false && pInteractiveObject.attackedBySpellID == uniqueID)
            {
                Fruit pFruit = pInteractiveObject.GetComponent<Fruit>();
                LogicsManager.Instance.GetLogics().pLevelManager.OnFruitEaten(pFruit, bByPacman: false, bBySpell: false, bByMine: true);
                pFruit.markedToDestroy = true;
            }
        }
    }

    public override bool OnCollidedWithGhost(Ghost pGhost)
    {
        bool bPickedUpItem = false;

        // Ghosts in any state other than NORMAL pass over the mine.
        if (IsMineInIdleMode() && pGhost.crtState == Ghost.EState.NORMAL)
        {
            bPickedUpItem = base.OnCollidedWithGhost(pGhost);
            // The frightened time equals the delay before fruits are removed, for example 0.2 s
            // for a 1.0 s TRAP clip, and the ghost is pinned to the mine's position.
            pGhost.SetFrightenedKilledByMine(m_arrAnimDuration[(int)EMineState.TRAP] * fDestroyAttackedObjectsTimePercent, this.gameObject.transform.position);
            StartDestroy();
        }

        return bPickedUpItem;
    }

    public void StartDestroy()
    {
        // Replaces the remaining active time, so even a mine about to expire gets its full trap
        // window; a 1.0 s TRAP clip leaves 0.5 s.
        SetAutodestroyTimer(m_arrAnimDuration[(int)EMineState.TRAP] * fAutoDestroyAttackedObjectsTimePercent);
        SetState(EMineState.TRAP);
    }

    public bool IsMineInIdleMode()
    {
        // NULL and END count as idle, so a mine already playing its end clip can still catch;
        // START is not in this set.
        return mineState == EMineState.NULL || mineState == EMineState.IDLE || mineState == EMineState.END;
    }

    //-----------------------------------
    // PRIVATE MEMBER FUNCTIONS
    //-----------------------------------
    private void UpdateState()
    {
        if (IsMineInIdleMode())
        {
            // Switches to END once the remaining time is shorter than the END clip, so the clip
            // finishes as the timer runs out; a 0.6 s clip starts with 0.6 s left.
            if (autodestroyTimer < m_arrAnimDuration[(int)EMineState.END])
            {
                if (mineState != EMineState.END)
                {
                    SetState(EMineState.END);
                }
            }
            else
            {
                // Above that point, the code waits for the current clip's first play to finish and
                // then loops IDLE.
                if (!IsAnimatorPlaying())
                {
                    if (mineState != EMineState.IDLE)
                    {
                        SetState(EMineState.IDLE);
                    }
                }
            }
        }
        else
        {
            // Any state outside the idle set other than TRAP, START included, is moved to TRAP
            // here.
            if (mineState != EMineState.TRAP)
            {
                SetState(EMineState.TRAP);
            }
            else
            {
                // The threshold is the trap lifetime minus the destroy delay. With a 1.0 s TRAP
                // clip this is 0.5 − 0.2 = 0.3 s, so fruits are removed after 0.2 s of the trap
                // and on every step after that.
                if (autodestroyTimer < (m_arrAnimDuration[(int)EMineState.TRAP] * fAutoDestroyAttackedObjectsTimePercent - m_arrAnimDuration[(int)EMineState.TRAP] * fDestroyAttackedObjectsTimePercent))
                {
                    DestroyAttackedObjects();
                }
            }
        }
    }

    /// <summary>
    /// True while the normalizedTime on layer 0 is at most 1, meaning the current clip has not yet
    /// finished its first play.
    /// </summary>
    private bool IsAnimatorPlaying()
    {
        Animator pAnimator = GetComponent<Animator>();
        return pAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1.0f;
    }

    private void SetState(EMineState eMineState, bool bStartAnim = true)
    {
        mineState = eMineState;

        // LoadFromSave passes false for some states, so the restored state keeps its saved value
        // without restarting its clip.
        if (bStartAnim)
        {
            Animator pAnimator = GetComponent<Animator>();
            // The Animator is enabled before Play so that the clip runs.
            pAnimator.enabled = true;
            pAnimator.Play(m_arrAnimNames[(int)mineState]);
        }
    }

    private void InitAnimation()
    {
        m_arrAnimNames = new string[(int)EMineState.SIZE];
        m_arrAnimDuration = new float[(int)EMineState.SIZE];

        Animator pAnimator = GetComponent<Animator>();
        RuntimeAnimatorController pAnimatorController = pAnimator.runtimeAnimatorController;

        // Loops over every enum value below SIZE so both arrays can be indexed directly by state.
        for (int i = 0; i < (int)EMineState.SIZE; ++i)
        {
            m_arrAnimNames[i] = string.Empty;
            switch ((EMineState)i)
            {
                case EMineState.START:
                    m_arrAnimNames[i] = "alien_goo_start";
                    break;

                case EMineState.IDLE:
                    m_arrAnimNames[i] = "alien_goo_idle";
                    break;

                case EMineState.END:
                    m_arrAnimNames[i] = "alien_goo_end";
                    break;

                case EMineState.TRAP:
                    m_arrAnimNames[i] = "alien_goo_trap";
                    break;

                default:
                    break;
            }

            m_arrAnimDuration[i] = 0.0f;
            // Linear search by clip name; the first clip whose name matches supplies the length.
            for (int j = 0; j < pAnimatorController.animationClips.Length; ++j)
            {
                if (pAnimatorController.animationClips[j].name == m_arrAnimNames[i])
                {
                    m_arrAnimDuration[i] = pAnimatorController.animationClips[j].length;
                    break;
                }
            }
        }
    }
}
