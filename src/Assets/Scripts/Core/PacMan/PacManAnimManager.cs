/*
 * Drives PacMan's sprite animation from a small state machine whose whole state lives in one
 * serializable data object, so saving and loading just hand that object over. Callers request a
 * state through SetNextAnimState or the direction helpers. StepUpdate applies the request, resets
 * counters on a change, advances a frame counter on a timer, and redraws when a redraw is flagged.
 * UpdateFrameAnim turns the current state and frame count into the body sprite, flip and rotation,
 * and derives the sick effect, hat and magician charge overlays from the same values. It then
 * applies the portal fade alpha to every visible layer. Init must run before any draw.
 */
using UnityEngine;

public class PacManAnimManager
{
    /// <summary>
    /// The owning PacMan. Every draw reads its renderers, sprite arrays and effect timers through
    /// this field, so Init must set it before UpdateFrameAnim runs.
    /// </summary>
    private PacMan m_pacman;
    /// <summary>Class for all the PacMan's animations management.</summary>

    #region Animations variables

    // Types of the anim states
    public enum EAnimStates
    {
        IDLE,
        /// <summary>
        /// MOVE states cycle through the four move frames and LOOK states hold a single frame. The
        /// direction only affects flip and rotation in UpdateFrameAnim.
        /// </summary>
        MOVE_RIGHT,
        MOVE_LEFT,
        MOVE_UP,
        MOVE_DOWN,
        LOOK_RIGHT,
        LOOK_LEFT,
        LOOK_UP,
        LOOK_DOWN,
        DEATH
    }

    // Types of the Pacman's animation frames to use
    public enum EPacManAnimFrames
    {
        /// <summary>
        /// These values are used directly as indexes into PacMan's body sprite array and into each
        /// hat's sprite list, so their order must match those lists.
        /// </summary>
        PACMAN_ANIM_FRAME_IDLE = 0,			// Used when the PacMan is idle
        PACMAN_ANIM_FRAME_MOVE_1,	    	// Used when moving
        PACMAN_ANIM_FRAME_MOVE_2,		    // Used when moving
        PACMAN_ANIM_FRAME_MOVE_3,		    // Used when moving
        PACMAN_ANIM_FRAME_MOVE_4,		    // Used when moving
        PACMAN_ANIM_FRAME_DEATH_1,		    // To sync with the animation for the death animation frames
        PACMAN_ANIM_FRAME_DEATH_2,		    // To sync with the animation for the death animation frames
        PACMAN_ANIM_FRAME_DEATH_3,		    // To sync with the animation for the death animation frames
        PACMAN_ANIM_FRAME_DEATH_4,	    	// To sync with the animation for the death animation frames
        PACMAN_ANIM_FRAME_DEATH_5,		    // To sync with the animation for the death animation frames
        PACMAN_ANIM_FRAME_DEATH_6,		    // To sync with the animation for the death animation frames
        PACMAN_ANIM_FRAME_DEATH_7,		    // To sync with the animation for the death animation frames
        PACMAN_ANIM_FRAME_DEATH_8,		    // To sync with the animation for the death animation frames
        PACMAN_ANIM_FRAME_DEATH_9,		    // To sync with the animation for the death animation frames
        PACMAN_ANIM_FRAME_DEATH_10,		    // To sync with the animation for the death animation frames

        /// <summary>
        /// Equals 15, the number of frames listed above it.
        /// </summary>
        PACMAN_ANIM_COUNT,
    };
    #endregion

    #region RMS Data
    [HideInInspector]
    public PacManAnimManagerRMSData m_pPacManAnimManagerRMSData = new PacManAnimManagerRMSData();
    #endregion

    public EAnimStates crtAnimState { get { return m_pPacManAnimManagerRMSData.m_eCrtAnimState; } set { m_pPacManAnimManagerRMSData.m_eCrtAnimState = value; } }   // It's also used for sync at game start
    public EAnimStates nextAnimState { get { return m_pPacManAnimManagerRMSData.m_eNextAnimState; } set { m_pPacManAnimManagerRMSData.m_eNextAnimState = value; } }
    public float animTimer { get { return m_pPacManAnimManagerRMSData.m_fAnimTimer; } set { m_pPacManAnimManagerRMSData.m_fAnimTimer = value; } }
    public int animFrameCount { get { return m_pPacManAnimManagerRMSData.m_nAnimFrameCount; } set { m_pPacManAnimManagerRMSData.m_nAnimFrameCount = value; } }
    public bool shouldUpdateFrameAnim { get { return m_pPacManAnimManagerRMSData.m_bShouldUpdateFrameAnim; } set { m_pPacManAnimManagerRMSData.m_bShouldUpdateFrameAnim = value; } }
    public bool freezeAnime { get { return m_pPacManAnimManagerRMSData.m_bFreezeAnime; } set { m_pPacManAnimManagerRMSData.m_bFreezeAnime = value; } }


    /// <summary>
    /// Draws once right away so the renderers match the stored state before the first StepUpdate.
    /// </summary>
    public void Init(PacMan pacman)
    {
        m_pacman = pacman;
        UpdateFrameAnim();
    }
    /// <summary>
    /// Hands back the data object that holds the whole animation state; every accessor property
    /// above reads and writes through it.
    /// </summary>
    public PacManAnimManagerRMSData PrepareForSave()
    {	
        return m_pPacManAnimManagerRMSData;
    }
    /// <summary>
    /// The loaded object becomes the backing data. The counters are then reset for the loaded
    /// current state, which flags a redraw for the next StepUpdate instead of drawing now.
    /// </summary>
    public void LoadFromSave(PacManAnimManagerRMSData pPacManAnimManagerRMSData)
    {
        m_pPacManAnimManagerRMSData = pPacManAnimManagerRMSData;

        On_AnimStateChanged((int)crtAnimState);
    }

    public void StepUpdate(float fStepDeltaTime, float fRealStepDeltaTime)
    {
        // A pending request is applied before the timer advances. The new state therefore starts
        // from frame 0 with a cleared timer and is redrawn in this same call.
        if (nextAnimState!=crtAnimState)
        {
            On_AnimStateChanged((int)nextAnimState);

            crtAnimState = nextAnimState;
        }

        // Frames advance only while unfrozen and only when the step is not zero-length, but the
        // time added is the real step time. The timer restarts at 0 instead of keeping the
        // overshoot, so at most one frame is gained per step. For example, with a frame time of
        // 0.1 and real steps of 0.25, the count still rises by one per step.
        if (!freezeAnime && fStepDeltaTime > 0)
        {
            animTimer += fRealStepDeltaTime;
            if (animTimer >= Logics.GetGameplayDataManager().GetPacManAnimFramesTime())
            {
                animFrameCount++;
                shouldUpdateFrameAnim = true;
                animTimer = 0;
            }
        }

        if (shouldUpdateFrameAnim)
        {
            UpdateFrameAnim();
        }
    }

    /// <summary>
    /// Rebuilds every renderer from crtAnimState and animFrameCount, then clears the redraw flag.
    /// It does not advance the counters itself.
    /// </summary>
    public void UpdateFrameAnim()
    {
        int nFrameToUse = (int)EPacManAnimFrames.PACMAN_ANIM_FRAME_IDLE;
        switch(crtAnimState)
        {
            case EAnimStates.IDLE:
                break;
            case EAnimStates.MOVE_RIGHT:
            case EAnimStates.MOVE_LEFT:
            case EAnimStates.MOVE_UP:
            case EAnimStates.MOVE_DOWN:
            {
                // Moving cycles MOVE_1 to MOVE_4. For example, a frame count of 6 gives index 1 +
                // 6 % 4 = 3, which is MOVE_3.
                nFrameToUse = (int)EPacManAnimFrames.PACMAN_ANIM_FRAME_MOVE_1 + (animFrameCount % 4);
                break;
            }
            case EAnimStates.LOOK_RIGHT:
            case EAnimStates.LOOK_LEFT:
            case EAnimStates.LOOK_UP:
            case EAnimStates.LOOK_DOWN:
            {
                // Any number modulo 1 is 0, so looking always shows MOVE_1 whatever the frame
                // count.
                nFrameToUse = (int)EPacManAnimFrames.PACMAN_ANIM_FRAME_MOVE_1 + (animFrameCount % 1);
                break;
            }
            case EAnimStates.DEATH:
            {
                // Counts 0 to 8 pick DEATH_1 to DEATH_9. From 9 on the index stays at DEATH_10;
                // for example, count 9 gives 5 + 9 = 14.
                nFrameToUse = (int)EPacManAnimFrames.PACMAN_ANIM_FRAME_DEATH_1 + ((animFrameCount < 9)?(animFrameCount % 10):9);

                // Once the count reaches 10 in DEATH, PacMan is told the animation ended and the
                // body shows the idle frame. This repeats on every later redraw while the state
                // and count stay the same.
                if (animFrameCount >= 10)
                {
                    m_pacman.OnDeathAnimationEnded();
                    nFrameToUse = (int)EPacManAnimFrames.PACMAN_ANIM_FRAME_IDLE;
                }

                break;
            }
        }

        bool bFlipX = false;
        bool bFlipY = false;

        float rotAngle = 0;

        // The unflipped, unrotated frame is used for left. Right mirrors it on X, up turns it by
        // -90 degrees, and down flips it on Y and turns it by 90 degrees. The hat and magician
        // charge reuse the same flip and angle.
        switch (crtAnimState)
        {
            case EAnimStates.IDLE:
            case EAnimStates.DEATH:
                break;
            case EAnimStates.MOVE_RIGHT:
            case EAnimStates.LOOK_RIGHT:
                bFlipX = true;
                break;
            case EAnimStates.MOVE_LEFT:
            case EAnimStates.LOOK_LEFT:
                break;
            case EAnimStates.MOVE_UP:
            case EAnimStates.LOOK_UP:
                rotAngle = -90;
                break;
            case EAnimStates.MOVE_DOWN:
            case EAnimStates.LOOK_DOWN:
                bFlipY = true;
                rotAngle = 90;
                break;
        }

        // nFrameToUse ranges from 0 to 14 here and must be a valid index into m_arrAnimSprites.
        m_pacman.m_pPacManSpriteRenderer.sprite = m_pacman.m_arrAnimSprites[nFrameToUse];
        m_pacman.m_pPacManSpriteRenderer.flipX = bFlipX;
        m_pacman.m_pPacManSpriteRenderer.flipY = bFlipY;
        m_pacman.m_pPacManSpriteRenderer.gameObject.transform.eulerAngles = new Vector3(0, 0, rotAngle);


        // The sick effect shows only while the bad-fruit effect timer is positive and PacMan is
        // visible. Idle and death hide it even then.
        int nSickEffectFrameToUse = 0;

        bool bSickEffectFlipX = false;
        bool bSickEffectFlipY = false;

        bool bSickEffectVisible = m_pacman.effectFromMovingBadFruitsTime > 0 && m_pacman.isVisible;
        bool bSickEffectAnimObjectActive = bSickEffectVisible;

        float fSickEffectOffsetX = 0;
        float fSickEffectOffsetY = 0;

        if (bSickEffectVisible)
        {
            // Moving states offset the effect one unit opposite the direction of travel, while
            // looking states keep it centered. Vertical states use the second effect sprite, and
            // down is also flipped on Y.
            switch (crtAnimState)
            {
                case EAnimStates.IDLE:
                case EAnimStates.DEATH:
                    bSickEffectVisible = false;
                    bSickEffectAnimObjectActive = false;
                    break;
                case EAnimStates.MOVE_LEFT:
                    fSickEffectOffsetX = 1;
                    break;
                case EAnimStates.LOOK_LEFT:
                    break;
                case EAnimStates.MOVE_RIGHT:
                    fSickEffectOffsetX = -1;
                    bSickEffectFlipX = true;
                    break;
                case EAnimStates.LOOK_RIGHT:
                    bSickEffectFlipX = true;
                    break;
                case EAnimStates.MOVE_UP:
                    fSickEffectOffsetY = -1;
                    nSickEffectFrameToUse = 1;
                    break;
                case EAnimStates.LOOK_UP:
                    nSickEffectFrameToUse = 1;
                    break;
                case EAnimStates.MOVE_DOWN:
                    fSickEffectOffsetY = 1;
                    nSickEffectFrameToUse = 1;
                    bSickEffectFlipY = true;
                    break;
                case EAnimStates.LOOK_DOWN:
                    nSickEffectFrameToUse = 1;
                    bSickEffectFlipY = true;
                    break;
            }
        }

        m_pacman.m_pSickEffectSpriteRenderer.sprite = m_pacman.m_arrSickEffectAnimFrames[nSickEffectFrameToUse];
        // A hidden effect is made transparent, and the anim object below is switched off. When the
        // effect is visible, this white color is replaced by the portal color further down.
        m_pacman.m_pSickEffectSpriteRenderer.color = bSickEffectVisible ? Color.white : Color.clear;
        m_pacman.m_pSickEffectSpriteRenderer.flipX = bSickEffectFlipX;
        m_pacman.m_pSickEffectSpriteRenderer.flipY = bSickEffectFlipY;

        m_pacman.m_pSickEffectAnimObject.SetActive(bSickEffectAnimObjectActive);
        if (bSickEffectAnimObjectActive)
        {
            // The anim object is moved only when it has an Animator; it goes to PacMan's position
            // plus the offset chosen above.
            Animator pAnimator = m_pacman.m_pSickEffectAnimObject.GetComponent<Animator>();
            if (pAnimator != null && bSickEffectAnimObjectActive)
            {
                pAnimator.enabled = true;
                m_pacman.m_pSickEffectAnimObject.transform.position = new Vector3(
                      m_pacman.transform.position.x + fSickEffectOffsetX,
                      m_pacman.transform.position.y + fSickEffectOffsetY,
                      m_pacman.transform.position.z);
            }
        }

        bool bHatVisible = true;
        bool bMagicianChargeVisible = false;

        // Only the death state hides the hat; every other state keeps it.
        switch (crtAnimState)
        {
            case EAnimStates.IDLE:
                break;
            case EAnimStates.DEATH:
                bHatVisible = false;

                break;
            case EAnimStates.MOVE_RIGHT:
            case EAnimStates.MOVE_LEFT:
            case EAnimStates.MOVE_UP:
            case EAnimStates.MOVE_DOWN:
            case EAnimStates.LOOK_RIGHT:
            case EAnimStates.LOOK_LEFT:
            case EAnimStates.LOOK_UP:
            case EAnimStates.LOOK_DOWN:
                break;
        }

        if (bHatVisible)
        {
            // The hat sprites come from the entry that matches the round's selected hat type. With
            // no match, the hat is hidden.
            PacMan.HatAnimSprites crtHatAnimsSprites = m_pacman.m_arrHatsAnimSprites.Find(x => x.m_eHatType == Logics.s_pRoundStaticRMSData.eSelectedHatType);

            if (crtHatAnimsSprites != null)
            {
                // The hat uses the same frame index as the body, so a list shorter than that index
                // hides the hat. For example, five sprites cover only idle and the four move
                // frames.
                if (nFrameToUse < crtHatAnimsSprites.m_arrHatsAnimSprites.Count)
                {
                    m_pacman.m_pHatSpriteRenderer.sprite = crtHatAnimsSprites.m_arrHatsAnimSprites[nFrameToUse];

                    m_pacman.m_pHatSpriteRenderer.flipX = bFlipX;
                    m_pacman.m_pHatSpriteRenderer.flipY = bFlipY;

                    m_pacman.m_pHatSpriteRenderer.gameObject.transform.eulerAngles = new Vector3(0, 0, rotAngle);
                
                    // The charge overlay needs the magician hat and at least one stacked spell.
                    // One spell shows the first charge sprite; two or more show the second.
                    if (Logics.s_pRoundStaticRMSData.eSelectedHatType == EHatType.HAT_MAGICIAN &&
                        Logics.s_pRoundStaticRMSData.nHatMagicianNbOfSpellsStacked > 0)
                    {
                        bMagicianChargeVisible = true;
                        m_pacman.m_pMagicianChargeSpriteRenderer.sprite = m_pacman.m_arrMagicianChargeAnimFrames[(Logics.s_pRoundStaticRMSData.nHatMagicianNbOfSpellsStacked >= 2) ? 1 : 0];

                        m_pacman.m_pMagicianChargeSpriteRenderer.flipX = bFlipX;
                        m_pacman.m_pMagicianChargeSpriteRenderer.flipY = bFlipY;

                        m_pacman.m_pMagicianChargeSpriteRenderer.gameObject.transform.eulerAngles = new Vector3(0, 0, rotAngle);
                    }
                }
                else
                    bHatVisible = false;
            }
            else
                bHatVisible = false;
        }

        // These colors cover the hidden case. Visible layers take the portal color below, which is
        // white when no teleport is in progress.
        m_pacman.m_pHatSpriteRenderer.color = bHatVisible ? Color.white : Color.clear;
        m_pacman.m_pMagicianChargeSpriteRenderer.color = bMagicianChargeVisible ? Color.white : Color.clear;

        Color pacmanPortalColor = Color.white;
        // During a teleport the alpha falls from 1 to 0 over the first half and rises back over
        // the second half, in step with the midpoint move in PacManState.StepUpdate. With a total
        // of 1.0, remaining 0.8 gives 0.3 / 0.5 = 0.6, remaining 0.5 gives 0, and remaining 0.2
        // gives 0.6 again.
        if (m_pacman.eUsingPortalState != ETeleportState.DONE && m_pacman.eUsingPortalState != ETeleportState.NONE)
        {
            float fTotalTime = Logics.GetGameplayDataManager().GetPacmanUsingPortalTotalTime();
            float fRemainingTime = m_pacman.fUsingPortalRemainingTime;
            
            if (fRemainingTime < 0)
                fRemainingTime = 0;
            if (fRemainingTime > fTotalTime)
                fRemainingTime = fTotalTime;

            if (fRemainingTime < fTotalTime/2)
                fRemainingTime = fTotalTime/2 - fRemainingTime;
            else
                fRemainingTime = fRemainingTime - fTotalTime/2;

            float fAlpha = fRemainingTime / (fTotalTime/2);

            if (fAlpha < 0)
                fAlpha = 0;
            if (fAlpha > 1)
                fAlpha = 1;

            pacmanPortalColor.a = fAlpha;
        }

        m_pacman.m_pPacManSpriteRenderer.color = pacmanPortalColor;
        // Each sick effect renderer takes the fade only when its own flag is set, so hidden layers
        // stay transparent.
        if (bSickEffectAnimObjectActive)
            m_pacman.m_pSickEffectSpriteRenderer.color = pacmanPortalColor;
        if (bSickEffectVisible)
            m_pacman.m_pSickEffectAnimSpriteRenderer.color = pacmanPortalColor;
        if (bHatVisible)
        {
            m_pacman.m_pHatSpriteRenderer.color = pacmanPortalColor;
            if (bMagicianChargeVisible)
                m_pacman.m_pMagicianChargeSpriteRenderer.color = pacmanPortalColor;
        }

        shouldUpdateFrameAnim = false;
    }

    /// <summary>
    /// Only records the request, which StepUpdate applies later. Several requests in one step keep
    /// just the last, and requesting the current state does not restart its frames.
    /// </summary>
    public void SetNextAnimState(EAnimStates state)
    {
        nextAnimState = state;
    }

    // Forces the anim on the next step instead of waiting until the new state is set.
    // The animations needs to be synced with PacMan going into DIE state
    public void ForceAnimationNow(EAnimStates state)
    {
        // Setting both the current and next state stops StepUpdate from seeing a pending change
        // and resetting the counters again. The redraw still waits for the next StepUpdate,
        // through the flag set in On_AnimStateChanged.
        if (state != crtAnimState)
        {
            On_AnimStateChanged((int)state);
            crtAnimState = state;
            nextAnimState = state;
        }
    }

    /// <summary>
    /// Every state change restarts the frame count and timer and flags a redraw; the parameter is
    /// not read.
    /// </summary>
    private void On_AnimStateChanged(int newAnimState)
    {
        // Reset anim variables
        animTimer = 0.0f;
        animTimer = 0.0f;
        animFrameCount = 0;
        shouldUpdateFrameAnim = true;
    }

    /// <summary>
    /// While frozen the frame timer stops, but state changes still apply and still redraw.
    /// </summary>
    public void SetFreeze(bool freeze)
    {
        freezeAnime = freeze;
    }

    /// <summary>
    /// Any value other than the four unit directions requests IDLE.
    /// </summary>
    public void SetNextAnimState_ForDirection(DirectionVector2 direction)
    {
        if (direction == DirectionVector2.right)
            SetNextAnimState(EAnimStates.MOVE_RIGHT);
        else if (direction == DirectionVector2.left)
            SetNextAnimState(EAnimStates.MOVE_LEFT);
        else if (direction == DirectionVector2.up)
            SetNextAnimState(EAnimStates.MOVE_UP);
        else if (direction == DirectionVector2.down)
            SetNextAnimState(EAnimStates.MOVE_DOWN);
        else
            SetNextAnimState(EAnimStates.IDLE);
    }

    /// <summary>
    /// Uses the same mapping as SetNextAnimState_ForDirection but picks the LOOK states, which hold
    /// a single frame.
    /// </summary>
    public void SetNextAnimState_ForStaticDirection(DirectionVector2 direction)
    {
        if (direction == DirectionVector2.right)
            SetNextAnimState(EAnimStates.LOOK_RIGHT);
        else if (direction == DirectionVector2.left)
            SetNextAnimState(EAnimStates.LOOK_LEFT);
        else if (direction == DirectionVector2.up)
            SetNextAnimState(EAnimStates.LOOK_UP);
        else if (direction == DirectionVector2.down)
            SetNextAnimState(EAnimStates.LOOK_DOWN);
        else
            SetNextAnimState(EAnimStates.IDLE);
    }
}
