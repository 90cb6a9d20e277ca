/*
 * Plain serializable record of everything kept for the player: inventories, tutorials, opened
 * chests, classic-mode records, settings and nested saved data blocks.
 */
using System.Collections.Generic;
using UnityEngine;

// the player's progress, saved by PlayerProgressManager
[System.Serializable]
public class PlayerProgressRMSData
{
    /// <summary>
    /// Lists start empty instead of null, so a fresh progress can be added to without checks.
    /// </summary>
    [HideInInspector] public List<EntityInventoryProgress> m_arrEntityInventoryProgress = new List<EntityInventoryProgress>();
    [HideInInspector] public List<HatInventory> m_arrHatsInventory = new List<HatInventory>();
    [HideInInspector] public List<TutorialEntity> m_arrTutorialEntities = new List<TutorialEntity>();
    [HideInInspector] public List<EpicChestOpened> m_arrEpicChestsOpened = new List<EpicChestOpened>();
    [HideInInspector] public double m_fFreeChestLastRechargeUtcTime = 0;
    [HideInInspector] public int m_nClassicHighScore = 0;
    [HideInInspector] public int m_nClassicBiggestStageCompleted = -2; // -1 is reached by playing classic once
    [HideInInspector] public bool m_bSoundIsOn = true;
    [HideInInspector] public bool m_bSurveyRewardReceived = false;
    [HideInInspector] public bool m_bForceShowSurveyPopup = false;
    /// <summary>
    /// Unlike the two blocks below, this one starts null, so code reading a fresh progress must
    /// allow for it.
    /// </summary>
    [HideInInspector] public SagaManagerRMSData m_pSagaManagerRMSData = null;
    [HideInInspector] public PlayerInfoRMSData m_pPlayerInfoRMSData = new PlayerInfoRMSData();
    [HideInInspector] public StatisticsUtilsRMSData m_pStatisticsUtilsRMSData = new StatisticsUtilsRMSData();
}
