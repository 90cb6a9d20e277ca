using System.Collections.Generic;
using UnityEngine;

// the classic mode's tiers: completing a tier's stage gives its chest once and makes the next stage a checkpoint to start from
public class ClassicTiersData : ScriptableObject
{
    public List<ClassicTierData> m_arrClassicTiersData = new List<ClassicTierData>();

    // smallest stage still to complete for a chest, -1 when every tier is unlocked
    public int GetNextStageToComplete()
    {
        int nNextStage = -1;
        for (int i = 0; i < m_arrClassicTiersData.Count; i++)
        {
            int nStage = m_arrClassicTiersData[i].m_nStageToComplete;
            if (nStage >= 0 && !m_arrClassicTiersData[i].IsUnlocked() && (nNextStage == -1 || nStage < nNextStage))
            {
                nNextStage = nStage;
            }
        }
        return nNextStage;
    }

    // the first stage and the checkpoints of the unlocked tiers, ascending
    public List<int> GetStagesToStart()
    {
        List<int> arrStages = new List<int> { 0 };
        for (int i = 0; i < m_arrClassicTiersData.Count; i++)
        {
            int nStage = m_arrClassicTiersData[i].StartFromStage();
            if (m_arrClassicTiersData[i].IsUnlocked() && !arrStages.Contains(nStage))
            {
                arrStages.Add(nStage);
            }
        }
        arrStages.Sort();
        return arrStages;
    }

    // tiers that ending the game now, with nStageCompleted as the last stage completed, would give
    public int GetNoOfNewTiersToReceive(int nStageCompleted)
    {
        int nCount = 0;
        for (int i = 0; i < m_arrClassicTiersData.Count; i++)
        {
            if (!m_arrClassicTiersData[i].IsUnlocked() && m_arrClassicTiersData[i].m_nStageToComplete <= nStageCompleted)
            {
                nCount++;
            }
        }
        return nCount;
    }

    // the round just completed is the stage of a tier not received yet (its chest is given when the game ends)
    public bool IsNewTierCompleted(int nRound)
    {
        return m_arrClassicTiersData.Exists(x => x.m_nStageToComplete == nRound && !x.IsUnlocked());
    }

    public void OnWin()
    {
        if (Logics.s_pRoundStaticRMSData.eGameType != EGameType.GAME_TYPE_CLASSIC)
        {
            return;
        }

        // the last round is completed; the caller then grants the rewards
        ReceiveNewTiers(Logics.s_pRoundStaticRMSData.nRoundToStart);
    }

    public void OnLose()
    {
        if (Logics.s_pRoundStaticRMSData.eGameType != EGameType.GAME_TYPE_CLASSIC)
        {
            return;
        }

        ReceiveNewTiers(Logics.s_pRoundStaticRMSData.nRoundToStart - 1);

        PlayerProgressManager.ResetEntityInventoryAmountUpdateAll();
        Logics.s_pRoundStaticRMSData.UpdateInventoryWithDropRewardsList();
    }

    // extracts the chests of the tiers unlocked by nStageCompleted into the round's results, and keeps the best stage
    private void ReceiveNewTiers(int nStageCompleted)
    {
        RoundStaticRMSData pRound = Logics.s_pRoundStaticRMSData;
        int nBiggestStageCompleted = Mathf.Max(PlayerProgressManager.nClassicBiggestStageCompleted, nStageCompleted);

        for (int i = 0; i < m_arrClassicTiersData.Count; i++)
        {
            ClassicTierData pTier = m_arrClassicTiersData[i];
            if (pTier.IsUnlocked() || pTier.m_nStageToComplete > nBiggestStageCompleted)
            {
                continue;
            }

            ClassicTierChestResult pResult = new ClassicTierChestResult();
            pResult.m_nTierId = i;
            pResult.m_arrChestGiftsList = SlotMachine.Extract(pTier.m_pClassicTierChest.m_pSlotMachineSettings);
            pResult.PreprocessTotalByTypeGifts(false);

            pRound.m_arrClassicTierChestResult.Add(pResult);
            pRound.AddToTotalByTypeDropRewardsList(pResult.m_arrTotalByTypeGiftsList);
        }

        PlayerProgressManager.nClassicBiggestStageCompleted = nBiggestStageCompleted;
    }
}
