/*
 * Keeps the player's profile in one static record, read from and written to a JSON file, and
 * exposes it through static accessors. LoadRMS must run first: until it does, the record is blank
 * and no timers run. LoadRMS builds the record from the initial wallet or the file, fills in
 * whatever is missing, and resets the on-screen count-up entries. Every frame, the instance's
 * Update brings the time-based recharges and the free-chest countdown up to date. Wallet changes
 * go through UpdateEntityInventoryAmount, which trims gains to the cap, reports the transaction to
 * Statistics and fires the item's amount event; buying, hat unlocks and chests all build on it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// The player's profile: wallet, tutorials, hats, chests and the saved progress records. Used statically;
// LoadRMS creates a hidden instance whose Update runs the real-time timers (stamina recharge, free chest).
public class PlayerProgressManager : MonoBehaviour
{
    /// <summary>
    /// The leading slash separates the file name from Application.persistentDataPath when the two
    /// are joined.
    /// </summary>
    private const string RMS_FILENAME = "/player_progress.dat";

    /// <summary>
    /// The component created by LoadRMS; it is kept so that a later LoadRMS reuses it instead of
    /// creating another.
    /// </summary>
    private static PlayerProgressManager s_instance = null;

    private static PlayerProgressRMSData s_pRMSData = new PlayerProgressRMSData();
    /// <summary>
    /// Rebuilt by LoadRMS with one entry for each wallet record, so an item that has no wallet
    /// record has no entry, and looking it up returns null.
    /// </summary>
    private static List<EntityInventoryNeedUpdate> s_arrEntityInventoryNeedUpdate = new List<EntityInventoryNeedUpdate>();
    /// <summary>
    /// While true, gains are also added to the amount still to be counted up on screen; it is set
    /// through SetKeepAmountUpdate.
    /// </summary>
    private static bool s_bKeepAmountUpdate = false;
    /// <summary>
    /// Set by LoadRMS when no file exists, and cleared by Start after it reports the initial wallet
    /// once.
    /// </summary>
    private static bool s_bFirstLaunch = false;
    /// <summary>
    /// Refreshed by LoadRMS and by every Update; it is never saved.
    /// </summary>
    private static double s_fFreeChestCurrentUtcTime = 0;
    /// <summary>
    /// The last whole-second countdown that fired FREE_CHEST_UPDATE; -1 makes the first Update with
    /// the chest available fire it, because the countdown is never below 0.
    /// </summary>
    private static long s_nFreeChestSecondsLeftShown = -1;

    private static string sFilePath { get { return Application.persistentDataPath + RMS_FILENAME; } }

    //--------------------------------------------------------------------------------------------------------------------
    // STORED RECORDS AND FLAGS
    public static SagaManagerRMSData sagaManagerRMSData
    {
        // These accessors read and write the static record directly, so any change is written out
        // by the next SaveRMS.
        get { return s_pRMSData.m_pSagaManagerRMSData; }
        set { s_pRMSData.m_pSagaManagerRMSData = value; }
    }
    public static StatisticsUtilsRMSData pStatisticsUtilsRMSData
    {
        get { return s_pRMSData.m_pStatisticsUtilsRMSData; }
        set { s_pRMSData.m_pStatisticsUtilsRMSData = value; }
    }
    public static PlayerInfoRMSData pPlayerInfoRMSData
    {
        // Read-only here; LoadRMS replaces a null value with a new record.
        get { return s_pRMSData.m_pPlayerInfoRMSData; }
    }
    public static int nClassicHighScore
    {
        get { return s_pRMSData.m_nClassicHighScore; }
        set { s_pRMSData.m_nClassicHighScore = value; }
    }
    public static int nClassicBiggestStageCompleted
    {
        get { return s_pRMSData.m_nClassicBiggestStageCompleted; }
        set { s_pRMSData.m_nClassicBiggestStageCompleted = value; }
    }
    public static bool bSoundIsOn
    {
        get { return s_pRMSData.m_bSoundIsOn; }
        set { s_pRMSData.m_bSoundIsOn = value; }
    }
    public static bool bSurveyRewardReceived
    {
        get { return s_pRMSData.m_bSurveyRewardReceived; }
        set { s_pRMSData.m_bSurveyRewardReceived = value; }
    }
    public static bool bForceShowSurveyPopup
    {
        get { return s_pRMSData.m_bForceShowSurveyPopup; }
        set { s_pRMSData.m_bForceShowSurveyPopup = value; }
    }
    public static double fFreeChestLastRechargeUtcTime
    {
        // Stored in the record and reset by GetFreeChestGifts when the chest is opened.
        get { return s_pRMSData.m_fFreeChestLastRechargeUtcTime; }
    }
    public static double fFreeChestCurrentUtcTime
    {
        // Not the stored opening time: this is the UTC time taken by the last Update or LoadRMS.
        get { return s_fFreeChestCurrentUtcTime; }
    }

    //--------------------------------------------------------------------------------------------------------------------
    // RMS
    public static void LoadRMS()
    {
        // One clock reading for the whole load, so the new wallet records and the display entries
        // share the same time.
        double fNow = TimeManager.UtcTime;

        // A fresh record on every load, so fields the file lacks keep the class defaults.
        s_pRMSData = new PlayerProgressRMSData();
        s_bFirstLaunch = !File.Exists(sFilePath);
        if (s_bFirstLaunch)
        {
            // First launch: wallet items and hats are copied into new objects, so later changes
            // leave the initial-wallet settings untouched, and each item's recharge clock starts
            // now.
            foreach (EntityInventoryProgress pWallet in GlobalDataManager.initialWallet.m_arrEntityInventoryProgress)
            {
                s_pRMSData.m_arrEntityInventoryProgress.Add(new EntityInventoryProgress { m_eType = pWallet.m_eType, m_nAmount = pWallet.m_nAmount, m_fLastRechargeUtcTime = fNow });
            }
            foreach (HatInventory pHat in GlobalDataManager.initialWallet.m_arrHatsInventory)
            {
                s_pRMSData.m_arrHatsInventory.Add(new HatInventory { m_eHatType = pHat.m_eHatType, m_bUnlocked = pHat.m_bUnlocked, m_nLevel = pHat.m_nLevel });
            }
        }
        else
        {
            // Fields the file lacks keep the fresh record's defaults.
            JsonUtility.FromJsonOverwrite(File.ReadAllText(sFilePath), s_pRMSData);
        }

        // what the record lacks: every wallet item, the tutorials from the settings, the saga progress shaped as the worlds list
        foreach (EEntityInventory eType in Enum.GetValues(typeof(EEntityInventory)))
        {
            // A wallet type with no record is added with 0 and its recharge clock set to now;
            // types that have a record keep their saved amounts.
            if (IsWalletEntity(eType) && GetEntityInventoryProgress(eType) == null)
            {
                s_pRMSData.m_arrEntityInventoryProgress.Add(new EntityInventoryProgress { m_eType = eType, m_nAmount = 0, m_fLastRechargeUtcTime = fNow });
            }
        }
        foreach (TutorialEntity pTutorial in GlobalDataManager.settings.m_arrTutorialEntitySettings)
        {
            // Only tutorials with no record take their count from the settings; saved counts,
            // including 0, are kept.
            if (GetTutorialEntity(pTutorial.m_eType) == null)
            {
                s_pRMSData.m_arrTutorialEntities.Add(new TutorialEntity { m_eType = pTutorial.m_eType, m_nCount = pTutorial.m_nCount });
            }
        }
        // Rebuilt even after a successful load, so the saga record always matches the current
        // worlds and levels.
        s_pRMSData.m_pSagaManagerRMSData = FitToWorldList(s_pRMSData.m_pSagaManagerRMSData);
        if (s_pRMSData.m_pPlayerInfoRMSData == null)
        {
            s_pRMSData.m_pPlayerInfoRMSData = new PlayerInfoRMSData();
        }
        // A statistics record whose array came back null is replaced by a new one as a whole.
        if (s_pRMSData.m_pStatisticsUtilsRMSData == null || s_pRMSData.m_pStatisticsUtilsRMSData.arrStatisticsPlayedNo == null)
        {
            s_pRMSData.m_pStatisticsUtilsRMSData = new StatisticsUtilsRMSData();
        }

        // Cleared and refilled in wallet order, which drops any count-up still pending from before
        // the load.
        s_arrEntityInventoryNeedUpdate.Clear();
        foreach (EntityInventoryProgress pProgress in s_pRMSData.m_arrEntityInventoryProgress)
        {
            s_arrEntityInventoryNeedUpdate.Add(new EntityInventoryNeedUpdate { m_eType = pProgress.m_eType, m_fAmountToUpdate = 0f, m_fCurrentUtcTime = fNow });
        }
        s_bKeepAmountUpdate = false;
        s_fFreeChestCurrentUtcTime = fNow;
        s_nFreeChestSecondsLeftShown = -1;

        // Only the first call creates the hidden object; later calls only reload the data.
        if (s_instance == null)
        {
            s_instance = new GameObject("PlayerProgressManager", typeof(PlayerProgressManager)).GetComponent<PlayerProgressManager>();
        }
    }

    public static void SaveRMS()
    {
        // Creates the folder when needed; the whole record is rewritten on every call.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(sFilePath, JsonUtility.ToJson(s_pRMSData));
    }

    // a new saga record for the current worlds list, keeping the saved worlds and levels that still exist
    private static SagaManagerRMSData FitToWorldList(SagaManagerRMSData pSaved)
    {
        // The result takes its shape from Init; saved data is copied only into slots that exist in
        // both the result and the save.
        SagaManagerRMSData pRes = new SagaManagerRMSData();
        pRes.Init();
        if (pSaved == null || pSaved.m_WorldRMSDataList == null)
        {
            return pRes;
        }

        // A null saved selection leaves whatever Init set.
        if (pSaved.m_pSagaLastClickedLevelStateRMSData != null)
        {
            pRes.m_pSagaLastClickedLevelStateRMSData = pSaved.m_pSagaLastClickedLevelStateRMSData;
        }
        // Worlds and levels are matched by index: with 5 saved worlds and 4 current ones, only the
        // first 4 are copied, and any current world beyond the saved count keeps its initial
        // state.
        for (int i = 0; i < pRes.m_WorldRMSDataList.Count && i < pSaved.m_WorldRMSDataList.Count; i++)
        {
            WorldRMSData pSavedWorld = pSaved.m_WorldRMSDataList[i];
            pRes.m_WorldRMSDataList[i].m_bUnlocked = pSavedWorld.m_bUnlocked;
            for (int j = 0; pSavedWorld.m_SagaMazeRMSDataList != null && j < pSavedWorld.m_SagaMazeRMSDataList.Count && j < pRes.m_WorldRMSDataList[i].m_SagaMazeRMSDataList.Count; j++)
            {
                pRes.m_WorldRMSDataList[i].m_SagaMazeRMSDataList[j] = pSavedWorld.m_SagaMazeRMSDataList[j];
            }
        }
        return pRes;
    }

    //--------------------------------------------------------------------------------------------------------------------
    // TIMERS
    private void Start()
    {
        // Start runs once for the instance; clearing the flag means the initial wallet is reported
        // only once per first launch.
        if (s_bFirstLaunch)
        {
            s_bFirstLaunch = false;
            Statistics.OnEventInitialWalletAdded(GetEntityInventoryAmount(EEntityInventory.DIAMONDS), GetEntityInventoryAmount(EEntityInventory.STAMINA_SAGA),
                                                 GetEntityInventoryAmount(EEntityInventory.STAMINA_TOURNAMENT), GetEntityInventoryAmount(EEntityInventory.QUARTERS));
        }
    }

    private void Update()
    {
        double fNow = TimeManager.UtcTime;

        // Every display entry gets the same time reading this frame, and the recharge is then
        // applied type by type.
        for (int i = 0; i < s_arrEntityInventoryNeedUpdate.Count; i++)
        {
            s_arrEntityInventoryNeedUpdate[i].m_fCurrentUtcTime = fNow;
            UpdateEntityInventoryRecharge(s_arrEntityInventoryNeedUpdate[i].m_eType, fNow);
        }

        // Refreshed even when no free chest is configured.
        s_fFreeChestCurrentUtcTime = fNow;
        if (IsFreeChestAvailable())
        {
            // the countdown text changes every second, the chest state when it reaches 0
            long nSecondsLeft = (long)Math.Ceiling(Math.Max(0, GetFreeChestSecondsLeft()));
            // Only a change in whole seconds fires the event: 12.9 s and 12.3 s both round up to
            // 13, so it fires once a second.
            if (nSecondsLeft != s_nFreeChestSecondsLeftShown)
            {
                s_nFreeChestSecondsLeftShown = nSecondsLeft;
                LogicEventManager.TriggerEvent(LogicEventManager.GetEventName(ELogicEventType.FREE_CHEST_UPDATE));
            }
        }
    }

    // one unit per recharge time up to the cap, counted from the last recharge (restarted while the cap is reached)
    private static void UpdateEntityInventoryRecharge(EEntityInventory eType, double fNow)
    {
        // Items with no settings, no positive recharge time or a negative cap do not recharge;
        // elsewhere, a negative cap means no cap.
        EntityInventorySettings pSettings = GetEntityInventorySettings(eType);
        EntityInventoryProgress pProgress = GetEntityInventoryProgress(eType);
        if (pSettings == null || pProgress == null || pSettings.m_fRechargeTime <= 0 || pSettings.m_nCap < 0)
        {
            return;
        }

        // At or above the cap, or with a saved time later than now, the clock restarts at now, so
        // units build up only once the amount is below the cap.
        if (pProgress.m_nAmount >= pSettings.m_nCap || pProgress.m_fLastRechargeUtcTime > fNow)
        {
            pProgress.m_fLastRechargeUtcTime = fNow;
            return;
        }

        // Whole units only: with a 300 s recharge and 750 s elapsed, 2 units are granted and the
        // clock moves forward 600 s, keeping the 150 s already earned toward the next unit.
        int nUnits = (int)((fNow - pProgress.m_fLastRechargeUtcTime) / pSettings.m_fRechargeTime);
        if (nUnits <= 0)
        {
            return;
        }
        pProgress.m_fLastRechargeUtcTime += nUnits * pSettings.m_fRechargeTime;

        // a transaction of its own: the product type set by a menu for its pending transaction is kept
        Statistics.EProductType eProductType = Statistics.m_eProductType;
        int nTransactionPrice = Statistics.m_nTransactionPrice;
        Statistics.SetProductType(Statistics.EProductType.AUTO_RECHARGE_ON_TIME);
        // The cap is applied inside this call, so units beyond the cap are dropped even though the
        // clock has moved forward for all of them.
        UpdateEntityInventoryAmount(eType, nUnits);
        // Both values saved above are put back once the grant is done.
        Statistics.m_eProductType = eProductType;
        Statistics.SetProductPrice(nTransactionPrice);
    }

    private static string FormatTimer(double fSeconds)
    {
        // Rounded up and clamped at 0: 3725 s gives hours 01 and minutes 02, with the seconds
        // dropped, and 125.4 s becomes 126, giving minutes 02 and seconds 06.
        int nSeconds = (int)Math.Ceiling(Math.Max(0, fSeconds));
        if (nSeconds >= 3600)
        {
            return GlobalDataManager.TXT.TIMER_H_M.str.Replace("$H$", (nSeconds / 3600).ToString("00")).Replace("$M$", (nSeconds / 60 % 60).ToString("00"));
        }
        return GlobalDataManager.TXT.TIMER_M_S.str.Replace("$M$", (nSeconds / 60).ToString("00")).Replace("$S$", (nSeconds % 60).ToString("00"));
    }

    //--------------------------------------------------------------------------------------------------------------------
    // WALLET
    private static bool IsWalletEntity(EEntityInventory eType)
    {
        // Accepts the values from 0 up to, but not including, UNKNOWN, that is DIAMONDS through
        // QUARTERS.
        return eType != EEntityInventory.NONE && eType >= 0 && eType < EEntityInventory.UNKNOWN;
    }

    public static EntityInventoryProgress GetEntityInventoryProgress(EEntityInventory eType)
    {
        // Linear search; returns null when the type has no record.
        return s_pRMSData.m_arrEntityInventoryProgress.Find(x => x.m_eType == eType);
    }

    public static EntityInventorySettings GetEntityInventorySettings(EEntityInventory eType)
    {
        return GlobalDataManager.settings.m_arrEntityInventorySettings.Find(x => x.m_eType == eType);
    }

    public static EntityInventoryNeedUpdate GetEntityInventoryNeedUpdate(EEntityInventory eType)
    {
        return s_arrEntityInventoryNeedUpdate.Find(x => x.m_eType == eType);
    }

    public static int GetEntityInventoryAmount(EEntityInventory eType)
    {
        EntityInventoryProgress pProgress = GetEntityInventoryProgress(eType);
        // 0 for a type with no record.
        return (pProgress != null) ? pProgress.m_nAmount : 0;
    }

    // the amount without what is still to be counted up on screen
    public static int GetEntityInventoryAmountToDisplay(EEntityInventory eType)
    {
        // The pending amount is rounded up and the result clamped at 0: with 100 owned and 2.4
        // still to count, 97 is shown.
        return Mathf.Max(0, GetEntityInventoryAmount(eType) - Mathf.CeilToInt(GetAmountToUpdate(eType)));
    }

    public static int GetEntityInventoryCap(EEntityInventory eType)
    {
        EntityInventorySettings pSettings = GetEntityInventorySettings(eType);
        // -1 when there are no settings, which UpdateEntityInventoryAmount treats as no cap.
        return (pSettings != null) ? pSettings.m_nCap : -1;
    }

    public static int GetEntityInventoryAmountPerUnit(EEntityInventory eType)
    {
        EntityInventorySettings pSettings = GetEntityInventorySettings(eType);
        // Falls back to 1 when the setting is missing or not positive, so multiplying by it never
        // gives 0.
        return (pSettings != null && pSettings.m_nAmountPerUnit > 0) ? pSettings.m_nAmountPerUnit : 1;
    }

    public static string GetEntityInventoryName(EEntityInventory eType)
    {
        // The two stamina types use a reordered key; every other type uses its enum name, such as
        // NAME_FOR__DIAMONDS.
        string sName = eType.ToString();
        if (eType == EEntityInventory.STAMINA_SAGA)
        {
            sName = "SAGA_STAMINA";
        }
        else if (eType == EEntityInventory.STAMINA_TOURNAMENT)
        {
            sName = "TOURNAMENT_STAMINA";
        }
        return GlobalDataManager.TXT.GetString("NAME_FOR__" + sName);
    }

    // time left until the next recharged unit, empty when the item does not recharge now
    public static string GetEntityInventoryTimer(EEntityInventory eType)
    {
        EntityInventorySettings pSettings = GetEntityInventorySettings(eType);
        EntityInventoryProgress pProgress = GetEntityInventoryProgress(eType);
        // Also empty at or above the cap, where Update keeps restarting the recharge clock.
        if (pSettings == null || pProgress == null || pSettings.m_fRechargeTime <= 0 || pSettings.m_nCap < 0 || pProgress.m_nAmount >= pSettings.m_nCap)
        {
            return string.Empty;
        }
        // Time to the next unit is the last recharge plus the recharge time minus now; FormatTimer
        // shows a negative result as zero.
        return FormatTimer(pProgress.m_fLastRechargeUtcTime + pSettings.m_fRechargeTime - TimeManager.UtcTime);
    }

    // applies nAmount within 0 and the cap; returns the amount applied, 0 when refused (not enough, cap reached, not a wallet item)
    public static int UpdateEntityInventoryAmount(EEntityInventory eType, int nAmount, bool bDoNotKeepAmountUpdate = false)
    {
        EntityInventoryProgress pProgress = GetEntityInventoryProgress(eType);
        // A spend larger than the balance is refused in full rather than applied in part: with 5
        // owned, -7 returns 0 and changes nothing.
        if (pProgress == null || (nAmount < 0 && pProgress.m_nAmount + nAmount < 0))
        {
            return 0;
        }

        int nCap = GetEntityInventoryCap(eType);
        if (nAmount > 0 && nCap >= 0)
        {
            // Gains are trimmed to the room left under a non-negative cap: with a cap of 5 and 3
            // owned, +4 becomes +2. Spends are never trimmed.
            nAmount = Mathf.Min(nAmount, Mathf.Max(0, nCap - pProgress.m_nAmount));
        }
        // A request of zero, or a gain trimmed to zero, stops here with no statistics and no
        // event.
        if (nAmount == 0)
        {
            return 0;
        }

        // while kept, what is received is counted up on screen later (chests)
        if (nAmount > 0 && s_bKeepAmountUpdate && !bDoNotKeepAmountUpdate)
        {
            // This lookup is not null-checked; it relies on LoadRMS having created a display entry
            // for each wallet record.
            GetEntityInventoryNeedUpdate(eType).m_fAmountToUpdate += nAmount;
        }
        // The balance rises together with the pending amount, so the displayed amount stays the
        // same until the count-up consumes it.
        pProgress.m_nAmount += nAmount;

        // Spends and gains are both reported here, with the signed amount as applied after
        // trimming.
        Statistics.OnEventTransaction(false, (int)eType, nAmount);
        TriggerEntityInventoryEvent(eType);

        return nAmount;
    }

    private static void TriggerEntityInventoryEvent(EEntityInventory eType)
    {
        string sEventName;
        switch (eType)
        {
            case EEntityInventory.DIAMONDS:
                sEventName = LogicEventManager.GetEventName(ELogicEventType.DIAMONDS_AMOUNT);
                break;
            case EEntityInventory.QUARTERS:
                sEventName = LogicEventManager.GetEventName(ELogicEventType.QUARTERS_AMOUNT);
                break;
            case EEntityInventory.STAMINA_SAGA:
                sEventName = LogicEventManager.GetEventName(ELogicEventType.STAMINA_SAGA_AMOUNT);
                break;
            case EEntityInventory.STAMINA_TOURNAMENT:
                sEventName = LogicEventManager.GetEventName(ELogicEventType.STAMINA_TOURNAMENTS_AMOUNT);
                break;
            // Other types fire an event named after the enum value, such as MAGIC_DUST_PIRATE.
            default:
                sEventName = eType.ToString();
                break;
        }
        LogicEventManager.TriggerEvent(sEventName);
    }

    //--------------------------------------------------------------------------------------------------------------------
    // COUNT-UP DISPLAY
    public static void SetKeepAmountUpdate(bool bKeepAmountUpdate)
    {
        // Affects only gains made while it is true; pending amounts already recorded stay until
        // they are consumed.
        s_bKeepAmountUpdate = bKeepAmountUpdate;
    }

    public static float GetAmountToUpdate(EEntityInventory eType)
    {
        EntityInventoryNeedUpdate pNeedUpdate = GetEntityInventoryNeedUpdate(eType);
        // 0 for a type that has no display entry.
        return (pNeedUpdate != null) ? pNeedUpdate.m_fAmountToUpdate : 0f;
    }

    public static void ResetWithStepAmountToUpdate(EEntityInventory eType, float fStep)
    {
        EntityInventoryNeedUpdate pNeedUpdate = GetEntityInventoryNeedUpdate(eType);
        if (pNeedUpdate == null || pNeedUpdate.m_fAmountToUpdate <= 0f)
        {
            return;
        }

        // The event fires only when the shown whole number changes. For example, with 100 owned
        // and 2.4 pending, a step of 0.5 leaves 1.9, so the display goes from 97 to 98 and the
        // event fires. The pending amount never drops below 0.
        int nOldAmountToDisplay = GetEntityInventoryAmountToDisplay(eType);
        pNeedUpdate.m_fAmountToUpdate = Mathf.Max(0f, pNeedUpdate.m_fAmountToUpdate - fStep);
        if (GetEntityInventoryAmountToDisplay(eType) != nOldAmountToDisplay)
        {
            TriggerEntityInventoryEvent(eType);
        }
    }

    public static void ResetEntityInventoryAmountUpdateAll()
    {
        for (int i = 0; i < s_arrEntityInventoryNeedUpdate.Count; i++)
        {
            // Stepping by the whole pending amount clears it, firing each item's event when its
            // shown amount changes.
            ResetWithStepAmountToUpdate(s_arrEntityInventoryNeedUpdate[i].m_eType, s_arrEntityInventoryNeedUpdate[i].m_fAmountToUpdate);
        }
    }

    //--------------------------------------------------------------------------------------------------------------------
    // BUY
    // the offer of EconomySettingsData giving nAmount of eType, else its first offer for eType
    public static EconomyBuyEntityInventory GetEconomyBuyEntityInventory(EEntityInventory eType, int nAmount)
    {
        List<EconomyEntity> arrEconomyEntity = GlobalDataManager.economyData.m_arrEconomyEntity;
        // Tries an offer with the exact amount first, then any offer for the type; returns null
        // when there is none.
        EconomyEntity pEconomyEntity = arrEconomyEntity.Find(x => x.m_eReceivedItemType == eType && x.m_nReceivedItemAmount == nAmount);
        if (pEconomyEntity == null)
        {
            pEconomyEntity = arrEconomyEntity.Find(x => x.m_eReceivedItemType == eType);
        }
        if (pEconomyEntity == null)
        {
            return null;
        }

        EconomyBuyEntityInventory pBuy = new EconomyBuyEntityInventory();
        pBuy.m_eReceivedItemType = pEconomyEntity.m_eReceivedItemType;
        pBuy.m_nReceivedItemAmount = pEconomyEntity.m_nReceivedItemAmount;
        pBuy.m_eCostItemType = pEconomyEntity.m_eCostItemType;
        pBuy.m_nCostItemAmount = pEconomyEntity.m_nCostItemAmount;
        // Evaluated when the offer is built; ExecuteBuy checks the balance again.
        pBuy.m_bCostItemAvailableInInventory = GetEntityInventoryAmount(pBuy.m_eCostItemType) >= pBuy.m_nCostItemAmount;
        return pBuy;
    }

    public static bool ExecuteBuy(EconomyBuyEntityInventory pBuy)
    {
        // Checking the balance first keeps the item from being granted when the spend below would
        // be refused.
        if (pBuy == null || GetEntityInventoryAmount(pBuy.m_eCostItemType) < pBuy.m_nCostItemAmount)
        {
            return false;
        }

        // A free offer skips the spend.
        if (pBuy.m_nCostItemAmount > 0)
        {
            UpdateEntityInventoryAmount(pBuy.m_eCostItemType, -pBuy.m_nCostItemAmount);
        }
        // The received amount may be trimmed by the cap while the full cost has already been paid,
        // and true is returned either way.
        UpdateEntityInventoryAmount(pBuy.m_eReceivedItemType, pBuy.m_nReceivedItemAmount);
        return true;
    }

    //--------------------------------------------------------------------------------------------------------------------
    // TUTORIALS
    private static TutorialEntity GetTutorialEntity(ETutorialType eType)
    {
        return s_pRMSData.m_arrTutorialEntities.Find(x => x.m_eType == eType);
    }

    public static bool IsTutorialEntityActive(ETutorialType eType)
    {
        TutorialEntity pTutorial = GetTutorialEntity(eType);
        // Active while its remaining count is above 0; a tutorial with no record is never active.
        return pTutorial != null && pTutorial.m_nCount > 0;
    }

    public static void DoTutorialEntityDisplayed(ETutorialType eType)
    {
        TutorialEntity pTutorial = GetTutorialEntity(eType);
        // Each display uses up one count, stopping at 0.
        if (pTutorial != null && pTutorial.m_nCount > 0)
        {
            pTutorial.m_nCount--;
        }
    }

    public static void ResetTutorialEntity(ETutorialType eType)
    {
        TutorialEntity pTutorial = GetTutorialEntity(eType);
        TutorialEntity pSettings = GlobalDataManager.settings.m_arrTutorialEntitySettings.Find(x => x.m_eType == eType);
        // Only an existing record with matching settings is reset; otherwise nothing changes.
        if (pTutorial != null && pSettings != null)
        {
            pTutorial.m_nCount = pSettings.m_nCount;
        }
    }

    //--------------------------------------------------------------------------------------------------------------------
    // HATS
    private static HatInventory GetHatInventory(EHatType eHatType)
    {
        return s_pRMSData.m_arrHatsInventory.Find(x => x.m_eHatType == eHatType);
    }

    public static bool IsHatUnlocked(EHatType eHatType)
    {
        HatInventory pHat = GetHatInventory(eHatType);
        return pHat != null && pHat.m_bUnlocked;
    }

    // unlocking gives the hat's initial free charges
    public static void UnlockHat(EHatType eHatType)
    {
        HatInventory pHat = GetHatInventory(eHatType);
        // A hat with no record gets a new, locked record before it is unlocked.
        if (pHat == null)
        {
            pHat = new HatInventory { m_eHatType = eHatType };
            s_pRMSData.m_arrHatsInventory.Add(pHat);
        }
        // Already unlocked, so the free charges are not granted a second time.
        if (pHat.m_bUnlocked)
        {
            return;
        }
        pHat.m_bUnlocked = true;

        EEntityInventory eMagicDustType = GlobalDataManager.hats.GetHatEntityInventory(eHatType);
        Statistics.SetProductType(Statistics.EProductType.HAT_UNLOCK_FREE_CHARGES);
        // Charges are scaled by the amount per unit: 3 initial charges at 10 per unit give 30,
        // still trimmed by the cap.
        UpdateEntityInventoryAmount(eMagicDustType, GlobalDataManager.hats.GetInitialFreeCharges() * GetEntityInventoryAmountPerUnit(eMagicDustType));
        Statistics.OnEventInventoryAll(true);
        Statistics.OnEventHatUnlocked(eHatType);
    }

    // the hat's level; with bEvenIfLocked a locked hat answers its level too (0 when it has none)
    public static int GetHatLevelUnlocked(EHatType eHatType, bool bEvenIfLocked)
    {
        HatInventory pHat = GetHatInventory(eHatType);
        if (pHat == null)
        {
            // Without bEvenIfLocked, -1 means the hat is locked or has no record.
            return bEvenIfLocked ? 0 : -1;
        }
        return (pHat.m_bUnlocked || bEvenIfLocked) ? pHat.m_nLevel : -1;
    }

    //--------------------------------------------------------------------------------------------------------------------
    // FREE CHEST
    public static bool IsFreeChestAvailable()
    {
        FreeChest pFreeChest = GlobalDataManager.economyData.m_pFreeChestSettings;
        // Missing settings, or a timer of 0 or less, turns off the free chest: no countdown, no
        // timer text and no unlock.
        return pFreeChest != null && pFreeChest.m_fUnlockTimer > 0;
    }

    private static double GetFreeChestSecondsLeft()
    {
        // Expects the settings to exist, which every caller here checks through
        // IsFreeChestAvailable; the result is negative once the chest is unlocked.
        return fFreeChestLastRechargeUtcTime + GlobalDataManager.economyData.m_pFreeChestSettings.m_fUnlockTimer - TimeManager.UtcTime;
    }

    public static bool IsFreeChestUnlocked()
    {
        return IsFreeChestAvailable() && GetFreeChestSecondsLeft() <= 0;
    }

    public static string GetFreeChestTimer()
    {
        return IsFreeChestAvailable() ? FormatTimer(GetFreeChestSecondsLeft()) : string.Empty;
    }

    // opens the free chest: its gifts are granted (counted up on screen) and its timer restarts
    public static FreeChestResult GetFreeChestGifts()
    {
        FreeChestResult pResult = new FreeChestResult();
        // The gift list comes from SlotMachine.Extract with the chest's settings.
        pResult.m_arrChestGiftsList = SlotMachine.Extract(GlobalDataManager.economyData.m_pFreeChestSettings.m_pSlotMachineSettings);

        Statistics.SetProductType(Statistics.EProductType.FREE_CHEST_COLLECTED);
        pResult.PreprocessTotalByTypeGifts(true);
        Statistics.OnEventInventoryAll(true);

        // The countdown restarts when the chest is opened, not when it became unlocked, so opening
        // it two hours late still means waiting the full timer.
        s_pRMSData.m_fFreeChestLastRechargeUtcTime = TimeManager.UtcTime;
        // Tells listeners at once rather than waiting for the next Update.
        LogicEventManager.TriggerEvent(LogicEventManager.GetEventName(ELogicEventType.FREE_CHEST_UPDATE));

        return pResult;
    }

    //--------------------------------------------------------------------------------------------------------------------
    // EPIC CHEST (one per world, unlocked by the world's levels with their objective completed)
    private static EpicChest GetEpicChest(int nWorldIdx)
    {
        WorldEntity[] arrWorlds = GlobalDataManager.Instance.pWorldListData.m_arrWorldEntityList;
        // Null for an index outside the world list.
        return (nWorldIdx >= 0 && nWorldIdx < arrWorlds.Length) ? arrWorlds[nWorldIdx].m_pEpicChest : null;
    }

    public static int GetEpicChestProgress(int nWorldIdx)
    {
        int nCollected = 0;
        // Counts the levels whose first objective entry is above 0; each level record must have at
        // least one entry. An index outside the saved worlds gives 0.
        if (nWorldIdx >= 0 && nWorldIdx < sagaManagerRMSData.m_WorldRMSDataList.Count)
        {
            foreach (SagaMazeRMSData pSagaMazeRMSData in sagaManagerRMSData.m_WorldRMSDataList[nWorldIdx].m_SagaMazeRMSDataList)
            {
                if (pSagaMazeRMSData.m_arrGameObjectivesCompleted[0] > 0)
                {
                    nCollected++;
                }
            }
        }
        return nCollected;
    }

    public static int GetEpicChestTarget(int nWorldIdx)
    {
        EpicChest pEpicChest = GetEpicChest(nWorldIdx);
        // 0 when the world has no chest.
        return (pEpicChest != null) ? pEpicChest.m_nNoOfItemsToUnlock : 0;
    }

    public static EEpicChestState GetEpicChestState(int nWorldIdx)
    {
        // Checked in order: a missing chest is ERROR even if it is marked opened, and opened comes
        // before any progress check.
        if (GetEpicChest(nWorldIdx) == null)
        {
            return EEpicChestState.ERROR;
        }
        if (s_pRMSData.m_arrEpicChestsOpened.Exists(x => x.m_nWorldId == nWorldIdx && x.m_nOpened))
        {
            return EEpicChestState.OPENED;
        }
        // With 12 levels done and a target of 10, the chest is UNLOCKED; a target of 0 unlocks it
        // at once.
        return (GetEpicChestProgress(nWorldIdx) >= GetEpicChestTarget(nWorldIdx)) ? EEpicChestState.UNLOCKED : EEpicChestState.LOCKED;
    }

    // opens the world's epic chest: its gifts are granted (counted up on screen) and the chest stays opened
    public static EpicChestResult GetEpicChestGifts(int nWorldIdx)
    {
        EpicChestResult pResult = new EpicChestResult();
        // Needs a world that has an epic chest, and does not check whether that chest is already
        // opened.
        pResult.m_arrChestGiftsList = SlotMachine.Extract(GetEpicChest(nWorldIdx).m_pSlotMachineSettings);

        Statistics.SetProductType(Statistics.EProductType.EPIC_CHEST);
        pResult.PreprocessTotalByTypeGifts(true);
        Statistics.OnEventInventoryAll(true);

        // Each call adds another opened entry; the state check needs only one to exist.
        s_pRMSData.m_arrEpicChestsOpened.Add(new EpicChestOpened { m_nWorldId = nWorldIdx, m_nOpened = true });

        return pResult;
    }
}
