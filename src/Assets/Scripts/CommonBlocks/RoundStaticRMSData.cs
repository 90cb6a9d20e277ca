/*
 * Holds the state of one round that Logics keeps as a static, serializable object: the level being
 * played, timed-level settings, continues, lives, score, hat, stats, chest results and collected
 * drop rewards. SetRoundToStart works out the timed-level flags from the game type and ids already
 * set on the object. Rewards arrive through AddToTotalByTypeDropRewardsList, which keeps a single
 * running total per inventory type. UpdateInventoryWithDropRewardsList later writes those totals
 * to PlayerProgressManager in one batch.
 */
using System.Collections.Generic;

[System.Serializable]
public class RoundStaticRMSData
{
    public EGameType eGameType;

    /// <summary>
    /// Starts at -1 rather than 0, so a fresh instance does not match the world 0 / game 0 test in
    /// Logics.IsTutorialStage until a world is assigned.
    /// </summary>
    public int nWorldID = -1;
    public int nGameID;
    public int nFirstRound;
    public int nRoundToStart;

    public bool m_bIsATimedLevel;
    public float m_fTimedLevelTimer;

    /// <summary>
    /// Logics.SaveRMS keeps this equal to the saved in-gameplay flag, and
    /// Logics.LoadRoundDataFromRMS reads it.
    /// </summary>
    public bool bLoadRoundDataFromRMS  = false;

    public EMenuScreenType eMenuScreenStartToPlay;
    public ESpeedDifficultyID eSpeedDifficultyToStart = ESpeedDifficultyID.SPEED_ORIGINAL;

    public int nNumberOfContinues;
    public int nNumberOfFreeContinues;

    public int nPacmanCrtLifesNum;
    public int nTotalScore;
    public EHatType eSelectedHatType;
    public int nSelectedHatNumberOfPellets;
    public int nHatMagicianNbOfSpellsStacked;

    public bool m_bGoalJustCompleted;

    public GameplayStatsRMSData pGameplayStatsRMSData = new GameplayStatsRMSData();

    public ScoreChestResult pScoreChestResult;
    public List<ClassicTierChestResult> m_arrClassicTierChestResult = new List<ClassicTierChestResult>();

    public List<EntityInventoryBase> arrTotalByTypeDropRewardsList = new List<EntityInventoryBase>();

    /// <summary>
    /// Both timer fields are cleared first, so a non-saga game never keeps a timer from an earlier
    /// call. eGameType, nWorldID and nGameID must already be set, because the saga branch reads
    /// them.
    /// </summary>
    public void SetRoundToStart(int nNewValue)
    {
        nRoundToStart = nNewValue;

        m_bIsATimedLevel = false;
        m_fTimedLevelTimer = 0.0f;

        if (eGameType == EGameType.GAME_TYPE_SAGA)
        {
            m_fTimedLevelTimer = GameplayDataManager.GetSagaTimerForTimedLevel(nWorldID, nGameID, nRoundToStart);
            // A level counts as timed only when the timer is positive: a timer of 0 leaves it
            // untimed, while 90.0 makes it timed with 90.0 stored.
            m_bIsATimedLevel = (m_fTimedLevelTimer > 0.0f);
        }
    }

    /// <summary>
    /// Null or empty input changes nothing. Entries with the same type are summed into a single
    /// record: inputs of type A with amounts 3 and 5 end up as one A record holding 8. New records
    /// are fresh objects, so the caller's entries are never stored.
    /// </summary>
    public void AddToTotalByTypeDropRewardsList(List<EntityInventoryBase> arrDropRewardsListToAdd)
    {
        if (arrDropRewardsListToAdd != null && arrDropRewardsListToAdd.Count > 0)
        {
            for (int i = 0; i < arrDropRewardsListToAdd.Count; ++i)
            {
                // Only types whose enum value is below UNKNOWN are merged; any other entry is
                // skipped.
                if (arrDropRewardsListToAdd[i].m_eType < EEntityInventory.UNKNOWN)
                {
                    // Find is a linear search, so each input entry scans the whole totals list.
                    EntityInventoryBase pRecordFound = arrTotalByTypeDropRewardsList.Find(x => x.m_eType == arrDropRewardsListToAdd[i].m_eType);
                    if (pRecordFound == null)
                    {
                        pRecordFound = new EntityInventoryBase();
                        pRecordFound.m_eType = arrDropRewardsListToAdd[i].m_eType;
                        pRecordFound.m_nAmount = 0;
                        arrTotalByTypeDropRewardsList.Add(pRecordFound);
                    }

                    pRecordFound.m_nAmount += arrDropRewardsListToAdd[i].m_nAmount;
                }
            }
        }
    }

    public void UpdateInventoryWithDropRewardsList()
    {
        if (arrTotalByTypeDropRewardsList.Count > 0)
        {
            // All the updates below run between SetKeepAmountUpdate(true) and the
            // SetKeepAmountUpdate(false) call at the end.
            PlayerProgressManager.SetKeepAmountUpdate(true);

            Statistics.SetProductType(Statistics.EProductType.INGAME_REWARDS_COLLECTED);
            for (int i = 0; i < arrTotalByTypeDropRewardsList.Count; ++i)
            {
                if (arrTotalByTypeDropRewardsList[i].m_eType < EEntityInventory.UNKNOWN)
                {
                    // Both stamina types pass true so these two are updated without keeping the
                    // amount update; every other type passes false.
                    bool bDoNotKeepAmountUpdate = (arrTotalByTypeDropRewardsList[i].m_eType == EEntityInventory.STAMINA_SAGA
                                                    || arrTotalByTypeDropRewardsList[i].m_eType == EEntityInventory.STAMINA_TOURNAMENT);
                    PlayerProgressManager.UpdateEntityInventoryAmount(arrTotalByTypeDropRewardsList[i].m_eType, arrTotalByTypeDropRewardsList[i].m_nAmount, bDoNotKeepAmountUpdate);
                }
            }
            // The product type is set before the loop, and the inventory event fires once after
            // every total has been applied.
            Statistics.OnEventInventoryAll(true);

            PlayerProgressManager.SetKeepAmountUpdate(false);
        }
    }
}
