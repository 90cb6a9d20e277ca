/// <summary>
/// Fills LocalNotificationManager with this game's reminders: three inactivity reminders, a
/// free-chest alert and per-type stamina alerts for saga and tournament stamina. Channels are split
/// into pools by base values one million apart, and each new notification takes the channel one
/// above the highest already listed in its pool. Awake keeps the first component as the singleton,
/// sets the manager's clock and save version and then runs the manager's Init, so the manager
/// instance must already be registered. The manager calls ScheduleAllNotifications on pause and
/// CancelAllNotifications on resume, so each background period starts from a cleared list.
/// </summary>
public class LocalNotificationManager_Specific : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Pool bases: a channel belongs to the highest base not above it, so each pool spans a million
    /// channels except the stamina pool, which has no upper bound.
    /// </summary>
    private const int CHANNEL_POOL_DEFAULT = 0;

    private const int CHANNEL_POOL_COME_BACK_REMINDER = 1000000;
    private const int CHANNEL_POOL_FREE_CHEST = 2000000;
    private const int CHANNEL_POOL_STAMINA_RESTORED = 3000000;

    /// <summary>
    /// Passed to the manager as its save version; a saved file with another version is ignored on
    /// load.
    /// </summary>
    private const int NOTIFICATIONS_SAVE_VERSION = 2;

    private static LocalNotificationManager_Specific s_instance = null;

    /// <summary>
    /// Checks bases from highest down, e.g. 2000003 maps to the free-chest pool and any channel
    /// below 1000000 to the default pool.
    /// </summary>
    private int GetGroupIdforNotification(int id)
    {
        if (id >= CHANNEL_POOL_STAMINA_RESTORED)
        {
            return CHANNEL_POOL_STAMINA_RESTORED;
        }

        if (id >= CHANNEL_POOL_FREE_CHEST)
        {
            return CHANNEL_POOL_FREE_CHEST;
        }

        if (id >= CHANNEL_POOL_COME_BACK_REMINDER)
        {
            return CHANNEL_POOL_COME_BACK_REMINDER;
        }

        return CHANNEL_POOL_DEFAULT;
    }

    public static LocalNotificationManager_Specific Instance
    {
        get
        {
            return s_instance;
        }
    }

    /// <summary>
    /// A later duplicate removes only this component, not its GameObject.
    /// </summary>
    void Awake()
    {
        if (s_instance == null)
        {
            s_instance = this;
            OnInit();
            OnPostInit();
        }
        else
        {
            DestroyImmediate(this);
        }
    }

    /// <summary>
    /// Order matters: Init logs an error and unregisters the manager when no clock is set, and its
    /// load compares against the save version set just before it.
    /// </summary>
    public void OnInit()
    {
        LocalNotificationManager.Instance.SetTimeFunction(() => TimeManager.UtcTime);
        LocalNotificationManager.Instance.SetNotificationSaveVersion(NOTIFICATIONS_SAVE_VERSION);
        LocalNotificationManager.Instance.Init();
    }

    public void OnPostInit()
    {
    }

    void OnEnable()
    {
        // Re-applies the clock and version on enable, but only while the manager is registered.
        if (LocalNotificationManager.InstanceExists)
        {
            LocalNotificationManager.Instance.SetTimeFunction(() => TimeManager.UtcTime);
            LocalNotificationManager.Instance.SetNotificationSaveVersion(NOTIFICATIONS_SAVE_VERSION);
        }
    }

    void OnDisable()
    {
        // Same re-application as in OnEnable.
        if (LocalNotificationManager.InstanceExists)
        {
            LocalNotificationManager.Instance.SetTimeFunction(() => TimeManager.UtcTime);
            LocalNotificationManager.Instance.SetNotificationSaveVersion(NOTIFICATIONS_SAVE_VERSION);
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
    }

    void OnApplicationQuit()
    {
        // Runs the empty pause handler; the game reminders are sent from the manager's own quit
        // handler.
        OnApplicationPause(true);
    }

    /// <summary>
    /// Takes the highest listed channel in the pool, starting from the pool base, and adds one:
    /// with 1000001 and 1000002 listed the result is 1000003, and with none it is 1000001. Each
    /// call sees entries added by earlier calls, so back-to-back schedules get consecutive
    /// channels.
    /// </summary>
    private int GetNextNotificationId(int groupId)
    {
        int nextChannel = groupId;

        for (int i = 0; i < LocalNotificationManager.Instance.GetNotificationListCount(); i++)
        {
            LocalNotificationManager.NotificationData notificationData = LocalNotificationManager.Instance.GetNotificationData(i);

            // find the notificationId corresponding to the local notification we want to schedule
            int helpGroupindex = GetGroupIdforNotification(notificationData.channel);

            if (helpGroupindex == groupId)
            {
                if (nextChannel < notificationData.channel)
                {
                    nextChannel = notificationData.channel;
                }
            }
        }

        nextChannel++;

        LocalNotificationManager.DebugLog("LocalNotificationManager_Specific.GetNextNotificationId: nextChannel=" + nextChannel + " for groupIndex=" + groupId);

        return nextChannel;
    }

    /// <summary>
    /// Returns the lowest listed channel in the pool, or -1 if there is none. An empty emitter id
    /// matches any entry, and a null one throws on Length.
    /// </summary>
    private int GetFirstNotificationId(int groupId, string idEmiterObject)
    {
        int minChannel = int.MaxValue;
        for (int i = 0; i < LocalNotificationManager.Instance.GetNotificationListCount(); i++)
        {
            LocalNotificationManager.NotificationData notificationData = LocalNotificationManager.Instance.GetNotificationData(i);

            if (idEmiterObject.Length > 0 && notificationData.idEmiterObject != idEmiterObject)
                continue;

            // find the notificationId corresponding to the local notification we want to schedule
            int helpGroupindex = GetGroupIdforNotification(notificationData.channel);

            if (helpGroupindex == groupId)
            {
                if (minChannel > notificationData.channel)
                {
                    minChannel = notificationData.channel;
                }
            }
        }

        // int.MaxValue serves as the not-found marker.
        return (minChannel == int.MaxValue) ? -1 : minChannel;
    }

    /// <summary>
    /// Called from the manager's pause handler just before the list is sent to the backend.
    /// </summary>
    public void ScheduleAllNotifications()
    {
        ScheduleComeBackReminderNotification();
        ScheduleFreeChestNotification();
        ScheduleStaminaRestoredNotification();
    }

    /// <summary>
    /// Clears the manager's list and saves it empty; native alarms are cancelled by the manager's
    /// next Update.
    /// </summary>
    public void CancelAllNotifications()
    {
        LocalNotificationManager.Instance.CancelAllScheduledNotifications();
    }

    public void ScheduleComeBackReminderNotification()
    {
        LocalNotificationManager.DebugLog("LocalNotificationManager_Specific.ScheduleComeBackReminderNotification()");

        // Delays are in seconds: 86400, 172800 and 259200 for one, two and three days.
        double secondsInDay = 1 * 24 * 3600;

        string[] titles = new string[3];
        string[] messages = new string[3];
        double[] timers = new double[3];

        titles[0] = GlobalDataManager.TXT.NOTIF_INACTIVITY_1_TITLE.str;
        messages[0] = GlobalDataManager.TXT.NOTIF_INACTIVITY_1_BODY.str;
        timers[0] = 1 * secondsInDay;

        titles[1] = GlobalDataManager.TXT.NOTIF_INACTIVITY_2_TITLE.str;
        messages[1] = GlobalDataManager.TXT.NOTIF_INACTIVITY_2_BODY.str;
        timers[1] = 2 * secondsInDay;

        titles[2] = GlobalDataManager.TXT.NOTIF_INACTIVITY_3_TITLE.str;
        messages[2] = GlobalDataManager.TXT.NOTIF_INACTIVITY_3_BODY.str;
        timers[2] = 3 * secondsInDay;

        // Each reminder gets a new channel and an emitter id from reminder_0 to reminder_2, so
        // each can be paused on its own by emitter.
        for (int i = 0; i < 3; ++i)
        {
            LocalNotificationManager.Instance.ScheduleLocalNotification(
                GetNextNotificationId(CHANNEL_POOL_COME_BACK_REMINDER),
                "reminder_" + i,
                timers[i],
                titles[i],
                messages[i],
                false, 
                ELocalNotificationRepeatInterval.MINUTE, 
                true);
        }

    }

    public void ScheduleFreeChestNotification()
    {
        LocalNotificationManager.DebugLog("LocalNotificationManager_Specific.ScheduleFreeChestNotification()");

        {
            // Schedules only when a free chest exists, is not yet unlocked, and its unlock time,
            // last recharge plus the unlock timer, is still ahead of the current time.
            if (PlayerProgressManager.IsFreeChestAvailable() &&
                !PlayerProgressManager.IsFreeChestUnlocked() &&
                ((PlayerProgressManager.fFreeChestLastRechargeUtcTime +
                GlobalDataManager.economyData.m_pFreeChestSettings.m_fUnlockTimer) >
                PlayerProgressManager.fFreeChestCurrentUtcTime))
            {
                string title = GlobalDataManager.TXT.NOTIF_FREE_CHEST_TITLE.str;
                string message = GlobalDataManager.TXT.NOTIF_FREE_CHEST_BODY.str;
                // Remaining wait, e.g. last recharge 1000, timer 3600 and current 2000 give 2600
                // seconds.
                double secondsLeftUntilAvailable = PlayerProgressManager.fFreeChestLastRechargeUtcTime + GlobalDataManager.economyData.m_pFreeChestSettings.m_fUnlockTimer - PlayerProgressManager.fFreeChestCurrentUtcTime;

                LocalNotificationManager.Instance.ScheduleLocalNotification(
                    GetNextNotificationId(CHANNEL_POOL_FREE_CHEST),
                    "free_chest",
                    secondsLeftUntilAvailable,
                    title,
                    message,
                    false,
                    ELocalNotificationRepeatInterval.MINUTE,
                    true);
            }
        }
    }

    /// <summary>
    /// For each stamina type, estimates how many seconds remain until the amount reaches its cap
    /// and schedules one notification for that moment.
    /// </summary>
    public void ScheduleStaminaRestoredNotification()
    {
        LocalNotificationManager.DebugLog("LocalNotificationManager_Specific.ScheduleComeBackReminderNotification()");

        for (int i = 0; i < 2 /* SAGA and TOURNAMENT are supported*/; ++i)
        {
            // Index 0 is saga stamina and 1 is tournament; the same index picks the emitter id and
            // the texts below.
            EEntityInventory eEntityInventory = (i == 0) ? EEntityInventory.STAMINA_SAGA : EEntityInventory.STAMINA_TOURNAMENT;

            // stamina is supported only for SAGA Stamina or TOURNAMENT Stamina
            EntityInventorySettings pEntityInventorySettings = PlayerProgressManager.GetEntityInventorySettings(eEntityInventory);
            // Without settings or with a recharge time of zero or less, no wait can be computed,
            // so nothing is scheduled.
            if (pEntityInventorySettings == null ||
                pEntityInventorySettings.m_fRechargeTime <= 0)
                continue;

            EntityInventoryProgress pEntityInventoryProgress = PlayerProgressManager.GetEntityInventoryProgress(eEntityInventory);

            if (pEntityInventoryProgress == null)
                continue;

            // A negative cap skips this check; an amount already at or over the cap needs no
            // notification.
            if (pEntityInventorySettings.m_nCap >= 0 && pEntityInventoryProgress.m_nAmount >= pEntityInventorySettings.m_nCap)
                continue;

            EntityInventoryNeedUpdate pEntityInventoryNeedUpdate = PlayerProgressManager.GetEntityInventoryNeedUpdate(eEntityInventory);

            if (pEntityInventoryNeedUpdate == null)
                continue;

            double secondsLeftUntilAvailable = 0;

            // First the wait for the next unit: the rest of the current recharge if the last
            // recharge is within one period of now, a full period if it is older, and zero if it
            // is not before now.
            if (pEntityInventoryProgress.m_fLastRechargeUtcTime < pEntityInventoryNeedUpdate.m_fCurrentUtcTime)
            {
                if (pEntityInventoryProgress.m_fLastRechargeUtcTime + pEntityInventorySettings.m_fRechargeTime > pEntityInventoryNeedUpdate.m_fCurrentUtcTime)
                {
                    secondsLeftUntilAvailable = pEntityInventoryProgress.m_fLastRechargeUtcTime + pEntityInventorySettings.m_fRechargeTime - pEntityInventoryNeedUpdate.m_fCurrentUtcTime;
                }
                else
                {
                    secondsLeftUntilAvailable = pEntityInventorySettings.m_fRechargeTime;
                }
            }

            // Then one full period for each further unit: cap 5, amount 2, recharge 600, last 1000
            // and current 1200 give 400 plus 2 times 600, so 1600 seconds.
            secondsLeftUntilAvailable += (pEntityInventorySettings.m_nCap - (pEntityInventoryProgress.m_nAmount + 1)) * pEntityInventorySettings.m_fRechargeTime;

            // A total of zero or less means there is nothing to wait for.
            if (secondsLeftUntilAvailable <= 0)
                continue;

            string staminaType = (i == 0) ? "saga_stamina" : "tournament_stamina";
            string title = (i == 0) ? GlobalDataManager.TXT.NOTIF_SAGA_STAMINA_TITLE.str : GlobalDataManager.TXT.NOTIF_TOURNAMENT_STAMINA_TITLE.str;
            string message = (i == 0) ? GlobalDataManager.TXT.NOTIF_SAGA_STAMINA_BODY.str : GlobalDataManager.TXT.NOTIF_TOURNAMENT_STAMINA_BODY.str;

            LocalNotificationManager.Instance.ScheduleLocalNotification(
                GetNextNotificationId(CHANNEL_POOL_STAMINA_RESTORED),
                staminaType,
                secondsLeftUntilAvailable,
                title,
                message,
                false,
                ELocalNotificationRepeatInterval.MINUTE,
                true);
        }
    }
}
