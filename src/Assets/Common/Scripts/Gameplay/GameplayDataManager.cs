/*
 * Resolves the gameplay settings for the round described by Logics.s_pRoundStaticRMSData and
 * serves them through many small getters. PrepareData runs its steps in a fixed order, and each
 * step reads what the previous one stored: first the maze entity, then its progress info and
 * difficulty index, then the per-stage data for the starting round, then the stage maze found by
 * name, and last a check on the selected hat. Most getters read these stored fields or the global
 * tables in GlobalDataManager.gameplayGlobalsData without a null check. Call them only after
 * PrepareData has succeeded. The static helpers look up saga data without an instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marked serializable so the public asset references and the debug flag can be set wherever this
/// plain class is held as a field.
/// </summary>
[System.Serializable]
public class GameplayDataManager
{

    //--- PUBLIC members ---

    [Header("GLOBAL Settings:")]
    public GlobalTilesAssociationsData m_pTilesAssociationsData;
    /// <summary>
    /// Fruit table used by the fruit ID getters to turn the fruit name stored in the stage data
    /// into an EFruitIDs value.
    /// </summary>
    public FruitsData m_pFruitsData;

    /// <summary>
    /// Set by Step1 and reset to null at the start of that step. In saga mode it holds the
    /// SagaMazeEntity returned by GetSagaMazeEntity.
    /// </summary>
    public GameMazeEntity m_pGameMazeEntity = null;

    //Current local copy of the selected information from the currently selected Maze

    private ProgressInfoData m_pProgressInfoData;

    /// <summary>
    /// Set by Step3 for the round to start. If m_pProgressInfoData is null, Step3 leaves the value
    /// from any earlier PrepareData call.
    /// </summary>
    private MazePerStageData m_pMazePerStageData;


    /// <summary>
    /// Set by Step4 to the stage maze whose name matches the per-stage data, or null when no name
    /// matches.
    /// </summary>
    private StageMazeData m_pStageMazeData;


    /// <summary>
    /// Index into m_arrDifficultySettings, chosen by Step2 and read by
    /// GetCurrentDifficultySettings. It stays 0 until Step2 finds a match.
    /// </summary>
    private int m_nGlobalDifficultySettingsID = 0;

    /// <summary>
    /// Gates every GameplayDataManagerDebugLog call. The step methods report failures only through
    /// this log, so turning it off hides them.
    /// </summary>
    [Tooltip("enable debug")]
    public bool m_bEnableDebug = true;

    //Methods
    void GameplayDataManagerDebugLog(string szDebugLog)
    {
        if (m_bEnableDebug)
        {
            Debug.Log("GameplayDataManager: " + szDebugLog);
        }

    }

    /// <summary>
    /// The call order is required. Step2 needs m_pGameMazeEntity, Step3 needs m_pProgressInfoData,
    /// and Step4 needs both the per-stage data and the maze entity. A step whose input is null only
    /// logs, so later fields can stay null or stale.
    /// </summary>
    public void PrepareData()
    {
        //---- STEP 0: globals
        Step0_SetGlobalsData();

        //---- STEP 1: get MazeData:
        Step1_SetGameMazeData();

        //---- STEP 2: get ProgressInfoData:
        Step2_SetProgressInfoData();
        //---- STEP 3: get MazePerStageData:
        Step3_SetCurrentMazePerStageData();
        //---- STEP 4: get StageMazeData:
        Step4_SetCurrentStageMazeData();

        //---- STEP 5: check selected hat:
        Step5_CheckSelectedHat();
    }

    /// <summary>
    /// Returns the timed-level timer for a saga round, or 0 when the world, level, maze data or
    /// first progress info is missing. It always uses progress info entry 0, whatever the selected
    /// difficulty.
    /// </summary>
    public static float GetSagaTimerForTimedLevel(int nWorldID, int nGameID, int nStageMazeRound)
    {
        float fSagaTimerForTimedLevel = 0f;

        SagaMazeEntity pSagaMazeEntity = GetSagaMazeEntity(nWorldID, nGameID);

        if (pSagaMazeEntity != null && pSagaMazeEntity.m_pGameMazeData != null &&
            pSagaMazeEntity.m_pGameMazeData.m_arrGameProgressInfoDatas[0] != null &&
            pSagaMazeEntity.m_pGameMazeData.m_arrGameProgressInfoDatas[0].m_pProgressInfoData != null)
        {
            // Goes through the static resolver, so special stages and looping rounds map the same
            // way as in the live game.
            MazePerStageData pMazePerStageData = GetMazePerStageData(pSagaMazeEntity.m_pGameMazeData.m_arrGameProgressInfoDatas[0].m_pProgressInfoData, nStageMazeRound);
            if (pMazePerStageData != null)
            {
                fSagaTimerForTimedLevel = pMazePerStageData.m_fTimerForTimedLevel;
            }
        }
    
        return fSagaTimerForTimedLevel;
    }

    /// <summary>
    /// A level counts as timed only when its timer is strictly positive, so a timer of 0 or a
    /// negative value means untimed.
    /// </summary>
    public static bool IsSagaLevelTimed(int nWorldID, int nGameID, int nStageMazeRound)
    {
        bool bIsSagaLevelTimed = false;
    
        float fSagaTimerForTimedLevel = GetSagaTimerForTimedLevel(nWorldID, nGameID, nStageMazeRound);

        if (fSagaTimerForTimedLevel > 0f)
        {
            bIsSagaLevelTimed = true;
        }

        return bIsSagaLevelTimed;
    }


    /// <summary>
    /// Returns null when the world list is missing or empty, when worldIndex or levelIndex is
    /// outside its array, or when the world has no level list or an empty one. Out-of-range indices
    /// are never clamped here.
    /// </summary>
    public static SagaMazeEntity GetSagaMazeEntity(int worldIndex, int levelIndex)
    {
        SagaMazeEntity pSagaMazeEntity = null;

        if (GlobalDataManager.Instance.pWorldListData != null && GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList.Length > 0)
        {
            int worldsCount = GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList.Length;
            if (worldIndex < 0 || worldIndex >= worldsCount ||
                 GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[worldIndex].m_arrLevels == null ||
                 GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[worldIndex].m_arrLevels.m_arrSagaMazeEntityList.Length <= 0 ||
                 levelIndex < 0 || levelIndex >= GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[worldIndex].m_arrLevels.m_arrSagaMazeEntityList.Length)
            {
                return pSagaMazeEntity;
            }

            // Both indices were range-checked above, so this read stays within bounds.
            pSagaMazeEntity = GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList[worldIndex].m_arrLevels.m_arrSagaMazeEntityList[levelIndex];
        }

        return pSagaMazeEntity;
    }

    /// <summary>
    /// Unlike the saga lookup, an out-of-range index falls back to entry 0. For example, index 7
    /// with 5 mazes returns maze 0. It returns null only when the maze list is missing or empty.
    /// </summary>
    public static GameMazeEntity GetGameMazeEntity(int mazeIndex)
    {
        GameMazeEntity pGameMazeEntity = null;

        if (GlobalDataManager.Instance.pGameMazesListData != null && GlobalDataManager.Instance.pGameMazesListData.m_arrGameMazeEntityList.Length > 0)
        {
            int iMazesCount = GlobalDataManager.Instance.pGameMazesListData.m_arrGameMazeEntityList.Length;
            if (mazeIndex < 0 || mazeIndex >= iMazesCount)
            {
                mazeIndex = 0;
            }
            pGameMazeEntity = GlobalDataManager.Instance.pGameMazesListData.m_arrGameMazeEntityList[mazeIndex];
        }

        return pGameMazeEntity;
    }

    private void Step0_SetGlobalsData()
    {

    }

    /// <summary>
    /// Saga rounds look up world then level. Every other game type uses nGameID directly as the
    /// maze index.
    /// </summary>
    private void Step1_SetGameMazeData()
    {
        m_pGameMazeEntity = null;

        EGameType eGameType = Logics.s_pRoundStaticRMSData.eGameType;

        switch (eGameType)
        {
            case EGameType.GAME_TYPE_SAGA:
                {
                    m_pGameMazeEntity = GetSagaMazeEntity(Logics.s_pRoundStaticRMSData.nWorldID, Logics.s_pRoundStaticRMSData.nGameID);
                    break;
                }
            default:
                {
                    m_pGameMazeEntity = GetGameMazeEntity(Logics.s_pRoundStaticRMSData.nGameID);
                    break;
                }
        }

        // Only logs a failure. Step2 checks for null, so a missing maze leaves the progress info
        // unset.
        if (m_pGameMazeEntity == null)
        {
            GameplayDataManagerDebugLog("Step1_SetGameMazeData - ERROR --- m_pGameMazeEntity NULL!!!");
        }
    }

    /// <summary>
    /// Picks the first progress info whose speed difficulty equals the requested start difficulty.
    /// If none matches, it falls back to entry 0. It then finds the global difficulty settings
    /// entry whose speed difficulty matches that chosen progress info.
    /// </summary>
    private void Step2_SetProgressInfoData()
    {
        bool bFlagMatching = false;

        if (m_pGameMazeEntity != null && m_pGameMazeEntity.m_pGameMazeData != null)
        {
            if (m_pGameMazeEntity.m_pGameMazeData.m_arrGameProgressInfoDatas.Length > 0)
            {
                for (int i = 0; i < m_pGameMazeEntity.m_pGameMazeData.m_arrGameProgressInfoDatas.Length; i++)
                {
                    // The first match wins, so a duplicate difficulty entry later in the array is
                    // never used.
                    if (m_pGameMazeEntity.m_pGameMazeData.m_arrGameProgressInfoDatas[i].m_eSpeedDifficulty == Logics.s_pRoundStaticRMSData.eSpeedDifficultyToStart)
                    {
                        m_pProgressInfoData = m_pGameMazeEntity.m_pGameMazeData.m_arrGameProgressInfoDatas[i].m_pProgressInfoData;
                        bFlagMatching = true;
                        break;
                    }
                }

                if (!bFlagMatching)
                {
                    GameplayDataManagerDebugLog("Step2_SetProgressInfoData - WARNING: m_eMenuSelectedDifficultyID = " + Logics.s_pRoundStaticRMSData.eSpeedDifficultyToStart + " not found in m_arrGameProgressInfoDatas! - use progress inf [0]!!!");
                    // After this fallback, the difficulty search below uses the speed difficulty
                    // of entry 0, which can differ from the one requested.
                    m_pProgressInfoData = m_pGameMazeEntity.m_pGameMazeData.m_arrGameProgressInfoDatas[0].m_pProgressInfoData;
                }

                // Get  m_nGlobalDifficultySettingsID
                bFlagMatching = false;
                // When the global data is missing, m_nGlobalDifficultySettingsID keeps whatever
                // value it had before this call.
                if (GlobalDataManager.gameplayGlobalsData != null)
                {
                    for (int i = 0; i < GlobalDataManager.gameplayGlobalsData.m_pGlobalDifficultySettingsData.m_arrDifficultySettings.Length; i++)
                    {
                        // Matches the progress info's own speed difficulty, not the requested one,
                        // so the two lookups agree even after the fallback.
                        if (m_pProgressInfoData.m_eSpeedDifficulty == GlobalDataManager.gameplayGlobalsData.m_pGlobalDifficultySettingsData.m_arrDifficultySettings[i].m_eSpeedDifficulty)
                        {
                            m_nGlobalDifficultySettingsID = i;
                            bFlagMatching = true;
                            break;
                        }
                    }

                    if (!bFlagMatching)
                    {
                        GameplayDataManagerDebugLog("Step2_SetProgressInfoData - WARNING: m_nGlobalDifficultySettingsID = " + m_nGlobalDifficultySettingsID + " not found in m_arrDifficultySettings! - use index [0]!!!");
                        m_nGlobalDifficultySettingsID = 0;
                    }
                }
                else
                {
                    GameplayDataManagerDebugLog("Step2_SetProgressInfoData - ERROR: m_pGameplayGlobalsData is NULL!!!");
                }
            }
            else
            {
                GameplayDataManagerDebugLog("Step2_SetProgressInfoData - ERROR: m_pGameMazeData.m_arrGameProgressInfoDatas.Length <= 0 !!!");
            }
        }
        else
        {
            GameplayDataManagerDebugLog("Step2_SetProgressInfoData - ERROR: m_pGameMazeData is NULL!!!");
        }
    }

    private void Step3_SetCurrentMazePerStageData()
    {
        if (m_pProgressInfoData != null)
        {
            // Resolves the round through the instance overload, which reads m_pProgressInfoData as
            // just set by Step2.
            m_pMazePerStageData = GetMazePerStageData(Logics.s_pRoundStaticRMSData.nRoundToStart);
        }
        else
        {
            GameplayDataManagerDebugLog("Step3_SetCurrentMazePerStageData - ERROR: m_pProgressInfoData is NULL!!!");
        }
    }

    /// <summary>
    /// Links the per-stage data to its maze layout by comparing names. The string == compares
    /// contents, and the first stage maze with an equal name is used.
    /// </summary>
    private void Step4_SetCurrentStageMazeData()
    {
        if (m_pMazePerStageData != null)
        {
            bool bFlagMatching = false;
            for (int i = 0; i < m_pGameMazeEntity.m_pGameMazeData.m_arrGameStageMazes.Length; i++)
            {
                if (m_pGameMazeEntity.m_pGameMazeData.m_arrGameStageMazes[i].m_pStageMazeData.m_szName == m_pMazePerStageData.m_szStageMazeName)
                {
                    m_pStageMazeData = m_pGameMazeEntity.m_pGameMazeData.m_arrGameStageMazes[i].m_pStageMazeData;
                    bFlagMatching = true;
                    break;
                }
            }

            if (!bFlagMatching)
            {
                // Cleared on a miss so that a stage maze from an earlier call is not reused by
                // accident.
                m_pStageMazeData = null;
                GameplayDataManagerDebugLog("Step4_SetCurrentStageMazeData - ERROR: m_pStageMazeData not found in m_pGameMazeData.m_arrGameStageMazes!!!");
            }

        }
        else
        {
            GameplayDataManagerDebugLog("Step4_SetCurrentStageMazeData - ERROR: m_pMazePerStageData is NULL!!!");
        }
    }


    /// <summary>
    /// Maps a zero-based round to its per-stage data and returns null only when pProgressInfoData
    /// is null. Special stages take priority. Otherwise rounds below the loop point map one to one,
    /// and later rounds cycle through the entries from the loop point to the end of
    /// m_arrMazePerStage.
    /// </summary>
    public static MazePerStageData GetMazePerStageData(ProgressInfoData pProgressInfoData, int nStageMazeRound)
    {
        MazePerStageData pMazePerStageData = null;

        if (pProgressInfoData != null)
        {
            bool bFlagMatching = false;

            // check if round is from specialStages
            for (int i = 0; i < pProgressInfoData.m_arrSpecialStagesMazes.Length; i++)
            {
                // m_nSpecialMazeStageNumber begins from 1, not from 0
                if (pProgressInfoData.m_arrSpecialStagesMazes[i].m_nSpecialMazeStageNumber - 1 == nStageMazeRound)
                {
                    // The loop does not break, so if two special entries share a stage number, the
                    // later one wins.
                    pMazePerStageData = pProgressInfoData.m_arrSpecialStagesMazes[i];
                    bFlagMatching = true;
                }
            }

            if (!bFlagMatching)
            {
                int id = 0;
                // The loop point is capped at the last stage index. For example, with loop-from 12
                // and 10 stages, iLoopFromID becomes 9.
                int iLoopFromID = Mathf.Min(pProgressInfoData.m_nMazePerStageLoopFromID, pProgressInfoData.m_nNumberOfStages - 1);

                if (nStageMazeRound < iLoopFromID)
                {
                    id = nStageMazeRound;
                }
                else
                {
                    // Example with 8 entries and iLoopFromID 4: round 9 gives 4 + (5 % 4) = 5,
                    // round 11 gives 7, and round 12 wraps back to 4.
                    id = iLoopFromID + ((nStageMazeRound - iLoopFromID) % (pProgressInfoData.m_arrMazePerStage.Length - iLoopFromID));
                }
                pMazePerStageData = pProgressInfoData.m_arrMazePerStage[id];

                bFlagMatching = true;
            }
        }
        return pMazePerStageData;
    }

    /// <summary>
    /// Same mapping as the static version, applied to the progress info chosen by Step2. It returns
    /// null before that step has set it.
    /// </summary>
    public MazePerStageData GetMazePerStageData(int nStageMazeRound)
    {
        MazePerStageData pMazePerStageData = null;
        pMazePerStageData = GetMazePerStageData(m_pProgressInfoData, nStageMazeRound);
        return pMazePerStageData;
    }


    /// <summary>
    /// Resets the selected hat to HAT_NONE when the hat collection fails its bool test or has no
    /// HatData for the selected type. This way later code only sees a known hat or none.
    /// </summary>
    private void Step5_CheckSelectedHat()
    {
        bool bFlagMatching = false;
        if (GlobalDataManager.hats)
        {
            HatData hatData = GlobalDataManager.hats.GetHatData(Logics.s_pRoundStaticRMSData.eSelectedHatType);

            if (hatData != null)
            {
                bFlagMatching = true;
            }
        }

        if (!bFlagMatching)
        {
            Logics.s_pRoundStaticRMSData.eSelectedHatType = EHatType.HAT_NONE;
        }

    }

    // Get from globals
    public EGhostID[] GetGhostsOrderOfNestExit() { return GlobalDataManager.gameplayGlobalsData.m_arrGhostsOrderOfNestExit; }
    /// <summary>
    /// These getters read GlobalDataManager.gameplayGlobalsData on every call rather than a copy
    /// taken in PrepareData, so they reflect that object at call time.
    /// </summary>
    public Color GetGhostsScoreColor() { return GlobalDataManager.gameplayGlobalsData.m_pGhostsScoreColor; }

    public Color GetFruitsScoreColor() { return GlobalDataManager.gameplayGlobalsData.m_pFruitsScoreColor; }

    public int GetMaxNbOfFruitsShowOnUI() { return GlobalDataManager.gameplayGlobalsData.m_nMaxNbOfFruitsShowOnUI; }

    public float GetFruitsScoreTimeToShow() { return GlobalDataManager.gameplayGlobalsData.m_fFruitsScoreTimeToShow; }


    public float GetMovingFruitsSpeedMultiplier() { return GlobalDataManager.gameplayGlobalsData.m_fMovingFruitsSpeedMultiplier; }
    public float GetMovingBadFruitsSpeedMultiplier() { return GlobalDataManager.gameplayGlobalsData.m_fMovingBadFruitsSpeedMultiplier; }
    public float GetMovingBadFruitsEffectTime() { return GlobalDataManager.gameplayGlobalsData.m_fMovingBadFruitsEffectTime; }

    public float GetMovingFireSpeedMultiplier() { return GlobalDataManager.gameplayGlobalsData.m_fMovingFireSpeedMultiplier; }
    public int GetGhostBlueFromFireScore() { return GlobalDataManager.gameplayGlobalsData.m_nGhostBlueFromFireScore; }
    public float GetGhostBlueFromFireTime() { return GlobalDataManager.gameplayGlobalsData.m_fGhostBlueFromFireTime; }


    public float GetFreezeTimeAfterClearStageBeforeBlink() { return GlobalDataManager.gameplayGlobalsData.m_fFreezeTimeAfterClearStageBeforeBlink; }
    public int GetNbOfBlinksOnClearStage() { return GlobalDataManager.gameplayGlobalsData.m_nNbOfBlinksOnClearStage; }
    public float GetBlinkTimeOnClearStage() { return GlobalDataManager.gameplayGlobalsData.m_fBlinkTimeOnClearStage; }
    public float GetBlinkPauseTimeOnClearStage() { return GlobalDataManager.gameplayGlobalsData.m_fBlinkPauseTimeOnClearStage; }
    public float GetGhostTimeBlinkInBlueTime()
    {
        // Scales the global blink time by the ratio of the current blue time to the SPEED_ORIGINAL
        // blue time. For example, blink 2 s, original blue 6 s and current blue 3 s give 2 * 3 / 6
        // = 1 s.
        SpeedDifficultySpecific pSpeedDifficultySpecific = GetGlobalDifficultyFromStageData().m_arrSpeedDifficultySpecificList.Find(x => x.m_eSpeedDifficultyID == ESpeedDifficultyID.SPEED_ORIGINAL);
        float fBlueTimeOriginal = pSpeedDifficultySpecific.m_fBlueTime;
        float fBlueTime = GetCurrentMaze_BlueTime();

        return (GlobalDataManager.gameplayGlobalsData.m_fGhostTimeBlinkInBlueTime * fBlueTime) / fBlueTimeOriginal;
    }


    public float GetPacmanDyingFreezeTime() { return GlobalDataManager.gameplayGlobalsData.m_fPacmanDyingFreezeTime; }
    public float GetGhostDyingFreezeTime() { return GlobalDataManager.gameplayGlobalsData.m_fGhostDyingFreezeTime; }
    /// <summary>
    /// The time a ghost's score is shown equals the freeze time when a ghost dies.
    /// </summary>
    public float GetGhostDyingScoreTimeToShow() { return GetGhostDyingFreezeTime(); }


    /// <summary>
    /// The draw order is the enum's numeric value, so reordering EGamplayZOrderType changes the
    /// layering.
    /// </summary>
    public int GetDrawOrder(EGamplayZOrderType eZOrderType) { return (int)eZOrderType; }

    public float GetTunnelLength() { return GlobalDataManager.gameplayGlobalsData.m_fTunnelLength; }

    public float GetCorneringOffsetFromCenter() { return GlobalDataManager.gameplayGlobalsData.m_fCorneringOffsetFromCenter; }

    public float GetGhostsAnimFramesTime() { return GlobalDataManager.gameplayGlobalsData.m_fGhostsAnimFramesTime; }
    public float GetPacManAnimFramesTime() { return GlobalDataManager.gameplayGlobalsData.m_fPacManAnimFramesTime; }

    public float GetFireReadyTimeUntilOn() { return GlobalDataManager.gameplayGlobalsData.m_fFireReadyTimeUntilOn; }

    public float GetDropRewardTimeToShow() { return GlobalDataManager.gameplayGlobalsData.m_fDropRewardTimeToShow; }

    public float GetPacmanSpeedBumpSpeedMultiplier() { return GlobalDataManager.gameplayGlobalsData.m_fPacmanSpeedBumpSpeedMultiplier; }
    public float GetGhostSpeedBumpSpeedMultiplier() { return GlobalDataManager.gameplayGlobalsData.m_fGhostSpeedBumpSpeedMultiplier; }
    public float GetPacmanSpeedHighSpeedMultiplier() { return GlobalDataManager.gameplayGlobalsData.m_fPacmanSpeedHighSpeedMultiplier; }
    public float GetGhostSpeedHighSpeedMultiplier() { return GlobalDataManager.gameplayGlobalsData.m_fGhostSpeedHighSpeedMultiplier; }

    public float GetPacmanUsingPortalTotalTime() { return GlobalDataManager.gameplayGlobalsData.m_fPacmanUsingPortalTotalTime; }
    public float GetGhostUsingVortexTotalTime() { return GlobalDataManager.gameplayGlobalsData.m_fGhostUsingVortexTotalTime; }

    public float GetPointsPerSecondsForTimedLevel() { return GlobalDataManager.gameplayGlobalsData.m_fPointsPerSecondsForTimedLevel; }
    public float GetTutorialSwipeHintTime() { return GlobalDataManager.gameplayGlobalsData.m_fTutorialSwipeHintTime; }
    public float GetTutorialEatAllTime() { return GlobalDataManager.gameplayGlobalsData.m_fTutorialEatAllTime; }

    public int GetNbOfPowerPelletsForHint() { return GlobalDataManager.gameplayGlobalsData.m_nNbOfPowerPelletsForHint; }

    public float GetTunnelHintDisplayTimer() { return GlobalDataManager.gameplayGlobalsData.m_fTunnelHintDisplayTimer; }

    //get from tile associations
    public Texture2D GetTilesOriginalTexture() { return m_pTilesAssociationsData.m_pTilesOriginalTexture;  }
    /// <summary>
    /// These tile getters read the asset assigned to m_pTilesAssociationsData, not the per-round
    /// data, so they work before PrepareData.
    /// </summary>
    public List<StageMazeColorData> GetTileColorAssociationsList() { return m_pTilesAssociationsData.m_arrTileColorAssociationsList;  }
    public List<TileAssociationData> GetTileSpriteAssociationsList() { return m_pTilesAssociationsData.m_arrTileSpriteAssociationsList; }


    //get from FruitsData
    public List<FruitNameAndSpritePerTypedata> GetFruitsDataPerTypeList() { return m_pFruitsData.m_arrFruitsDataPerTypeList; }


    /// <summary>
    /// One of the few maze getters that tolerates a missing maze: it reports false instead of
    /// throwing.
    /// </summary>
    public bool GetCurrentMaze_IsRandomFruitEnabled() { if (m_pGameMazeEntity == null) {return false; } return m_pGameMazeEntity.m_bRandomFruitPosition; }

    //MAZE Progress info data
    public string GetTriggerName() { return m_pProgressInfoData.m_szTriggerName; }
    /// <summary>
    /// The progress info getters below dereference m_pProgressInfoData directly, so they need Step2
    /// to have found a progress info.
    /// </summary>
    public int GetStartNumberOfLives() { return m_pProgressInfoData.m_nStartNumberOfLives; }
    public int GetBonusLifeMinScore() { return m_pProgressInfoData.m_nBonusLifeMinScore; }
    public bool GetAddExtraLifeOnEveryMultiple() { return m_pProgressInfoData.m_bAddExtraLifeOnEveryMultiple; }
    public ETilsetMode GetGlobalTilsetMode() { return m_pProgressInfoData.m_eGlobalTilsetMode; }


    public int GetPelletSmallScore() { return m_pProgressInfoData.m_pPelletSmallData.m_nScore; }
    /// <summary>
    /// The freeze time is (delay + 1) units of the halved etalon. For example, with an etalon of
    /// 0.05 s, delay 0 gives 0.05 s and delay 2 gives 0.15 s.
    /// </summary>
    public float GetPelletSmallMovementFreezeTime() { return (m_pProgressInfoData.m_pPelletSmallData.m_nMovementDelay + 1) * GetPositiveMovementDelayEtalon(); }


    public int GetPelletPowerScore() { return m_pProgressInfoData.m_pPelletPowerData.m_nScore; }
    public float GetPelletPowerMovementFreezeTime() { return (m_pProgressInfoData.m_pPelletPowerData.m_nMovementDelay + 1) * GetPositiveMovementDelayEtalon(); }

    /// <summary>
    /// The bonus fruit score is the score of the fruit in the current per-stage data.
    /// </summary>
    public int GetPelletBonusFruitScore() { return GetFruitScore(); }
    /// <summary>
    /// The bonus fruit always costs exactly one etalon unit, with no configurable delay.
    /// </summary>
    public float GetPelletBonusFruitMovementFreezeTime() { return (1) * GetPositiveMovementDelayEtalon(); }

    public int GetPelletFatScore() { return m_pProgressInfoData.m_pPelletFatData.m_nScore; }
    public float GetPelletFatMovementFreezeTime() { return (m_pProgressInfoData.m_pPelletFatData.m_nMovementDelay + 1) * GetPositiveMovementDelayEtalon(); }

    public int GetPelletFastScore() { return m_pProgressInfoData.m_pPelletFastData.m_nScore; }
    public float GetPelletFastMovementFreezeTime() { return (m_pProgressInfoData.m_pPelletFastData.m_nMovementDelay + 1) * GetPositiveMovementDelayEtalon(); }


    public int[] GetGhostEatenScoreList() { return m_pProgressInfoData.m_arrGhostEatenScore; }
    public int GetBonusGhostRun() { return m_pProgressInfoData.m_nBonusGhostRun;  }

    public int GetBonusFruitRun() { return m_pProgressInfoData.m_nBonusFruitRun; }
    public int GetBonusStageRun() { return m_pProgressInfoData.m_nBonusStageRun; }
    public int GetBonusExtraLife() { return m_pProgressInfoData.m_nBonusExtraLife; }

    public FruitData[] GetGlobalFruitArrayRandom() { return m_pProgressInfoData.m_arrGlobalFruitArrayRandom;  }

    public int GetProgressInfoVersion() { return m_pProgressInfoData.m_nVersion; }
    public EProgressInfoType GetProgressInfoType() { return m_pProgressInfoData.m_eProgressInfoType; }
    public string GetProgressInfoMD5() { return m_pProgressInfoData.m_szMD5; }

    public string GetFolderObjects() { return m_pProgressInfoData.m_szFolderObjects; }
    public string GetFolderFruits() { return m_pProgressInfoData.m_szFolderFruits;  }
    public string GetFolderPellets() { return m_pProgressInfoData.m_szFolderPellets;  }
    public string GetFolderPatterns() { return m_pProgressInfoData.m_szFolderPatterns;  }
    public string GetFolderCoffeeBreak() { return m_pProgressInfoData.m_szFolderCoffeeBreak; }
    public int GetNumberOfStages() { return m_pProgressInfoData.m_nNumberOfStages; }

    //MazePerStageData
    public float GetTimerForTimedLevel() { return m_pMazePerStageData.m_fTimerForTimedLevel; }

    /// <summary>
    /// Converts milliseconds to seconds, so 1500 becomes 1.5. It falls back to the MazePerStageData
    /// defaults when no per-stage data was resolved.
    /// </summary>
    public float GetFireOnTime() { if (m_pMazePerStageData == null) { return MazePerStageData.FIRE_ON_TIMER() * 1f / 1000f; } return m_pMazePerStageData.m_nFireOnTime * 1f / 1000f; }
    public float GetFireOffTime() { if (m_pMazePerStageData == null) { return MazePerStageData.FIRE_OFF_TIMER() * 1f / 1000f; } return m_pMazePerStageData.m_nFireOffTime * 1f / 1000f;  }

    public int[] GetGhostsNestExitGlobalValuesList() { return m_pMazePerStageData.m_arrGhostsNestExitGlobalValues; }

    /// <summary>
    /// The per-stage getters below dereference m_pMazePerStageData directly, so they need Step3 to
    /// have produced a value.
    /// </summary>
    public int GetRemainingPelletsFirstDiffFlag() { return m_pMazePerStageData.m_nRemainingPelletsFirstDiffFlag; }
    public int GetRemainingPelletsSecondDiffFlag() { return m_pMazePerStageData.m_nRemainingPelletsSecondDiffFlag; }

    public bool GetRestMode() { return m_pMazePerStageData.m_bRestMode; }

    public int GetBonusTimeValue() { return m_pMazePerStageData.m_nBonusTimeValue; }
    public int GetBonusTimeBonusPerSecond() { return m_pMazePerStageData.m_nBonusTimeBonusPerSecond; }

    public EProgressCoffeeBreakTYPE GetCoffeeBreakType() { return m_pMazePerStageData.m_eCoffeeBreakType; }

    public int[] GetBonusLifeMinScoreList() { return m_pMazePerStageData.m_arrBonusLifeMinScore; }

    /// <summary>
    /// List.Find returns the first table entry whose editor name equals the stage fruit's name. The
    /// fruit ID comes from that entry.
    /// </summary>
    public EFruitIDs GetFruitID()
    {
        FruitNameAndSpritePerTypedata pFruitSpriteAndNameData = m_pFruitsData.m_arrFruitsDataPerTypeList.Find(x => x.m_szNameFromEditor == m_pMazePerStageData.m_pFruitData.m_szName);
        return pFruitSpriteAndNameData.m_eFruitID;
    }
    /// <summary>
    /// Resolves another round through the current progress info. This lets callers ask for the
    /// fruit of a round other than the one being played.
    /// </summary>
    public EFruitIDs GetFruitID(int nStageRound)
    {
        MazePerStageData pMazePerStageData = GetMazePerStageData(nStageRound);

        FruitNameAndSpritePerTypedata pFruitSpriteAndNameData = m_pFruitsData.m_arrFruitsDataPerTypeList.Find(x => x.m_szNameFromEditor == pMazePerStageData.m_pFruitData.m_szName);
        return pFruitSpriteAndNameData.m_eFruitID;
    }
    /// <summary>
    /// The fruit timer is stored in milliseconds and returned in seconds.
    /// </summary>
    public float GetFruitTime() { return m_pMazePerStageData.m_pFruitData.m_nTimer * 1f / 1000f; }

    public int GetFruitScore() { return m_pMazePerStageData.m_pFruitData.m_nScore; }

    public int[] GetFruitShowAfterXEatenPelletsList() { return m_pMazePerStageData.m_arrFruitShowAfterXEatenPellets; }

    /// <summary>
    /// Moving fruits count as present only when both the fruit data and a non-empty list of pellet
    /// thresholds exist. Data without thresholds counts as absent.
    /// </summary>
    public bool ThereAreMovingFruitsInCurrentMazePerStageData() {
        if (m_pMazePerStageData.m_pMovingFruitData != null &&
            m_pMazePerStageData.m_arrMovingFruitShowAfterXEatenPellets != null && m_pMazePerStageData.m_arrMovingFruitShowAfterXEatenPellets.Length > 0)
        {
            return true;
        }
        return false;
    }
    public EFruitIDs GetMovingFruitID()
    {
        // Matched by name against the same fruit table used for the regular fruit.
        FruitNameAndSpritePerTypedata pFruitSpriteAndNameData = m_pFruitsData.m_arrFruitsDataPerTypeList.Find(x => x.m_szNameFromEditor == m_pMazePerStageData.m_pMovingFruitData.m_szName);
        return pFruitSpriteAndNameData.m_eFruitID;
    }
    public float GetMovingFruitTime() { return m_pMazePerStageData.m_pMovingFruitData.m_nTimer * 1f / 1000f;  }
    public int GetMovingFruitScore() { return m_pMazePerStageData.m_pMovingFruitData.m_nScore; }
    public int[] GetMovingFruitShowAfterXEatenPelletsList() { return m_pMazePerStageData.m_arrMovingFruitShowAfterXEatenPellets; }

    /// <summary>
    /// Same rule as for moving fruits: the bad fruit data and a non-empty threshold list must both
    /// be present.
    /// </summary>
    public bool ThereAreMovingBadFruitsInCurrentMazePerStageData()
    {
        if (m_pMazePerStageData.m_pMovingBadFruitData != null &&
            m_pMazePerStageData.m_arrMovingBadFruitShowAfterXEatenPellets != null && m_pMazePerStageData.m_arrMovingBadFruitShowAfterXEatenPellets.Length > 0)
        {
            return true;
        }
        return false;
    }

    public EFruitIDs GetMovingBadFruitID()
    {
        FruitNameAndSpritePerTypedata pFruitSpriteAndNameData = m_pFruitsData.m_arrFruitsDataPerTypeList.Find(x => x.m_szNameFromEditor == m_pMazePerStageData.m_pMovingBadFruitData.m_szName);
        return pFruitSpriteAndNameData.m_eFruitID;
    }
    public float GetMovingBadFruitTime() { return m_pMazePerStageData.m_pMovingBadFruitData.m_nTimer * 1f / 1000f; }
    public int GetMovingBadFruitScore() { return m_pMazePerStageData.m_pMovingBadFruitData.m_nScore; }
    public int[] GetMovingBadFruitShowAfterXEatenPelletsList() { return m_pMazePerStageData.m_arrMovingBadFruitShowAfterXEatenPellets; }




    //StageMazeData
    public StageMazeData GetStageMazeData() { return m_pStageMazeData; }


    //GlobalDifficultySettingsData
    private DifficultySettings GetCurrentDifficultySettings() { return GlobalDataManager.gameplayGlobalsData.m_pGlobalDifficultySettingsData.m_arrDifficultySettings[m_nGlobalDifficultySettingsID]; }

    /// <summary>
    /// The difficulty settings getters use the index chosen in Step2, which defaults to 0.
    /// </summary>
    public float GetGlobalSpeedMultiplier() { return GetCurrentDifficultySettings().m_fGlobalSpeedMultiplier;}

    public float GetGhostsOrientationChangeTimeMultiplier() { return GetCurrentDifficultySettings().m_fGhostsOrientationChangeTimeMultiplier;  }
    public float GetGhostsInactivityCounterLimitMultiplier() { return GetCurrentDifficultySettings().m_fGhostsInactivityCounterLimitMultiplier; }
    public float GetGhostSpeedDead() { return GetCurrentDifficultySettings().m_fGhostSpeedDead; }
    public float GetGhostSpeedInNest() { return GetCurrentDifficultySettings().m_fGhostSpeedInNest; }

    /// <summary>
    /// Picks the per-stage difficulty row by m_nDifficultyFromStage0To20 from the per-stage data.
    /// This ties the speeds below to the resolved round.
    /// </summary>
    private GlobalDifficultyFromStageData GetGlobalDifficultyFromStageData() { return GlobalDataManager.gameplayGlobalsData.m_pGlobalDifficultySettingsData.m_arrGlobalDifficultyFromStageData[m_pMazePerStageData.m_nDifficultyFromStage0To20]; }

    public float GetPacmanSpeedNormal() { return GetGlobalDifficultyFromStageData().m_fPacmanSpeedNormal; }
    public float GetPacmanSpeedEnergized() { return GetGlobalDifficultyFromStageData().m_fPacmanSpeedEnergized; }

    public float GetGhostSpeedNormal() { return GetGlobalDifficultyFromStageData().m_fGhostSpeedNormal; }
    public float GetGhostSpeedFrightened() { return GetGlobalDifficultyFromStageData().m_fGhostSpeedFrightened; }
    public float GetGhostSpeedOnASpeedSlowTile() { return GetGlobalDifficultyFromStageData().m_fGhostSpeedOnASpeedSlowTile; }
    public float GetGhostSpeedOnASpeedUpTile() { return GetGlobalDifficultyFromStageData().m_fGhostSpeedOnASpeedUpTile; }

    public float[] GetGhostsAttackSequenceList() { return GetGlobalDifficultyFromStageData().m_arrGhostsAttackSequence; }
    public List<GhostNestExitPelletsCounterData> GetGhostNestExitPelletsCounterList() { return GetGlobalDifficultyFromStageData().m_arrGhostNestExitPelletsCounterList; }

    /// <summary>
    /// The base no-eat time is scaled by the current difficulty's inactivity multiplier. For
    /// example, 4 s with a multiplier of 0.5 gives 2 s.
    /// </summary>
    public float GetNestExitNoEatTime() { return GetGlobalDifficultyFromStageData().m_fNestExitNoEatTime * GetGhostsInactivityCounterLimitMultiplier(); }
    public List<GhostSpeedUpNotEatenPelletsCounterData> GetGhostSpeedUpNotEatenPelletsCounterList() { return GetGlobalDifficultyFromStageData().m_arrGhostSpeedUpNotEatenPelletsCounterList; }

    /// <summary>
    /// Half of the table value is the unit that all pellet freeze times above are multiplied by.
    /// </summary>
    public float GetPositiveMovementDelayEtalon() { return GetGlobalDifficultyFromStageData().m_fPositiveMovementDelayEtalon/2; }



    public float GetNegativeMovementDelayPacmanSpeedNormalMultiplicator() { return GetGlobalDifficultyFromStageData().m_fNegativeMovementDelayPacmanSpeedNormalMultiplicator; }
    public float GetNegativeMovementDelayPacmanSpeedEnergizedMultiplicator() { return GetGlobalDifficultyFromStageData().m_fNegativeMovementDelayPacmanSpeedEnergizedMultiplicator; }

    /// <summary>
    /// Picks the blue time by priority. A positive per-stage override in milliseconds comes first.
    /// Next is a non-negative maze override, already in seconds, where 0 means no blue time. Last
    /// is the table entry for the current speed difficulty.
    /// </summary>
    public float GetCurrentMaze_BlueTime()
    {
        float fBlueTime = 0f;
        if (m_pMazePerStageData.m_nOverwriteBlueTime > 0)
        {
            fBlueTime = m_pMazePerStageData.m_nOverwriteBlueTime * 1f / 1000f;         // from milliseconds to seconds
        }else if (m_pGameMazeEntity.m_fOverwriteBlueTime >= 0)
        {
            fBlueTime = m_pGameMazeEntity.m_fOverwriteBlueTime;
        }
        else
        {
            // Searches the stage difficulty row for the speed difficulty of the settings chosen in
            // Step2. The first matching entry supplies the blue time.
            SpeedDifficultySpecific pSpeedDifficultySpecific = GetGlobalDifficultyFromStageData().m_arrSpeedDifficultySpecificList.Find(x => x.m_eSpeedDifficultyID == GetCurrentDifficultySettings().m_eSpeedDifficulty);
            fBlueTime = pSpeedDifficultySpecific.m_fBlueTime;
        }


        return fBlueTime;
    }
}
