/*
 * Central lookup asset for hats. GetHatData searches m_arrHatDataList by hat type, and the per-hat
 * level getters pick the entry for the player's unlocked level, caching the typed pirate, Zeus,
 * magician and alien assets on first use. Charge counts, refill bars, purchases and charge use are
 * computed from the hat's refill inventory item through PlayerProgressManager. Gameplay values are
 * zero unless the round's selected hat matches. The text getters fetch localized strings and
 * substitute ability parameters into placeholders.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class HatsGlobalsData : ScriptableObject
{
    // After unlocking a hat, the player gets m_nInitialFreeCharges initial FREE charges for that hat
    [Tooltip(" After unlocking a hat, the player gets m_nInitialFreeCharges initial FREE charges for that hat ")]
    public int m_nInitialFreeCharges = 3;
        
    /// <summary>
    /// Searched linearly, either by hat type or by refill inventory item. With duplicate entries,
    /// List.Find returns the first match.
    /// </summary>
    public List<HatData> m_arrHatDataList   = new List<HatData>();	

    
    /// <summary>
    /// Runtime caches, each filled lazily by the matching Get...LevelData getter; they are never
    /// written into the asset.
    /// </summary>
    [NonSerialized]
    HatPirateLevelData m_pHatPirateLevelData                        = null;
    [NonSerialized]
    HatZeusLevelData m_pHatZeusLevelData                            = null;
    [NonSerialized]
    HatMagicianLevelData m_pHatMagicianLevelData                    = null;
    [NonSerialized]
    HatAlienLevelData m_pHatAlienLevelData                          = null;

    /// <summary>
    /// Returns null when no entry has the requested type.
    /// </summary>
    public HatData GetHatData(EHatType eHatType)
    {
        return m_arrHatDataList.Find(x => { return (x.m_eHatType == eHatType); });
    }
    /// <summary>
    /// On the first call, reads the unlocked pirate level and clamps it to the last list index:
    /// level 4 with three entries reads index 2. The entry is then cast to the pirate type, so it
    /// must be a HatPirateLevelData asset or the cast throws. Later calls return the cached asset,
    /// and nothing in this class clears it.
    /// </summary>
    public HatPirateLevelData GetHatPirateLevelData()
    {
        if(null == m_pHatPirateLevelData)
        {
            HatData pHatPirateData = GetHatData(EHatType.HAT_PIRATE);
            int nPirateLevel = Mathf.Min(PlayerProgressManager.GetHatLevelUnlocked(EHatType.HAT_PIRATE, true), pHatPirateData.m_HatLevelDataList.Count - 1);
            m_pHatPirateLevelData = (HatPirateLevelData)(pHatPirateData.m_HatLevelDataList[nPirateLevel]);
        }
        return m_pHatPirateLevelData;
    }
    /// <summary>
    /// Same lazy, clamped and cached lookup as the pirate getter, for the Zeus hat.
    /// </summary>
    public HatZeusLevelData GetHatZeusLevelData()
    {
        if(null == m_pHatZeusLevelData)
        {
            HatData pHatZeusData = GetHatData(EHatType.HAT_ZEUS);
            int nZeusLevel = Mathf.Min(PlayerProgressManager.GetHatLevelUnlocked(EHatType.HAT_ZEUS, true), pHatZeusData.m_HatLevelDataList.Count - 1);
            m_pHatZeusLevelData = (HatZeusLevelData)(pHatZeusData.m_HatLevelDataList[nZeusLevel]);
        }
        return m_pHatZeusLevelData;
    }
    /// <summary>
    /// Same lazy, clamped and cached lookup as the pirate getter, for the magician hat.
    /// </summary>
    public HatMagicianLevelData GetHatMagicianLevelData()
    {
        if(null == m_pHatMagicianLevelData)
        {
            HatData pHatMagicianData = GetHatData(EHatType.HAT_MAGICIAN);
            int nMagicianLevel = Mathf.Min(PlayerProgressManager.GetHatLevelUnlocked(EHatType.HAT_MAGICIAN, true), pHatMagicianData.m_HatLevelDataList.Count - 1);
            m_pHatMagicianLevelData = (HatMagicianLevelData)(pHatMagicianData.m_HatLevelDataList[nMagicianLevel]);
        }
        return m_pHatMagicianLevelData;
    }
    /// <summary>
    /// Same lazy, clamped and cached lookup as the pirate getter, for the alien hat.
    /// </summary>
    public HatAlienLevelData GetHatAlienLevelData()
    {
        if(null == m_pHatAlienLevelData)
        {
            HatData pHatAlienData = GetHatData(EHatType.HAT_ALIEN);
            int nAlienLevel = Mathf.Min(PlayerProgressManager.GetHatLevelUnlocked(EHatType.HAT_ALIEN, true), pHatAlienData.m_HatLevelDataList.Count - 1);
            m_pHatAlienLevelData = (HatAlienLevelData)(pHatAlienData.m_HatLevelDataList[nAlienLevel]);
        }
        return m_pHatAlienLevelData;
    }

    /// <summary>
    /// Uncached, untyped version of the per-hat getters. It uses the same clamp to the last level
    /// entry but returns null when the hat type has no entry.
    /// </summary>
    public HatBaseLevelData GetHatBaseLevelData(EHatType hatType)
    {
        HatData hatData = GetHatData(hatType);
        if (hatData != null)
        {
            int level = Mathf.Min(PlayerProgressManager.GetHatLevelUnlocked(hatType, true), hatData.m_HatLevelDataList.Count - 1);
            return hatData.m_HatLevelDataList[level];
        }

        return null;
    }

    public int GetInitialFreeCharges()
    {
        return m_nInitialFreeCharges;
    }

    /// <summary>
    /// Zero when the hat type has no entry.
    /// </summary>
    public int GetNbOfPelletsAfterUnlock(EHatType eHatType)
    {
        int nRv = 0;
        HatData hatData = m_arrHatDataList.Find(x => { return (x.m_eHatType == eHatType); });
        if (hatData != null)
        {
            nRv = hatData.m_nNbOfPelletsAfterUnlock;
        }
        return nRv;
    }
    /// <summary>
    /// NONE when the hat type has no entry.
    /// </summary>
    public ETutorialType GetTutorialType(EHatType eHatType)
    {
        ETutorialType eRv = ETutorialType.NONE;
        HatData hatData = m_arrHatDataList.Find(x => { return (x.m_eHatType == eHatType); });
        if (hatData != null)
        {
            eRv = hatData.m_eTutorialType;
        }
        return eRv;
    }

    /// <summary>
    /// Reverse lookup from a refill inventory item to its hat; returns HAT_NONE when no entry uses
    /// that item.
    /// </summary>
    public EHatType GetHatsType(EEntityInventory eEntityInventory)
    {
        EHatType eRv = EHatType.HAT_NONE;
        HatData hatData = m_arrHatDataList.Find(x => { return (x.m_eHatEntityInventory == eEntityInventory); });
        if (hatData != null)
        {
            eRv = hatData.m_eHatType;
        }
        return eRv;
    }
    /// <summary>
    /// Returns NONE when the hat has no entry. Every EHatType overload below goes through here to
    /// reach the matching inventory-item overload.
    /// </summary>
    public EEntityInventory GetHatEntityInventory(EHatType eHatType)
    {
        EEntityInventory eRv = EEntityInventory.NONE;
        HatData hatData = m_arrHatDataList.Find(x => { return (x.m_eHatType == eHatType); });
        if (hatData != null)
        {
            eRv = hatData.m_eHatEntityInventory;
        }
        return eRv;
    }

    public int GetHatMagicDustInventoryAmount(EEntityInventory eMagicDustType)
    {
        return PlayerProgressManager.GetEntityInventoryAmount(eMagicDustType);
    }
    public int GetHatMagicDustInventoryAmount(EHatType eHatType)
    {
        return GetHatMagicDustInventoryAmount(GetHatEntityInventory(eHatType));
    }

    /// <summary>
    /// The ToDisplay variants read PlayerProgressManager's display amount, while the other variants
    /// read the raw amount.
    /// </summary>
    public int GetHatMagicDustInventoryAmountToDisplay(EEntityInventory eMagicDustType)
    {
        return PlayerProgressManager.GetEntityInventoryAmountToDisplay(eMagicDustType);
    }
    public int GetHatMagicDustInventoryAmountToDisplay(EHatType eHatType)
    {
        return GetHatMagicDustInventoryAmountToDisplay(GetHatEntityInventory(eHatType));
    }

    public int GetHatMagicDustInventoryCap(EEntityInventory eMagicDustType)
    {
        return PlayerProgressManager.GetEntityInventoryCap(eMagicDustType);
    }
    public int GetHatMagicDustInventoryCap(EHatType eHatType)
    {
        return GetHatMagicDustInventoryCap(GetHatEntityInventory(eHatType));
    }

    public int GetHatMagicDustInventoryAmountPerUnit(EEntityInventory eMagicDustType)
    {
        return PlayerProgressManager.GetEntityInventoryAmountPerUnit(eMagicDustType);
    }
    public int GetHatMagicDustInventoryAmountPerUnit(EHatType eHatType)
    {
        return GetHatMagicDustInventoryAmountPerUnit(GetHatEntityInventory(eHatType));
    }

    /// <summary>
    /// Counts whole charges only, by integer division: 250 shown with 100 per unit gives 2.
    /// </summary>
    public int GetHatNumberOfRechargeToDisplay(EEntityInventory eMagicDustType)
    {
        int nCurrentAmount = GetHatMagicDustInventoryAmountToDisplay(eMagicDustType);
        int nAmountPerUnit = GetHatMagicDustInventoryAmountPerUnit(eMagicDustType);
        return (nCurrentAmount / nAmountPerUnit);
    }
    public int GetHatNumberOfRechargeToDisplay(EHatType eHatType)
    {
        return GetHatNumberOfRechargeToDisplay(GetHatEntityInventory(eHatType));
    }

    /// <summary>
    /// Same division on the raw amount. This count and UseOneHatCharge both work in units of the
    /// per-unit amount.
    /// </summary>
    public int GetHatNumberOfRecharge(EEntityInventory eMagicDustType)
    {
        int nCurrentAmount = GetHatMagicDustInventoryAmount(eMagicDustType);
        int nAmountPerUnit = GetHatMagicDustInventoryAmountPerUnit(eMagicDustType);
        return (nCurrentAmount / nAmountPerUnit);
    }
    public int GetHatNumberOfRecharge(EHatType eHatType)
    {
        return GetHatNumberOfRecharge(GetHatEntityInventory(eHatType));
    }

    /// <summary>
    /// Fills the partial recharge bar. nAmountPerUnit receives the per-unit amount and
    /// nAmountPerUnitFill the part of the next charge already collected. With 100 per unit, 250
    /// shown and a cap of 500, the fill is 50. At or above the cap the bar is reported full, since
    /// 500 % 100 would otherwise give 0.
    /// </summary>
    public void GetHatIncompletRechargeStatusToDisplay(EEntityInventory eMagicDustType, ref int nAmountPerUnitFill, ref int nAmountPerUnit)
    {
        nAmountPerUnitFill = 0;
        nAmountPerUnit = GetHatMagicDustInventoryAmountPerUnit(eMagicDustType);
        int nCurrentAmount = GetHatMagicDustInventoryAmountToDisplay(eMagicDustType);
        int nCurrentAmountCap = GetHatMagicDustInventoryCap(eMagicDustType);
        if (nCurrentAmount >= nCurrentAmountCap)
        {
            nAmountPerUnitFill = nAmountPerUnit;
        }
        else
        {
            nAmountPerUnitFill = nCurrentAmount % nAmountPerUnit;
        }
    }
    public void GetHatIncompletRechargeStatusToDisplay(EHatType eHatType, ref int nAmountPerUnitFill, ref int nAmountPerUnit)
    {
        GetHatIncompletRechargeStatusToDisplay(GetHatEntityInventory(eHatType), ref nAmountPerUnitFill, ref nAmountPerUnit);
    }

    /// <summary>
    /// Asks PlayerProgressManager for the purchase offer of exactly one charge's worth of the
    /// refill item.
    /// </summary>
    public EconomyBuyEntityInventory GetHatRechargeBuyEntityInventory(EEntityInventory eMagicDustType)
    {
        return PlayerProgressManager.GetEconomyBuyEntityInventory(eMagicDustType, GetHatMagicDustInventoryAmountPerUnit(eMagicDustType));
    }
    public EconomyBuyEntityInventory GetHatRechargeBuyEntityInventory(EHatType eHatType)
    {
        return GetHatRechargeBuyEntityInventory(GetHatEntityInventory(eHatType));
    }
    /// <summary>
    /// Tags the purchase as a paid hat before ExecuteBuy runs. On success it reports the inventory
    /// event and the hat purchase, using the hat found from the received item and the cost amount.
    /// On failure it resets the product type so the tag does not carry over to a later purchase.
    /// </summary>
    public bool ExecuteBuyHatRecharge(EconomyBuyEntityInventory pEconomyBuyEntityInventory)
    {
        Statistics.SetProductType(Statistics.EProductType.HAT_PAID); // To know which product we are buying (statistics)

        bool bBuySuccessful = PlayerProgressManager.ExecuteBuy(pEconomyBuyEntityInventory);
        if (bBuySuccessful)
        {
            Statistics.OnEventInventoryAll(true);
            Statistics.OnEventHatPaid(GetHatsType(pEconomyBuyEntityInventory.m_eReceivedItemType), pEconomyBuyEntityInventory.m_nCostItemAmount);
        }
        else
        {
            Statistics.ResetProductType();
        }

        return bBuySuccessful;
    }
    /// <summary>
    /// Subtracts one charge's worth of the refill item with the timer flag off. Returns true only
    /// when UpdateEntityInventoryAmount returns a non-zero value.
    /// </summary>
    public bool UseOneHatCharge(EEntityInventory eMagicDustType)
    {
        bool bRv = false;

        int nReceivedMagicDustAmount = PlayerProgressManager.UpdateEntityInventoryAmount(eMagicDustType, -1 * GetHatMagicDustInventoryAmountPerUnit(eMagicDustType), false);

        if (nReceivedMagicDustAmount != 0)
        {
            bRv = true;
        }

        return bRv;
    }
    public bool UseOneHatCharge(EHatType eHatType)
    {
        return UseOneHatCharge(GetHatEntityInventory(eHatType));
    }

    // Pirate
    public float GetParrotFreezeEffectTime(bool bSkipCheckSelected = false)
    {
        float fRv = 0.0f;

        // bSkipCheckSelected lets text code read the value even when the hat is not selected this
        // round. Without it, zero is returned unless the pirate hat is selected.
        if(    bSkipCheckSelected
            || Logics.s_pRoundStaticRMSData.eSelectedHatType == EHatType.HAT_PIRATE
          )
        {
            fRv = GetHatPirateLevelData().m_fParrotFreezeEffectTime;
        }

        return fRv;
    }
    public float GetParrotActiveTime()
    {
        float fRv = 0.0f;

        // Zero unless the pirate hat is the round's selected hat. The same selected-hat guard
        // applies to each gameplay getter below, with the matching hat.
        if(Logics.s_pRoundStaticRMSData.eSelectedHatType == EHatType.HAT_PIRATE)
        {
            fRv = GetHatPirateLevelData().m_fParrotActiveTime;
        }

        return fRv;
    }
    public int GetScorePerGhostWithParrotEffect()
    {
        int nRv = 0;

        if (Logics.s_pRoundStaticRMSData.eSelectedHatType == EHatType.HAT_PIRATE)
        {
            nRv = GetHatPirateLevelData().m_nScorePerGhostWithParrotEffect;
        }

        return nRv;
    }

    // Zeus
    public float GetStunEffectTime(bool bSkipCheckSelected = false)
    {
        float fRv = 0.0f;

        // Takes the same skip flag as the parrot freeze time, which GetHatAbilityDescription uses.
        if(    bSkipCheckSelected
            || Logics.s_pRoundStaticRMSData.eSelectedHatType == EHatType.HAT_ZEUS
          )
        {
            fRv = GetHatZeusLevelData().m_fStunEffectTime;
        }

        return fRv;
    }
    public int GetScorePerGhostWithStunEffect()
    {
        int nRv = 0;

        if (Logics.s_pRoundStaticRMSData.eSelectedHatType == EHatType.HAT_ZEUS)
        {
            nRv = GetHatZeusLevelData().m_nScorePerGhostWithStunEffect;
        }

        return nRv;
    }

    // Magician
    public int GetMaxSpellsToStack()
    {
        int nRv = 0;

        if(Logics.s_pRoundStaticRMSData.eSelectedHatType == EHatType.HAT_MAGICIAN)
        {
            nRv = GetHatMagicianLevelData().m_nMaxSpellsToStack;
        }

        return nRv;
    }
    public int GetSpellMaxTilesDistanceToTarget()
    {
        int nRv = 0;

        if(Logics.s_pRoundStaticRMSData.eSelectedHatType == EHatType.HAT_MAGICIAN)
        {
            nRv = GetHatMagicianLevelData().m_nSpeelMaxTilesDistanceToTarget;
        }

        return nRv;
    }
    public int GetScorePerGhostKilledWithSpell()
    {
        int nRv = 0;

        if(Logics.s_pRoundStaticRMSData.eSelectedHatType == EHatType.HAT_MAGICIAN)
        {
            nRv = GetHatMagicianLevelData().m_nScorePerGhostKilledWithSpell;
        }

        return nRv;
    }
    public float GetMagicianSpellSpeed()
    {
        float fRv = 0.0f;

        if(Logics.s_pRoundStaticRMSData.eSelectedHatType == EHatType.HAT_MAGICIAN)
        {
            fRv = GetHatMagicianLevelData().m_fMagicianSpellSpeed;
        }

        return fRv;
    }

    // Alien
    public float GetMineActiveTime()
    {
        float fRv = 0.0f;
        if(Logics.s_pRoundStaticRMSData.eSelectedHatType == EHatType.HAT_ALIEN)
        {
            fRv = GetHatAlienLevelData().m_fMineActiveTime;
        }

        return fRv;
    }
    public int GetScorePerGhostKilledByMine()
    {
        int nRv = 0;
        if(Logics.s_pRoundStaticRMSData.eSelectedHatType == EHatType.HAT_ALIEN)
        {
            nRv = GetHatAlienLevelData().m_nScorePerGhostKilledByMine;
        }

        return nRv;
    }

    /// <summary>
    /// Reads the hat the saga level is set to unlock and turns it into HAT_NONE when the player
    /// already has it. A non-NONE result is therefore a hat not yet unlocked.
    /// </summary>
    public EHatType SagaLevelUnlockingNewHat(int nWorldIndex, int nLevelIndex)
    {
        // Check that level actually unlocks a new hat
        EHatType hatType = GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[nWorldIndex].m_arrLevels.m_arrSagaMazeEntityList[nLevelIndex].m_eHatToUnlock;
        if (hatType != EHatType.HAT_NONE && PlayerProgressManager.IsHatUnlocked(hatType))
        {
            hatType = EHatType.HAT_NONE;
        }

        return hatType;
    }

    /// <summary>
    /// Scans worlds, then levels, in order and returns the id of the first level set to unlock the
    /// hat. Returns -1 for HAT_NONE or when no level unlocks it.
    /// </summary>
    public int GetLevelIdToUnlockHat(EHatType eHatType)
    {
        int nLevelId = -1;

        if(EHatType.HAT_NONE != eHatType)
        {
            for(int nW = 0; nW < GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList.Length; nW++)
            {
                for(int nL = 0; nL < GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[nW].m_arrLevels.m_arrSagaMazeEntityList.Length; nL++)
                {
                    // Check that level actually unlocks a new hat
                    if (eHatType == GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[nW].m_arrLevels.m_arrSagaMazeEntityList[nL].m_eHatToUnlock)
                    {
                        return SagaManager.Instance.GetLevelId(nW, nL);
                    }
                }
            }
        }

        return nLevelId;
    }

    //
    //  HAT TEXTS & DESCRIPTION
    //
    
    public string GetHatName(EHatType hatType)
    {
        // The literal HAT_NONE is returned only for enum values without a case. HAT_UNAVAILABLE
        // maps to the locked text.
        string sRv = "HAT_NONE";

        switch (hatType)
        {
            case EHatType.HAT_NONE:         { sRv = GlobalDataManager.TXT.HAT_NONE.str; }   break;
            case EHatType.HAT_PIRATE:       { sRv = GlobalDataManager.TXT.HAT_PIRATE.str; } break;
            case EHatType.HAT_ZEUS:         { sRv = GlobalDataManager.TXT.HAT_ZEUS.str; } break;
            case EHatType.HAT_MAGICIAN:     { sRv = GlobalDataManager.TXT.HAT_MAGICIAN.str; } break;
            case EHatType.HAT_ALIEN:        { sRv = GlobalDataManager.TXT.HAT_ALIEN.str; } break;
            case EHatType.HAT_UNAVAILABLE:  { sRv = GlobalDataManager.TXT.LOCKED.str; } break;
        }
        return sRv;
    }
     public string GetHatDescription(EHatType hatType)
    {
        // There is no case for HAT_UNAVAILABLE, so it gets the literal fallback.
        string sRv = "HAT_NONE";

        switch (hatType)
        {
            case EHatType.HAT_NONE:         { sRv = GlobalDataManager.TXT.HAT_DESC_NONE.str; } break;
            case EHatType.HAT_PIRATE:       { sRv = GlobalDataManager.TXT.HAT_DESC_PIRATE.str; } break;
            case EHatType.HAT_ZEUS:         { sRv = GlobalDataManager.TXT.HAT_DESC_ZEUS.str; } break;
            case EHatType.HAT_MAGICIAN:     { sRv = GlobalDataManager.TXT.HAT_DESC_MAGICIAN.str; } break;
            case EHatType.HAT_ALIEN:        { sRv = GlobalDataManager.TXT.HAT_DESC_ALIEN.str; } break;
        }
        return sRv;
    }


    public string GetHatAbilityName(EHatType hatType)
    {
        string sRv = "HAT_NONE";

        switch (hatType)
        {
            // HAT_NONE keeps the literal fallback string.
            case EHatType.HAT_NONE:         {  } break;
            case EHatType.HAT_PIRATE:       { sRv = GlobalDataManager.TXT.HAT_ABILITY_NAME_PIRATE.str; } break;
            case EHatType.HAT_ZEUS:         { sRv = GlobalDataManager.TXT.HAT_ABILITY_NAME_ZEUS.str; } break;
            case EHatType.HAT_MAGICIAN:     { sRv = GlobalDataManager.TXT.HAT_ABILITY_NAME_MAGICIAN.str; } break;
            case EHatType.HAT_ALIEN:        { sRv = GlobalDataManager.TXT.HAT_ABILITY_NAME_ALIEN.str; } break;
        }
        return sRv;
    }

    /// <summary>
    /// Fills $T$ with the hat's effect duration: the pirate freeze time or the Zeus stun time. Both
    /// are read with the selected-hat check skipped, so the value shows even outside a round with
    /// that hat. Magician and alien leave the parameter at zero.
    /// </summary>
    public string GetHatAbilityDescription(EHatType hatType)
    {
        string sRv = "HAT_NONE";
        float ffParamValue = 0.0f;

        switch (hatType)
        {
            case EHatType.HAT_NONE:   { } break;
            case EHatType.HAT_PIRATE:       
            { 
                sRv = GlobalDataManager.TXT.HAT_ABILITY_DESC_PIRATE.str;
                ffParamValue = GetParrotFreezeEffectTime(true);
            }
            break;
            case EHatType.HAT_ZEUS:         
            { 
                sRv = GlobalDataManager.TXT.HAT_ABILITY_DESC_ZEUS.str;                
                ffParamValue = GetStunEffectTime(true);
            }
            break;
            case EHatType.HAT_MAGICIAN:     { sRv = GlobalDataManager.TXT.HAT_ABILITY_DESC_MAGICIAN.str; } break;
            case EHatType.HAT_ALIEN:        { sRv = GlobalDataManager.TXT.HAT_ABILITY_DESC_ALIEN.str; } break;
        }

        // HAT_NONE keeps its fallback string and skips the replacement.
        if(EHatType.HAT_NONE != hatType)
        {
            // Whole values print without decimals and others with one: 3.0 gives 3, and 2.5 gives
            // 2.5.
            int nParamValue = (int)ffParamValue;
            sRv = sRv.Replace("$T$", (nParamValue == ffParamValue) ? nParamValue.ToString() : ffParamValue.ToString("0.0"));
        }

        return sRv;
    }

    public string GetHatAbilityTrigger(EHatType hatType)
    {
        string sRv = "HAT_NONE";

        // This overwrites the fallback string at once. For any hat but HAT_NONE, $P$ then becomes
        // the pellet count needed for a charge at the player's unlocked level, read through
        // GlobalDataManager.hats.
        sRv = GlobalDataManager.TXT.HAT_INFO_ABILITY_TRIGGER_DESC.str;

        if(EHatType.HAT_NONE != hatType)
        {
            HatBaseLevelData pHatBaseLevelData = GlobalDataManager.hats.GetHatBaseLevelData(hatType);
            sRv = sRv.Replace("$P$", pHatBaseLevelData.m_nNumberOfPelletsToEatToCharge.ToString());
        }

        return sRv;
    }
}
