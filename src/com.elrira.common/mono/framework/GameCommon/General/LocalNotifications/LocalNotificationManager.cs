/*
 * Keeps a saved list of pending local notifications keyed by channel, each with an absolute due
 * time from an injected UTC clock, and hands them to the platform notification system only when
 * the app is paused or quits. While the game is in the foreground, Update drops or reschedules
 * entries about to fire, and a resume clears the list through LocalNotificationManager_Specific
 * and flags a native cancel for the next Update. Changes are written as JSON under the persistent
 * data path. SetTimeFunction and SetNotificationSaveVersion must be called before Init, which
 * loads the saved list and creates the Android backend.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class LocalNotificationManager : MonoBehaviour
{
	public bool showDebugLogs;

	/// <summary>
	/// Set in Awake and OnEnable and cleared in OnDisable and OnDestroy, so InstanceExists is false
	/// while the component is disabled.
	/// </summary>
	private static LocalNotificationManager s_instance = null;

	/// <summary>
	/// Lead time in seconds used by UpdateNotificationsList: with the default 5, an entry due at
	/// 1000 is handled in game once the clock reaches 995.
	/// </summary>
	[Tooltip("with how many seconds before the alarm will trigger we cancel it, if we are in the game")]
	public float timeRemoveAlarmBeforeTrigger = 5.0f;

	/// <summary>
	/// Returns current UTC time in seconds; every timeToShow and pauseTime uses this clock, and
	/// Init refuses to run while it is null.
	/// </summary>
	private GetTimeFunction UtcTime;

	private string notificationsSaveFileName { get { return Application.persistentDataPath + NOTIFICATIONS_SAVE_FILENAME; } }
	private const string NOTIFICATIONS_SAVE_FILENAME = "/local_notifications.dat";
	/// <summary>
	/// Compared with the version stored in the save file on load; a mismatch discards the saved
	/// entries.
	/// </summary>
	private int notificationSaveVersion;

	private LocalNotificationSystem m_notificationSystem;
	private List<NotificationData> m_notificationsList = new List<NotificationData>();
	private bool cancelAllNotifications;

	public delegate double GetTimeFunction();

	[Serializable]
	public class NotificationData
	{
		public int channel;
		/// <summary>
		/// Absolute due time on the UtcTime clock, not a delay.
		/// </summary>
		public double timeToShow;
		public string title;
		public string message;
		public string idEmiterObject;
		/// <summary>
		/// UtcTime at which the entry was paused, or -1.0 while running; any value above 0 counts
		/// as paused.
		/// </summary>
		public double pauseTime;
		public bool isRepeating;
		public ELocalNotificationRepeatInterval repeatingInterval;
		public bool hasSound;
	}

	[Serializable]
	public class NotificationsCache
	{
		public int version;
		public List<NotificationData> notificationsList;
	}

	/// <summary>
	/// Logs an error but still returns null when no component is registered.
	/// </summary>
	public static LocalNotificationManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				Debug.LogError("LocalNotificationManager not attached as an object component!");
			}

			return s_instance;
		}
	}

	public static bool InstanceExists
	{
		get { return (s_instance != null); }
	}

	public static void DebugLog(string sLog)
	{
		if (LocalNotificationManager.InstanceExists && LocalNotificationManager.Instance.showDebugLogs)
		{
			Debug.Log(sLog);
		}
	}

	public void SetNotificationSaveVersion(int version)
	{
		notificationSaveVersion = version;
	}

	private void Awake()
	{
		s_instance = this;
	}

	private void OnDestroy()
	{
		s_instance = null;
	}

	private void OnEnable()
	{
		s_instance = this;
	}

	private void OnDisable()
	{
		s_instance = null;
	}

	public void SetTimeFunction(GetTimeFunction utcTime)
	{
		UtcTime = utcTime;
	}

	/// <summary>
	/// Clears the singleton and stops if no time function was set, because loading and scheduling
	/// depend on it.
	/// </summary>
	public void Init()
	{
		if (UtcTime == null)
		{
			Debug.LogError(" Get time function should be set BEFORE starting the script.");
			s_instance = null;
			return;
		}

		// The loaded entries are not sent to the backend here; they are only sent on the next
		// pause.
		LoadNotificationsList();

		m_notificationSystem = new LocalNotificationSystem_Android();

		if (m_notificationSystem != null)
		{
			m_notificationSystem.Init();
		}
	}

	private void Update()
	{
		UpdateNotificationsList();

		if (cancelAllNotifications && m_notificationSystem != null)
		{
			m_notificationSystem.CancelAllScheduledNotifications();
			cancelAllNotifications = false;
		}
	}

	/// <summary>
	/// Replaces the first entry on the same channel, stores the due time as now plus the delay (now
	/// 10000 and time 86400 give timeToShow 96400), and saves.
	/// </summary>
	public void ScheduleLocalNotification(int channel, string idEmiterObject, double time, string title, string message, bool isRepeating = false, ELocalNotificationRepeatInterval repeatingInterval = ELocalNotificationRepeatInterval.MINUTE, bool hasSound = true)
	{
		for (var i = 0; i < m_notificationsList.Count; i++)
		{
			if (m_notificationsList[i].channel == channel)
			{
				m_notificationsList.RemoveAt(i);
				break;
			}
		}

		NotificationData notificationData = new NotificationData()
		{
			channel = channel,
			timeToShow = UtcTime() + time,
			title = title,
			message = message,
			isRepeating = isRepeating,
			repeatingInterval = repeatingInterval,
			hasSound = hasSound,
			idEmiterObject = idEmiterObject,
			pauseTime = -1.0
		};

		m_notificationsList.Add(notificationData);
		SaveNotificationsList();
	}

	/// <summary>
	/// Removes only the first entry on the channel and saves only if one was found.
	/// </summary>
	public void CancelScheduledNotification(int channel)
	{
		for (var i = 0; i < m_notificationsList.Count; i++)
		{
			if (m_notificationsList[i].channel == channel)
			{
				m_notificationsList.RemoveAt(i);
				SaveNotificationsList();
				break;
			}
		}
	}

	/// <summary>
	/// Marks every entry on the channel as paused at the current time and leaves already paused
	/// ones alone. Returns true only when something changed and saving was deferred, so batching
	/// callers know to save once themselves.
	/// </summary>
	public bool PauseScheduleNotification(int channel, bool shouldSave)
	{
		bool hasChanged = false;

		for (var i = 0; i < m_notificationsList.Count; i++)
		{
			if (m_notificationsList[i].channel == channel)
			{
				if (m_notificationsList[i].pauseTime > 0)
				{
					// this local notification was already paused
					DebugLog("PauseScheduleNotification(2): channel=" + channel + " was already paused");
				}
				else
				{
					m_notificationsList[i].pauseTime = UtcTime();
					hasChanged = true;

					DebugLog("LocalNotificationManager.PauseScheduleNotification: channel=" + channel);
				}
			}
		}

		if (hasChanged && shouldSave)
		{
			SaveNotificationsList();
		}

		return (hasChanged && !shouldSave);
	}

	/// <summary>
	/// An empty id matches every entry, and a null id throws on Length. Each match is paused by
	/// channel with saving deferred, and the file is written once at the end.
	/// </summary>
	public void PauseScheduleNotification(string idEmiterObject)
	{
		bool hasChanged = false;

		for (var i = 0; i < m_notificationsList.Count; i++)
		{
			if (idEmiterObject.Length <= 0 || m_notificationsList[i].idEmiterObject == idEmiterObject)
			{
				hasChanged |= PauseScheduleNotification(m_notificationsList[i].channel, false);
			}
		}

		if (hasChanged)
		{
			SaveNotificationsList();
		}
	}

	/// <summary>
	/// Shifts the due time by how long the entry was paused, then clears pauseTime: due 1000,
	/// paused at 900 and resumed at 950 gives due 1050. The return value follows the same
	/// deferred-save rule as PauseScheduleNotification.
	/// </summary>
	public bool UnpauseScheduleNotification(int channel, bool shouldSave)
	{
		bool hasChanged = false;

		for (var i = 0; i < m_notificationsList.Count; i++)
		{
			if (m_notificationsList[i].channel == channel &&
				m_notificationsList[i].pauseTime > 0)
			{
				double delay = UtcTime() - m_notificationsList[i].pauseTime;
				m_notificationsList[i].timeToShow += delay;
				m_notificationsList[i].pauseTime = -1.0;
				hasChanged = true;

				DebugLog("LocalNotificationManager.UnpauseScheduleNotification: channel=" + channel + " delay=" + delay);
			}
		}

		if (hasChanged && shouldSave)
		{
			SaveNotificationsList();
		}

		return (hasChanged && !shouldSave);
	}

	/// <summary>
	/// Same matching and single save as the string overload of PauseScheduleNotification.
	/// </summary>
	public void UnpauseScheduleNotification(string idEmiterObject)
	{
		bool hasChanged = false;

		for (var i = 0; i < m_notificationsList.Count; i++)
		{
			if (idEmiterObject.Length <= 0 || m_notificationsList[i].idEmiterObject == idEmiterObject)
			{
				hasChanged |= UnpauseScheduleNotification(m_notificationsList[i].channel, false);
			}
		}

		if (hasChanged)
		{
			SaveNotificationsList();
		}
	}

	/// <summary>
	/// Clears only the managed list; native alarms are cancelled separately through the
	/// cancelAllNotifications flag in Update.
	/// </summary>
	public void CancelAllScheduledNotifications()
	{
		m_notificationsList.Clear();
		SaveNotificationsList();
	}

	private void SendNotification(int channel, double time, string title, string message, bool isRepeating, ELocalNotificationRepeatInterval repeatingInterval = ELocalNotificationRepeatInterval.MINUTE, bool hasSound = true)
	{
		if (m_notificationSystem == null)
			return;

		m_notificationSystem.ScheduleLocalNotification(channel, time, title, message, isRepeating, repeatingInterval, hasSound);
	}

	private void CancelAllNotifications()
	{
		if (m_notificationSystem == null)
			return;

		m_notificationSystem.CancelAllScheduledNotifications();
	}

	private void UpdateNotificationsList()
	{
		bool hasChanged = false;

		// Walks backwards so RemoveAt does not skip the next entry. Running entries within
		// timeRemoveAlarmBeforeTrigger of their due time are treated as fired while the game is
		// open: repeating ones move forward one interval, and the others are dropped.
		for (var i = m_notificationsList.Count - 1; i >= 0; i--)
		{
			if (m_notificationsList[i].pauseTime <= 0 && UtcTime() >= m_notificationsList[i].timeToShow - timeRemoveAlarmBeforeTrigger)
			{
				if (m_notificationsList[i].isRepeating)
				{
					m_notificationsList[i].timeToShow += GetTimeFromRepeatingInterval(m_notificationsList[i].repeatingInterval);
				}
				else
				{
					m_notificationsList.RemoveAt(i);
				}

				hasChanged = true;
			}
		}

		if (hasChanged)
		{
			SaveNotificationsList();
		}
	}

	#region SAVE/LOAD

	/// <summary>
	/// Wraps the live list, not a copy, with the current save version and overwrites the file.
	/// </summary>
	private void SaveNotificationsList()
	{
		NotificationsCache notificationsCache = new NotificationsCache()
		{
			version = notificationSaveVersion,
			notificationsList = m_notificationsList
		};

		File.WriteAllText(notificationsSaveFileName, JsonUtility.ToJson(notificationsCache));
	}

	/// <summary>
	/// With no file, the list is left as it is. Otherwise it is cleared first, so malformed JSON
	/// (ArgumentException from JsonUtility), a version mismatch or a missing list leaves it empty.
	/// </summary>
	private void LoadNotificationsList()
	{
		if (File.Exists(notificationsSaveFileName))
		{
			m_notificationsList.Clear();

			NotificationsCache notificationsCache = null;

			try
			{
				notificationsCache = JsonUtility.FromJson<NotificationsCache>(File.ReadAllText(notificationsSaveFileName));
			}
			catch (ArgumentException)
			{
				notificationsCache = null;
			}

			if (notificationsCache != null && notificationsCache.version == notificationSaveVersion && notificationsCache.notificationsList != null)
			{
				m_notificationsList = notificationsCache.notificationsList;
			}
		}
	}

	#endregion

	/// <summary>
	/// Converts an interval to seconds, e.g. DAY gives 86400; an unhandled value logs an error and
	/// falls back to one minute.
	/// </summary>
	public double GetTimeFromRepeatingInterval(ELocalNotificationRepeatInterval repeatInterval)
	{
		switch (repeatInterval)
		{
			case ELocalNotificationRepeatInterval.MINUTE: return 60.0;
			case ELocalNotificationRepeatInterval.HOUR: return 60.0 * 60.0;
			case ELocalNotificationRepeatInterval.DAY: return 60.0 * 60.0 * 24.0;
			case ELocalNotificationRepeatInterval.WEEK: return 60.0 * 60.0 * 24.0 * 7.0;
		}

		Debug.LogError("LocalNotificationManager - repeatInterval " + repeatInterval + " is not treated!");
		return 60.0;
	}

	public void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			// Adds the game's reminders to the list before the loop, so they are sent together
			// with the existing entries.
			LocalNotificationManager_Specific.Instance.ScheduleAllNotifications();

			for (int i = 0; i < m_notificationsList.Count; i++)
			{
				// Paused entries are kept in the list but not sent.
				if (m_notificationsList[i].pauseTime > 0.0)
					continue;

				// The delay is the seconds remaining until the absolute due time.
				SendNotification(m_notificationsList[i].channel, m_notificationsList[i].timeToShow - UtcTime(), m_notificationsList[i].title, m_notificationsList[i].message, m_notificationsList[i].isRepeating, m_notificationsList[i].repeatingInterval, m_notificationsList[i].hasSound);
			}
		}
		else
		{
			// Clears the list now but defers the native cancel to the next Update through the
			// flag.
			LocalNotificationManager_Specific.Instance.CancelAllNotifications();
			cancelAllNotifications = true;
		}
	}

	void OnApplicationQuit()
	{
		// Quitting sends the same pending notifications as going to the background.
		OnApplicationPause(true);
	}

	public int GetNotificationListCount()
	{
		return m_notificationsList.Count;
	}

	public NotificationData GetNotificationData(int index)
	{
		return m_notificationsList[index];
	}
}
