/*
 * Describes one level goal and checks it against the shared gameplay counters read from
 * Logics.gameplayStatsRMSData. GetProgress turns those counters into a current value to compare
 * with m_nTarget. GetInfoText builds a localized description from GlobalDataManager texts and
 * caches it. GetGhostGoalStatus uses the same counters, and GetProgress, to tag individual ghosts.
 * When a specific hat is required and the recorded used hat differs, GetProgress returns 0 and
 * GetGhostGoalStatus returns HIDE. GetProgress overwrites m_nTarget for some goal types, so
 * calling it before the first GetInfoText changes the number written into the text.
 */
using System;
using UnityEngine;

[Serializable]
public class GameObjective
{
    [Header("Generic:")]
    public EGameGoalType m_eType;
    /// <summary>
    /// GetProgress results are compared against this value. For EAT_EACH_GHOST_ONCE,
    /// DON_T_LOSE_ANY_LIVES, DON_T_EAT_GHOSTS and DON_T_EAT_GHOST_IDS, GetProgress replaces
    /// whatever was set in the inspector with 4 or 1 each time it runs.
    /// </summary>
    public int m_nTarget;
    [Tooltip ("used for WITH_THE_xxx_HAT goals. for any hat set: HAT_ANY")]
    public EHatType m_eHatType = EHatType.HAT_ANY;
    [Header("Specific:")]
    [Tooltip("used for GAME_OBJECTIVE_EAT_X_GHOST_IDS")]
    public EGhostID m_eGhostID = EGhostID.NULL;

    /// <summary>
    /// Cache for GetInfoText; it is not serialized, so Unity never stores it. Null or empty means
    /// the text has not been built yet.
    /// </summary>
    [NonSerialized]     public string m_sInfoText = string.Empty;
    /// <summary>
    /// Builds the text on first use and returns the cached string afterwards, even if m_nTarget or
    /// the hat changes later. Setting m_sInfoText back to empty forces a rebuild.
    /// </summary>
    public string GetInfoText()
    {
        if (m_sInfoText == null || m_sInfoText == string.Empty)
        {
            SetInfoText();
        }
        return m_sInfoText;
    }
    
    /// <summary>
    /// Recomputes progress from the live counters on every call, with nothing cached. A goal counts
    /// as met when the result is at least m_nTarget.
    /// </summary>
    public int GetProgress()
    {
        int nCurrentValue = 0;

        GameplayStatsRMSData pGPStats = Logics.gameplayStatsRMSData;
        // The hat gate runs before any goal type is checked. With the wrong hat, even DUMMY and
        // the DON_T goals report 0, meaning unmet.
        if (m_eHatType != EHatType.HAT_ANY)
        {
            if(pGPStats.m_eUsedHat != m_eHatType)
            {
                return nCurrentValue;
            }
        }
        // DUMMY always reports its own target, so it counts as met whenever the hat gate passes.
        if(m_eType == EGameGoalType.GAME_OBJECTIVE_DUMMY)
        {
            nCurrentValue = m_nTarget;
        }
        else
        {
            switch (m_eType)
            {
                case EGameGoalType.GAME_OBJECTIVE_EAT_X_MOVING_FRUITS:
                    {
                        nCurrentValue = pGPStats.m_nEatenMovingFruits;
                        break;
                    }
                case EGameGoalType.GAME_OBJECTIVE_EAT_X_FRUITS:
                    {
                        // Bonus fruits count toward this goal as well; for example, 3 fruits plus
                        // 2 bonus fruits gives a progress of 5.
                        nCurrentValue = pGPStats.m_nEatenFruits + pGPStats.m_nEatenBonusFruits;
                        break;
                    }
                case EGameGoalType.GAME_OBJECTIVE_GET_X_SCORE:
                    {
                        nCurrentValue = pGPStats.m_nScore;
                        break;
                    }
                case EGameGoalType.GAME_OBJECTIVE_EAT_X_GHOSTS:
                    {
                        // Every ghost eaten counts, including repeats of the same ghost.
                        nCurrentValue = pGPStats.m_nEatenBlinkyGhosts + pGPStats.m_nEatenPinkyGhosts + pGPStats.m_nEatenInkyGhosts + pGPStats.m_nEatenClydeGhosts;
                        break;
                    }
                case EGameGoalType.GAME_OBJECTIVE_EAT_X_GHOST_IDS:
                    {
                        // Any other value, such as NULL, matches no case and leaves the progress
                        // at 0.
                        switch (m_eGhostID)
                        {
                            case EGhostID.BLINKY:
                                {
                                    nCurrentValue = pGPStats.m_nEatenBlinkyGhosts;
                                    break;
                                }
                            case EGhostID.PINKY:
                                {
                                    nCurrentValue = pGPStats.m_nEatenPinkyGhosts;
                                    break;
                                }
                            case EGhostID.INKY:
                                {
                                    nCurrentValue = pGPStats.m_nEatenInkyGhosts;
                                    break;
                                }
                            case EGhostID.CLYDE:
                                {
                                    nCurrentValue = pGPStats.m_nEatenClydeGhosts;
                                    break;
                                }
                        }
                        break;
                    }
                case EGameGoalType.GAME_OBJECTIVE_EAT_EACH_GHOST_ONCE:
                    {
                        // The target is fixed at the four named ghosts. Progress counts distinct
                        // ghosts eaten at least once; for example, Blinky eaten twice and Inky
                        // once gives 2 of 4.
                        m_nTarget = 4;
                        if (pGPStats.m_nEatenBlinkyGhosts > 0)
                        {
                            ++nCurrentValue;
                        }
                        if (pGPStats.m_nEatenPinkyGhosts > 0)
                        {
                            ++nCurrentValue;
                        }
                        if (pGPStats.m_nEatenInkyGhosts > 0)
                        {
                            ++nCurrentValue;
                        }
                        if (pGPStats.m_nEatenClydeGhosts > 0)
                        {
                            ++nCurrentValue;
                        }
                        break;
                    }
                case EGameGoalType.GAME_OBJECTIVE_DON_T_LOSE_ANY_LIVES:
                    {
                        // These "don't" goals are pass/fail: progress is 1, equal to the target,
                        // while the condition holds and 0 once it is broken.
                        m_nTarget = 1;
                        if(pGPStats.m_nLostLives == 0)
                        {
                            nCurrentValue = m_nTarget;
                        }
                        break;
                    }
                case EGameGoalType.GAME_OBJECTIVE_DON_T_EAT_GHOSTS:
                    {
                        m_nTarget = 1;
                        // Yields 1 only while the combined ghost total is still 0; a single ghost
                        // eaten drops it to 0.
                        nCurrentValue = ((pGPStats.m_nEatenBlinkyGhosts + pGPStats.m_nEatenPinkyGhosts + pGPStats.m_nEatenInkyGhosts + pGPStats.m_nEatenClydeGhosts) > 0) ? 0 : m_nTarget;
                        break;
                    }
                case EGameGoalType.GAME_OBJECTIVE_DON_T_EAT_GHOST_IDS:
                    {
                        m_nTarget = 1;
                        // Only the selected ghost matters; eating the other ghosts leaves this
                        // goal met.
                        switch (m_eGhostID)
                        {
                            case EGhostID.BLINKY:
                                {
                                    nCurrentValue = (pGPStats.m_nEatenBlinkyGhosts > 0) ? 0 : m_nTarget;
                                    break;
                                }
                            case EGhostID.PINKY:
                                {
                                    nCurrentValue = (pGPStats.m_nEatenPinkyGhosts > 0) ? 0 : m_nTarget;
                                    break;
                                }
                            case EGhostID.INKY:
                                {
                                    nCurrentValue = (pGPStats.m_nEatenInkyGhosts > 0) ? 0 : m_nTarget;
                                    break;
                                }
                            case EGhostID.CLYDE:
                                {
                                    nCurrentValue = (pGPStats.m_nEatenClydeGhosts > 0) ? 0 : m_nTarget;
                                    break;
                                }
                        }
                        break;
                    }
            }
        }

        return nCurrentValue;
    }
    private void SetInfoText()
    {
        // Fallback text, kept for any goal type without a case below, such as DUMMY.
        m_sInfoText = "INFO TEXT IMPLEMENTED FOR: " + m_eType;

        switch (m_eType)
        {
            case EGameGoalType.GAME_OBJECTIVE_EAT_X_MOVING_FRUITS:
                {
                    // Each case picks the plain text when any hat is allowed, and the _USING_HAT
                    // variant otherwise, which can carry a $HAT$ token.
                    m_sInfoText = (m_eHatType == EHatType.HAT_ANY) ? GlobalDataManager.TXT.GOAL_EAT_X_MOVING_FRUITS.str : GlobalDataManager.TXT.GOAL_EAT_X_MOVING_FRUITS_USING_HAT.str;
                    break;
                }
            case EGameGoalType.GAME_OBJECTIVE_EAT_X_FRUITS:
                {
                    m_sInfoText = (m_eHatType == EHatType.HAT_ANY) ? GlobalDataManager.TXT.GOAL_EAT_X_FRUITS.str : GlobalDataManager.TXT.GOAL_EAT_X_FRUITS_USING_HAT.str;
                    break;
                }
            case EGameGoalType.GAME_OBJECTIVE_GET_X_SCORE:
                {
                    m_sInfoText = (m_eHatType == EHatType.HAT_ANY) ? GlobalDataManager.TXT.GOAL_GET_X_SCORE.str : GlobalDataManager.TXT.GOAL_GET_X_SCORE_USING_HAT.str;
                    break;
                }
            case EGameGoalType.GAME_OBJECTIVE_EAT_X_GHOSTS:
                {
                    m_sInfoText = (m_eHatType == EHatType.HAT_ANY) ? GlobalDataManager.TXT.GOAL_EAT_X_GHOSTS.str : GlobalDataManager.TXT.GOAL_EAT_X_GHOSTS_USING_HAT.str;
                    break;
                }
            case EGameGoalType.GAME_OBJECTIVE_EAT_X_GHOST_IDS:
                {
                    m_sInfoText = (m_eHatType == EHatType.HAT_ANY) ? GlobalDataManager.TXT.GOAL_EAT_X_GHOST_IDS.str : GlobalDataManager.TXT.GOAL_EAT_X_GHOST_IDS_USING_HAT.str;
                    break;
                }
            case EGameGoalType.GAME_OBJECTIVE_EAT_EACH_GHOST_ONCE:
                {
                    m_sInfoText = (m_eHatType == EHatType.HAT_ANY) ? GlobalDataManager.TXT.GOAL_EAT_EACH_GHOST_ONCE.str : GlobalDataManager.TXT.GOAL_EAT_EACH_GHOST_ONCE_USING_HAT.str;
                    break;
                }
            case EGameGoalType.GAME_OBJECTIVE_DON_T_LOSE_ANY_LIVES:
                {
                    m_sInfoText = (m_eHatType == EHatType.HAT_ANY) ? GlobalDataManager.TXT.GOAL_DON_T_LOSE_ANY_LIVES.str : GlobalDataManager.TXT.GOAL_DON_T_LOSE_ANY_LIVES_USING_HAT.str;
                    break;
                }
            case EGameGoalType.GAME_OBJECTIVE_DON_T_EAT_GHOSTS:
                {
                    m_sInfoText = (m_eHatType == EHatType.HAT_ANY) ? GlobalDataManager.TXT.GOAL_DON_T_EAT_GHOSTS.str : GlobalDataManager.TXT.GOAL_DON_T_EAT_GHOSTS_USING_HAT.str;
                    break;
                }
            case EGameGoalType.GAME_OBJECTIVE_DON_T_EAT_GHOST_IDS:
                {
                    m_sInfoText = (m_eHatType == EHatType.HAT_ANY) ? GlobalDataManager.TXT.GOAL_DON_T_EAT_GHOST_IDS.str : GlobalDataManager.TXT.GOAL_DON_T_EAT_GHOST_IDS_USING_HAT.str;
                    break;
                }
        }

        // Tokens are filled after the template is chosen; for example, with m_nTarget 10, every
        // $X$ becomes 10. Replace leaves a template without the token unchanged.
        m_sInfoText = m_sInfoText.Replace("$X$", (string.Empty + m_nTarget));
        // Runs even for HAT_ANY, using whatever name HatsGlobalsData gives that value.
        m_sInfoText = m_sInfoText.Replace("$HAT$", GlobalDataManager.Instance.m_pHatsGlobalsData.GetHatName(m_eHatType));

        // $GHOST$ is only filled for the four named ghosts; with NULL, any $GHOST$ token stays in
        // the text.
        switch (m_eGhostID)
        {
            case EGhostID.BLINKY:
                {
                    m_sInfoText = m_sInfoText.Replace("$GHOST$", GlobalDataManager.TXT.BLINKY.str);
                    break;
                }
            case EGhostID.PINKY:
                {
                    m_sInfoText = m_sInfoText.Replace("$GHOST$", GlobalDataManager.TXT.PINKY.str);
                    break;
                }
            case EGhostID.INKY:
                {
                    m_sInfoText = m_sInfoText.Replace("$GHOST$", GlobalDataManager.TXT.INKY.str);
                    break;
                }
            case EGhostID.CLYDE:
                {
                    m_sInfoText = m_sInfoText.Replace("$GHOST$", GlobalDataManager.TXT.CLYDE.str);
                    break;
                }
        }
    }

    /// <summary>
    /// Tells the UI how to mark one ghost for this objective. Only the three per-ghost goal types
    /// can return anything other than HIDE.
    /// </summary>
    public EGhostGoalStatus GetGhostGoalStatus(EGhostID eGhostID)
    {
        EGhostGoalStatus eGhostGoalStatus = EGhostGoalStatus.HIDE;

        if(m_eType == EGameGoalType.GAME_OBJECTIVE_EAT_X_GHOST_IDS || m_eType == EGameGoalType.GAME_OBJECTIVE_EAT_EACH_GHOST_ONCE || m_eType == EGameGoalType.GAME_OBJECTIVE_DON_T_EAT_GHOST_IDS)
        {
            GameplayStatsRMSData pGPStats = Logics.gameplayStatsRMSData;
            // Same hat gate as GetProgress: with the wrong hat, no ghost gets a marker.
            if (m_eHatType != EHatType.HAT_ANY)
            {
                if (pGPStats.m_eUsedHat != m_eHatType)
                {
                    return eGhostGoalStatus;
                }
            }

            switch (m_eType)
            {
                case EGameGoalType.GAME_OBJECTIVE_EAT_X_GHOST_IDS:
                    {
                        // Marks the chosen ghost until its count reaches the target; for example,
                        // with a target of 3, Blinky is EAT_ME after 2 eaten and HIDE after 3.
                        if (m_eGhostID == eGhostID && GetProgress() < m_nTarget)
                        {
                            eGhostGoalStatus = EGhostGoalStatus.EAT_ME;
                        }
                        break;
                    }
                case EGameGoalType.GAME_OBJECTIVE_EAT_EACH_GHOST_ONCE:
                    {
                        // Each ghost not yet eaten is EAT_ME and eaten ones are HIDE; an eGhostID
                        // outside the four named ghosts stays HIDE.
                        if (eGhostID == EGhostID.BLINKY)
                        {
                            if (pGPStats.m_nEatenBlinkyGhosts <= 0)
                            {
                                eGhostGoalStatus = EGhostGoalStatus.EAT_ME;
                            }
                        }
                        else if (eGhostID == EGhostID.PINKY)
                        {
                            if (pGPStats.m_nEatenPinkyGhosts <= 0)
                            {
                                eGhostGoalStatus = EGhostGoalStatus.EAT_ME;
                            }
                        }
                        else if (eGhostID == EGhostID.INKY)
                        {
                            if (pGPStats.m_nEatenInkyGhosts <= 0)
                            {
                                eGhostGoalStatus = EGhostGoalStatus.EAT_ME;
                            }
                        }
                        else if (eGhostID == EGhostID.CLYDE)
                        {
                            if (pGPStats.m_nEatenClydeGhosts <= 0)
                            {
                                eGhostGoalStatus = EGhostGoalStatus.EAT_ME;
                            }
                        }
                        break;
                    }
                case EGameGoalType.GAME_OBJECTIVE_DON_T_EAT_GHOST_IDS:
                    {
                        // GetProgress runs before m_nTarget is read, so the comparison uses the 1
                        // it just wrote. The chosen ghost is DON_T_EAT_ME until eaten, after which
                        // progress drops to 0 and the marker hides.
                        if (m_eGhostID == eGhostID && GetProgress() >= m_nTarget)
                        {
                            eGhostGoalStatus = EGhostGoalStatus.DON_T_EAT_ME;
                        }
                        break;
                    }
            }
        }

        return eGhostGoalStatus;
    }
}   
