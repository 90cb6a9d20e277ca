/*
 * Serializable chest definitions and the results of opening them. Each chest subclass overrides
 * getType to report its kind, and every chest carries its own slot machine settings. Every result
 * subclass builds on ChestBaseResult, which holds the rolled gift list. It can apply those gifts
 * to the player inventory and fold them into one total per inventory type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


//////////////////////////////////////////////////////////////////////////
// Chest virtual classes
[System.Serializable]
public class ChestBase
{
    /// <summary>
    /// The initializer creates a separate settings object for each chest instance, so a newly
    /// constructed chest never has a null settings field.
    /// </summary>
    public SlotMachineSettings m_pSlotMachineSettings = new SlotMachineSettings();

    /// <summary>
    /// Subclasses override this to report their kind. The base returns NONE, so a plain ChestBase
    /// reads as untyped.
    /// </summary>
    public virtual EChestType getType {
        get 
        {
            return EChestType.NONE;
        }
    }
}

// #partially duplicated with SlotMachineBaseResult. Maybe we should only have SlotMachineBaseResult
//     but inheritance would get complicated
[System.Serializable]
public class ChestBaseResult
{
    public List<SlotMachineResult> m_arrChestGiftsList = null; // m_nPlayerAward is not used inside ChestBaseResult
    public List<EntityInventoryBase> m_arrTotalByTypeGiftsList = null; // m_nPlayerAward is not used inside ChestBaseResult
    
    /// <summary>
    /// Applies the rolled gifts to the inventory only when bUpdateInventory is set. It then always
    /// rebuilds m_arrTotalByTypeGiftsList from m_arrChestGiftsList, and a null or empty gift list
    /// leaves the totals null.
    /// </summary>
    public void PreprocessTotalByTypeGifts(bool bUpdateInventory)
    {
        if(bUpdateInventory && null != m_arrChestGiftsList)
        {
            // The per-gift updates sit between SetKeepAmountUpdate(true) and
            // SetKeepAmountUpdate(false). The false call must run after the loop so the flag is
            // not left on.
            PlayerProgressManager.SetKeepAmountUpdate(true);
            for(int nI = 0; nI < m_arrChestGiftsList.Count; nI ++)
            {
                // Only the two stamina types pass true as the third argument of the inventory
                // update; every other type passes false.
                bool bTimerAugment = m_arrChestGiftsList[nI].m_eType == EEntityInventory.STAMINA_SAGA || m_arrChestGiftsList[nI].m_eType == EEntityInventory.STAMINA_TOURNAMENT;
                PlayerProgressManager.UpdateEntityInventoryAmount(m_arrChestGiftsList[nI].m_eType, m_arrChestGiftsList[nI].m_nAmount, bTimerAugment);
            }
            PlayerProgressManager.SetKeepAmountUpdate(false);
        }

        // Reset first so that stale totals from an earlier call never survive when the gift list
        // is now null or empty.
        m_arrTotalByTypeGiftsList = null;
        if(null != m_arrChestGiftsList && m_arrChestGiftsList.Count > 0)
        {
            m_arrTotalByTypeGiftsList = new List<EntityInventoryBase>();
            m_arrTotalByTypeGiftsList.Clear();
            for (int i = 0; i < m_arrChestGiftsList.Count; i++)
            {
                // A linear search looks for an existing total of the same type. The first gift of
                // each type adds a zero entry, so the totals keep the order in which types first
                // appear.
                EntityInventoryBase newEntityInventoryBase = m_arrTotalByTypeGiftsList.Find(x => { return (x.m_eType == m_arrChestGiftsList[i].m_eType); });
                if(null == newEntityInventoryBase)
                {
                    newEntityInventoryBase = new EntityInventoryBase();
                    newEntityInventoryBase.m_eType = m_arrChestGiftsList[i].m_eType;
                    newEntityInventoryBase.m_nAmount = 0;
                    m_arrTotalByTypeGiftsList.Add(newEntityInventoryBase);
                }
                // Example: gifts of type A 10, type B 2, type A 5 give the totals A 15, then B 2.
                newEntityInventoryBase.m_nAmount += m_arrChestGiftsList[i].m_nAmount;
            }
        }
    }
}

[System.Serializable]
public class EpicChestOpened
{
    [HideInInspector]
    public int m_nWorldId;
    [HideInInspector]
    public bool m_nOpened;
}

// Epic chest
[System.Serializable]
public class EpicChest : ChestBase
{
    [Tooltip("number of items needed to unlock the epic chest")]
    public int m_nNoOfItemsToUnlock;

    public override EChestType getType {
        get 
        {
            return EChestType.EPIC;
        }
    }
}
[System.Serializable]
public class EpicChestResult : ChestBaseResult
{
}

// Free chest
[System.Serializable]
public class FreeChest : ChestBase
{
    [Tooltip("unlock timer in seconds")]
    public double m_fUnlockTimer; // time in seconds until the chest is unlocked
    public override EChestType getType {
        get 
        {
            return EChestType.FREE;
        }
    }
}
[System.Serializable]
public class FreeChestResult : ChestBaseResult
{
}

// Score chest
[System.Serializable]
public class ScoreChest : ChestBase
{
    // score need to unlock score chest
    public int m_nScore;

    public override EChestType getType {
        get 
        {
            return EChestType.SCORE;
        }
    }
}
[System.Serializable]
public class ScoreChestResult : ChestBaseResult
{
    /// <summary>
    /// Stays -1 unless a caller assigns the index of the opened score chest.
    /// </summary>
    public int m_nChestIndex = -1;
}

[System.Serializable]
public class IngameDropRewardChest : ChestBase
{
    public EInteractiveObjectType m_eInteractiveObjectType = EInteractiveObjectType.NULL;

    public override EChestType getType {
        get 
        {
            return EChestType.INGAME_DROP_REWARD;
        }
    }
}
[System.Serializable]
public class IngameDropRewardChestResult : ChestBaseResult
{
}

[System.Serializable]
public class ClassicTierChest : ChestBase
{
    public override EChestType getType {
        get 
        {
            return EChestType.CLASSIC_TIER;
        }
    }
}

[System.Serializable]
public class ClassicTierChestResult : ChestBaseResult
{
    /// <summary>
    /// Stays -1 unless a caller assigns a tier id.
    /// </summary>
    public int m_nTierId = -1;
}
