/*
 * An ice-cube trap for the pirate hat that freezes the first eligible ghost touching it while
 * idle, then counts down to its end. Init loads clip lengths from the Animator controller, starts
 * the active-time countdown and plays the spawn clip. Each StepUpdate calls UpdateState, which
 * picks the clip from the remaining autodestroy time. A catch resets that timer to the freeze time
 * and stores the ghost's id. Both values live in the save record, so LoadFromSave can restore an
 * idle or attacking cube.
 */
using UnityEngine;

public class Parrot : InteractiveObject
{
    public SpriteRenderer spriteRendererBack;
    public SpriteRenderer spriteRendererFront;
    public SpriteRenderer spriteRendererFrontEffect;
    /// <summary>
    /// Clip name for each EParrotState value, indexed by the enum's integer value.
    /// </summary>
    private string[] m_arrAnimNames;
    /// <summary>
    /// Clip length in seconds for each state, read from the runtime controller by name; a state
    /// with no matching clip keeps 0.
    /// </summary>
    private float[] m_arrAnimDuration;

    /// <summary>
    /// Kept in the save record so LoadFromSave can resume the state.
    /// </summary>
    public EParrotState parrotState
    {
        get { return m_pInteractiveObjectRMSData.m_eParrotState; }
        set { m_pInteractiveObjectRMSData.m_eParrotState = value; }
    }

    /// <summary>
    /// Id of the frozen ghost; it is NULL until a ghost is caught.
    /// </summary>
    public EGhostID parrotGhostID
    {
        get { return m_pInteractiveObjectRMSData.m_eParrotGhostID; }
        set { m_pInteractiveObjectRMSData.m_eParrotGhostID = value; }
    }

    //-----------------------------------
    // PUBLIC MEMBER FUNCTIONS
    //-----------------------------------
    public override void Init(EInteractiveObjectType eInteractiveObjectType)
    {
        base.Init(eInteractiveObjectType);

        transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        spriteRendererBack.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_HAT_PIRATE__PARROT_BACK);
        spriteRendererFront.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_HAT_PIRATE__PARROT_FRONT);
        spriteRendererFrontEffect.sortingOrder = Logics.GetGameplayDataManager().GetDrawOrder(EGamplayZOrderType.ZORDER_HAT_PIRATE__PARROT_FRONT_EFFECT);

        needUpdate = true;
        InitAnimation();
        // Must follow InitAnimation, because UpdateState compares this countdown with the clip
        // lengths it loads.
        SetAutodestroyTimer(GlobalDataManager.hats.GetParrotActiveTime());
        SetState(EParrotState.IDLE_SPAWN);

        // A new cube holds no ghost.
        parrotGhostID = EGhostID.NULL;
    }

    public override void LoadFromSave(InteractiveObjectRMSData pInteractiveObjectRMSData)
    {
        base.LoadFromSave(pInteractiveObjectRMSData);

        // Spawn and idle resume as looping IDLE_IDLE, and attack start and idle resume as
        // ATTACK_IDLE. IDLE_END keeps its phase without replaying, ATTACK_TREMBLE restarts its
        // clip, and a saved ATTACK_END is restored as ATTACK_TREMBLE with no clip started.
        switch (parrotState)
        {
            case EParrotState.IDLE_SPAWN:
            case EParrotState.IDLE_IDLE:
                SetState(EParrotState.IDLE_IDLE);
                break;

            case EParrotState.IDLE_END:
                SetState(EParrotState.IDLE_END, false);
                break;

            case EParrotState.ATTACK_START:
            case EParrotState.ATTACK_IDLE:
                SetState(EParrotState.ATTACK_IDLE);
                break;

            case EParrotState.ATTACK_TREMBLE:
                SetState(EParrotState.ATTACK_TREMBLE);
                break;

            case EParrotState.ATTACK_END:
                SetState(EParrotState.ATTACK_TREMBLE, false);
                break;
        }
    }

    //Override
    public override bool OnCollidedWithGhost(Ghost pGhost)
    {
        if (IsParrotInIdleMode())
        {
            // pGhost == false uses the Unity object bool conversion, so a missing or destroyed
            // ghost is turned away along with dead or fire-killed ones.
            if (pGhost == false || pGhost.crtState == Ghost.EState.DEAD || pGhost.crtState == Ghost.EState.FRIGHTENED_FIRE_KILL)
            {
                return false;
            }

            // The base result is what this method returns; the rest of the catch does not change
            // it.
            bool bPickedUpItem = base.OnCollidedWithGhost(pGhost);

            Animator pAnimator = GetComponent<Animator>();
            pAnimator.enabled = true;
            SetState(EParrotState.ATTACK_START);
            // The ghost's frozen time and the cube's remaining life both start from this value.
            float fEffectTime = GlobalDataManager.hats.GetParrotFreezeEffectTime(false);
            SetAutodestroyTimer(fEffectTime);
            parrotGhostID = pGhost.ghostId;
            pGhost.SetFrightenedParrot(fEffectTime);
            pGhost.SetPosition(this.gameObject.transform.position.x, this.gameObject.transform.position.y);
            // The target is set to the ghost's new position before OnReachedTargetPoint runs, so
            // the cube's spot counts as reached.
            pGhost.targetPoint = pGhost.gameObject.transform.position;
            pGhost.OnReachedTargetPoint();
            SpecificAudioManager.Instance.OnPirateHatParrotCatchGhost();

            return bPickedUpItem;
        }

        return false;
    }

    //Override
    public override void StepUpdate(float fStepDeltaTime, float fRealStepDeltaTime)
    {
        base.StepUpdate(fStepDeltaTime, fRealStepDeltaTime);

        UpdateState();
    }

    public bool IsParrotInIdleMode()
    {
        // IDLE_END counts as idle, so an expiring cube can still catch; IDLE_SPAWN is not in this
        // set.
        return parrotState == EParrotState.NULL || parrotState == EParrotState.IDLE_IDLE || parrotState == EParrotState.IDLE_END;
    }

    //-----------------------------------
    // PRIVATE MEMBER FUNCTIONS
    //-----------------------------------
    private void UpdateState()
    {
        if (IsParrotInIdleMode())
        {
            // Switches to IDLE_END once the remaining time is shorter than that clip, so the clip
            // ends as the timer runs out.
            if (autodestroyTimer < m_arrAnimDuration[(int)EParrotState.IDLE_END])
            {
                if (parrotState != EParrotState.IDLE_END)
                {
                    SetState(EParrotState.IDLE_END);
                }
            }
            else
            {
                // Above that point, IDLE_IDLE starts only after the current clip finishes its
                // first play.
                if (!IsAnimatorPlaying())
                {
                    if (parrotState != EParrotState.IDLE_IDLE)
                    {
                        SetState(EParrotState.IDLE_IDLE);
                    }
                }
            }
        }
        else
        {
            // The attack phase follows the remaining time. For example, a 5 s freeze, a 2 s blink
            // time and a 0.5 s end clip give ATTACK_IDLE above 2.5 s, ATTACK_TREMBLE from 2.5 s
            // down to 0.5 s, and ATTACK_END below 0.5 s.
            if (autodestroyTimer < m_arrAnimDuration[(int)EParrotState.ATTACK_END])
            {
                if (parrotState != EParrotState.ATTACK_END)
                {
                    SetState(EParrotState.ATTACK_END);
                }
            }
            else if (autodestroyTimer < Logics.GetGameplayDataManager().GetGhostTimeBlinkInBlueTime() + m_arrAnimDuration[(int)EParrotState.ATTACK_END])
            {
                if (parrotState != EParrotState.ATTACK_TREMBLE)
                {
                    SetState(EParrotState.ATTACK_TREMBLE);
                }
            }
            else
            {
                // Above the blink window, ATTACK_IDLE starts only after the current clip, such as
                // ATTACK_START, finishes its first play.
                if (!IsAnimatorPlaying())
                {
                    if (parrotState != EParrotState.ATTACK_IDLE)
                    {
                        SetState(EParrotState.ATTACK_IDLE);
                    }
                }
            }
        }
    }

    /// <summary>
    /// True while the current clip on layer 0 has not finished its first play (normalizedTime at
    /// most 1).
    /// </summary>
    private bool IsAnimatorPlaying()
    {
        Animator pAnimator = GetComponent<Animator>();
        return pAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1.0f;
    }

    /// <summary>
    /// With bStartAnim false, only the saved state changes and the Animator is left alone.
    /// </summary>
    private void SetState(EParrotState eParrotState, bool bStartAnim = true)
    {
        parrotState = eParrotState;

        if (bStartAnim)
        {
            Animator pAnimator = GetComponent<Animator>();
            pAnimator.enabled = true;
            pAnimator.Play(m_arrAnimNames[(int)parrotState]);
        }
    }

    /// <summary>
    /// Fills both arrays for every state below SIZE so they can be indexed directly by
    /// EParrotState.
    /// </summary>
    private void InitAnimation()
    {
        m_arrAnimNames = new string[(int)EParrotState.SIZE];
        m_arrAnimDuration = new float[(int)EParrotState.SIZE];

        Animator pAnimator = GetComponent<Animator>();
        RuntimeAnimatorController pAnimatorController = pAnimator.runtimeAnimatorController;

        for (int i = 0; i < (int)EParrotState.SIZE; ++i)
        {
            m_arrAnimNames[i] = string.Empty;
            switch ((EParrotState)i)
            {
                case EParrotState.IDLE_SPAWN:
                    m_arrAnimNames[i] = "icecube_spawn";
                    break;

                case EParrotState.IDLE_IDLE:
                    m_arrAnimNames[i] = "icecube_idle";
                    break;

                case EParrotState.IDLE_END:
                    m_arrAnimNames[i] = "icecube_end";
                    break;

                case EParrotState.ATTACK_START:
                    m_arrAnimNames[i] = "icecube_ghost_frozen_start";
                    break;

                case EParrotState.ATTACK_IDLE:
                    m_arrAnimNames[i] = "icecube_ghost_frozen_idle";
                    break;

                case EParrotState.ATTACK_TREMBLE:
                    m_arrAnimNames[i] = "icecube_ghost_frozen_tremble";
                    break;

                case EParrotState.ATTACK_END:
                    m_arrAnimNames[i] = "icecube_ghost_frozen_end";
                    break;

                default:
                    break;
            }

            m_arrAnimDuration[i] = 0.0f;
            // The first clip whose name matches supplies the length.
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
