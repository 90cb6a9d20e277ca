/*
 * Picks the continue offer for the current round and applies it. GetContinueInfo uses the normal
 * list, or, on a timed level, one of two lists chosen by whether Pac-Man still has lives. It
 * indexes that list by the number of continues already used, paid and free; past the end there is
 * no offer. TryBuyOneContinue charges diamonds unless the offer costs nothing. ApplyContinue_AllOK
 * then counts the continue and grants its time and lives. Both methods re-read the offer from the
 * same counters, so the apply step must follow the purchase before anything else changes those
 * counters.
 */
using System.Collections.Generic;

// the continue offered after a game over: the n-th continue of a game is the n-th entity of its list in EconomySettingsData
public static class Continue
{
    public static ContinueEntity GetContinueInfo()
    {
        EconomySettingsData pEconomyData = GlobalDataManager.economyData;
        RoundStaticRMSData pRound = Logics.s_pRoundStaticRMSData;

        List<ContinueEntity> arrContinues = pEconomyData.m_arrNormalContinueEntities;
        if (pRound.m_bIsATimedLevel)
        {
            arrContinues = (pRound.nPacmanCrtLifesNum > 0) ? pEconomyData.m_arrTimedPacmanHasLivesContinueEntities : pEconomyData.m_arrTimedPacmanHasNoLivesContinueEntities;
        }

        // Example: 1 paid and 1 free continue already used selects the third entry, index 2.
        int nIdx = pRound.nNumberOfContinues + pRound.nNumberOfFreeContinues;
        // A missing list or an exhausted one gives null; TryBuyOneContinue then returns
        // UNAVAILABLE and ApplyContinue_AllOK does nothing.
        if (arrContinues == null || nIdx >= arrContinues.Count)
        {
            return null;
        }
        return arrContinues[nIdx];
    }

    public static bool IsFreeWithHint()
    {
        ContinueEntity pContinueEntity = GetContinueInfo();
        return pContinueEntity != null && pContinueEntity.m_nCostItemAmount <= 0;
    }

    public static EApplyContinueStatus TryBuyOneContinue()
    {
        ContinueEntity pContinueEntity = GetContinueInfo();
        if (pContinueEntity == null)
        {
            return EApplyContinueStatus.UNAVAILABLE;
        }

        // An offer costing 0 or less skips payment and the statistics calls.
        if (IsFreeWithHint())
        {
            return EApplyContinueStatus.ALL_OK;
        }

        Statistics.SetProductType(Statistics.EProductType.CONTINUE_PAID);
        // A result of 0 from the inventory update counts as a failed purchase; on that path the
        // product type set just before is reset.
        if (PlayerProgressManager.UpdateEntityInventoryAmount(EEntityInventory.DIAMONDS, -pContinueEntity.m_nCostItemAmount) == 0)
        {
            Statistics.ResetProductType();
            Statistics.OnEventContinue(Statistics.EEventContinueType.NOT_ENOUGH_CURRENCY, pContinueEntity.m_nCostItemAmount);
            return EApplyContinueStatus.NOT_ENOUGH;
        }
        Statistics.OnEventInventoryAll(true);

        return EApplyContinueStatus.ALL_OK;
    }

    public static void ApplyContinue_AllOK()
    {
        ContinueEntity pContinueEntity = GetContinueInfo();
        if (pContinueEntity == null)
        {
            return;
        }

        // The cost decides which counter grows, and either increment moves GetContinueInfo on to
        // the next entry.
        if (IsFreeWithHint())
        {
            Logics.s_pRoundStaticRMSData.nNumberOfFreeContinues++;
        }
        else
        {
            Logics.s_pRoundStaticRMSData.nNumberOfContinues++;
        }

        LevelManager pLevelManager = LogicsManager.Instance.GetLogics().pLevelManager;
        // Time is added only on timed levels and only for a positive amount.
        if (pLevelManager.isATimedLevel && pContinueEntity.m_fTimeReceived > 0f)
        {
            pLevelManager.AddTimeToTimedLevelTimer(pContinueEntity.m_fTimeReceived);
        }
        if (pContinueEntity.m_nLivesReceived > 0)
        {
            pLevelManager.AddLifes(pContinueEntity.m_nLivesReceived);
        }
    }
}
