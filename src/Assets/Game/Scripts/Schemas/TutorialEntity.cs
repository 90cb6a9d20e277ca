/*
 * Tutorial type and count entries, plus static helpers for tutorials. One helper resolves a saga
 * level's tutorial from WorldListData and checks with PlayerProgressManager that it is still
 * active. One maps inventory item types to their chest-reward tutorial type. One builds the
 * matching localized description. Item types without a mapping give NONE or an empty string.
 */
using UnityEngine;

[System.Serializable]
public class TutorialEntity
{
    public ETutorialType    m_eType;
    public int              m_nCount;

    /// <summary>
    /// Looks up the level through the world list without checking bounds, so bad indices throw
    /// IndexOutOfRangeException and a world without a level asset throws NullReferenceException. A
    /// tutorial that is set but no longer active is reported as NONE, so callers treat the level as
    /// tutorial-free.
    /// </summary>
    public static ETutorialType SagaLevelTutorialType(int nWorldIndex, int nLevelIndex)
    {
        ETutorialType eReturn = GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[nWorldIndex].m_arrLevels.m_arrSagaMazeEntityList[nLevelIndex].m_eTutorialType;
        if (eReturn != ETutorialType.NONE && PlayerProgressManager.IsTutorialEntityActive(eReturn) == false)
        {
            eReturn = ETutorialType.NONE;
        }
        return eReturn;
    }
    /// <summary>
    /// Returns NONE for any item type not listed.
    /// </summary>
    public static ETutorialType GetEntityInventoryTutorialType(EEntityInventory eEntityInventory)
    {
        ETutorialType eETutorialType = ETutorialType.NONE;
        switch (eEntityInventory)
        {
            case EEntityInventory.DIAMONDS:
                {
                    eETutorialType = ETutorialType.CHEST_REWARD_DIAMONDS;
                    break;
                }
            case EEntityInventory.STAMINA_SAGA:
                {
                    eETutorialType = ETutorialType.CHEST_REWARD_SAGA_STAMINA;
                    break;
                }
            case EEntityInventory.STAMINA_TOURNAMENT:
                {
                    eETutorialType = ETutorialType.CHEST_REWARD_TOURNAMENT_STAMINA;
                    break;
                }
            case EEntityInventory.MAGIC_DUST_PIRATE:
                {
                    eETutorialType = ETutorialType.CHEST_REWARD_MAGIC_DUST_PIRATE;
                    break;
                }
            case EEntityInventory.MAGIC_DUST_ZEUS:
                {
                    eETutorialType = ETutorialType.CHEST_REWARD_MAGIC_DUST_ZEUS;
                    break;
                }
            case EEntityInventory.MAGIC_DUST_MAGICIAN:
                {
                    eETutorialType = ETutorialType.CHEST_REWARD_MAGIC_DUST_MAGICIAN;
                    break;
                }
            case EEntityInventory.MAGIC_DUST_ALIEN:
                {
                    eETutorialType = ETutorialType.CHEST_REWARD_MAGIC_DUST_ALIEN;
                    break;
                }
            case EEntityInventory.QUARTERS:
                {
                    eETutorialType = ETutorialType.CHEST_REWARD_QUARTERS;
                    break;
                }
        }
        return eETutorialType;
    }

    /// <summary>
    /// Returns an empty string for unlisted item types.
    /// </summary>
    public static string GetTutorialDesc(EEntityInventory eEntityInventory)
    {
        string str = string.Empty;

        switch (eEntityInventory)
        {
            case EEntityInventory.DIAMONDS:
            {
                str = GlobalDataManager.TXT.CHEST_REWARD_DIAMONDS.str;
                    break;
                }
            case EEntityInventory.STAMINA_SAGA:
                {
                    str = GlobalDataManager.TXT.CHEST_REWARD_SAGA_STAMINA.str;
                    break;
                }
            case EEntityInventory.STAMINA_TOURNAMENT:
                {
                    str = GlobalDataManager.TXT.CHEST_REWARD_TOURNAMENT_STAMINA.str;
                    break;
                }
            // The four magic dust types share one template: $HAT$ gets the name of the hat linked
            // to that dust, and $FUEL$ gets the item's inventory name.
            case EEntityInventory.MAGIC_DUST_PIRATE:
            case EEntityInventory.MAGIC_DUST_ZEUS:
            case EEntityInventory.MAGIC_DUST_MAGICIAN:
            case EEntityInventory.MAGIC_DUST_ALIEN:
                {
                    str = GlobalDataManager.TXT.CHEST_REWARD_MAGIC_DUST_XXX.str;
                    str = str.Replace("$HAT$", GlobalDataManager.Instance.m_pHatsGlobalsData.GetHatName(GlobalDataManager.Instance.m_pHatsGlobalsData.GetHatsType(eEntityInventory)));
                    str = str.Replace("$FUEL$", PlayerProgressManager.GetEntityInventoryName(eEntityInventory));
                    break;
                }
            case EEntityInventory.QUARTERS:
                {
                    str = GlobalDataManager.TXT.CHEST_REWARD_QUARTERS.str;
                    break;
                }
        }
        return str;
    }
}
