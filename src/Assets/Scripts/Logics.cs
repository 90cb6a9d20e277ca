/*
 * Runs one gameplay session as a MonoBehaviour. Start loads the shared save record, resets the
 * tutorial hints when a tutorial starts fresh, then InitManagers creates the UI prefabs and starts
 * the managers in a fixed order. Update moves a three-step state forward: the first initialized
 * frame saves with the in-gameplay flag on, and only the frames after that run LevelManager.
 * Static members share one RMSGameplay record and one RoundStaticRMSData across instances. Pausing
 * or losing focus saves with the in-gameplay flag set, so LoadRoundDataFromRMS then reports true.
 */
using UnityEngine;

public class Logics : MonoBehaviour
{
    /// <summary>
    /// The states advance in order: NOT_INITIALIZED until Start finishes, INITIALIZED for the first
    /// Update, then ENABLE_UPDATE for every later frame.
    /// </summary>
    private enum EManagersHaveBeenInitializedType
    {
        TYPE_NOT_INITIALIZED,
        TYPE_INITIALIZED,
        TYPE_ENABLE_UPDATE
    };
    private EManagersHaveBeenInitializedType m_eManagersHaveBeenInitialized = EManagersHaveBeenInitializedType.TYPE_NOT_INITIALIZED;

    [Header("Gameplay Data Manager")]
    public GameplayDataManager m_pGameplayDataManager;

    [Header("Scripts for PacMan")]
    public PacMan pPacman;

    [Header("Scripts for UI GameObjects")]
    public GameplayUI pGameplayUI;
    public GameObject PrefabUILifes;
    public GameObject PrefabUIFruiys;
    public GameObject PrefabUIBackground;

    [HideInInspector]
    public UILifes pUILifes;
    [HideInInspector]
    public UIFruits pUIFruits;
    [HideInInspector]
    public UIBackground pUIBackground;
    [HideInInspector]
    public LevelManager pLevelManager;
    [HideInInspector]
    public GameplayInput pGameplayInput;
    [HideInInspector]
    public StageMaze pStageMaze;
    [HideInInspector]
    public GhostsManager pGhostsManager;
    [HideInInspector]
    public InteractiveManager pInteractiveManager;
    [HideInInspector]
    public ObjectPoolManager pObjectPoolManager;

    /// <summary>
    /// Created lazily by LoadRMS and shared by every Logics instance. The accessors below
    /// dereference it without loading, so IsInGameplay, ResetGameplaySave or Start must run first.
    /// </summary>
    private static RMSGameplay pRMSGameplay = null;

    //////////////////// ALL DATA - OFFLINE REASULT
#region OFFLINE RESULT
    public static RoundStaticRMSData s_pRoundStaticRMSData = new RoundStaticRMSData();
#endregion

    /////////////////// INITIALIZATION AND DEINITIALIZATION
#region INITIALIZATION AND DEINITIALIZATION
    void Awake ()
    {
        m_eManagersHaveBeenInitialized = EManagersHaveBeenInitializedType.TYPE_NOT_INITIALIZED;
        // The frame rate cap and normal time scale are set again for each new Logics instance.
        Application.targetFrameRate = 60;
        Time.timeScale = 1.0f;
    }

    public bool AreManagersInitialized()
    {
        return (m_eManagersHaveBeenInitialized != EManagersHaveBeenInitializedType.TYPE_NOT_INITIALIZED);
    }

    //--------------------------------------

    public static bool IsInGameplay()
    {
        if (pRMSGameplay == null)
        {
            LoadRMS();
        }
        return pRMSGameplay.pRMSData.IS_IN_GAMEPLAY;
    }

    public static bool LoadRoundDataFromRMS()
    {
        // Both must be true: the save says a game was in progress, and the round data was marked
        // for loading when it was saved.
        return IsInGameplay() && s_pRoundStaticRMSData.bLoadRoundDataFromRMS;
    }

    /// <summary>
    /// Passing true replaces the round data with a fresh object, which drops stats, chest results
    /// and reward totals. This has to happen before SaveRMS, because SaveRMS writes the load flag
    /// onto whichever object is current.
    /// </summary>
    public static void ResetGameplaySave(bool bResetRoundStaticRMSData = false)
    {
        if (pRMSGameplay == null)
        {
            LoadRMS();
        }

        if (bResetRoundStaticRMSData)
        {
            s_pRoundStaticRMSData = new RoundStaticRMSData();
        }

        SaveRMS(false);
    }

    private static void LoadRMS()
    {
        if (pRMSGameplay == null)
        {
            pRMSGameplay = new RMSGameplay();
            pRMSGameplay.Load();
        }
    }

    /// <summary>
    /// Does nothing until the record has been loaded. It always writes the same value to the saved
    /// in-gameplay flag and to the round data's load flag.
    /// </summary>
    private static void SaveRMS(bool bInGame)
    {
        if (pRMSGameplay != null)
        {
            pRMSGameplay.pRMSData.IS_IN_GAMEPLAY = bInGame;
            s_pRoundStaticRMSData.bLoadRoundDataFromRMS = bInGame;

            pRMSGameplay.Save();
        }
    }

    public static LevelManagerRMSData GetLevelManagerRMSDataFromRMS() { return pRMSGameplay.pRMSData.m_pLevelManagerRMSData; }
    public static InteractiveManagerRMSData GetInteractiveManagerRMSDataFromRMS() { return pRMSGameplay.pRMSData.m_pInteractiveManagerRMSData; }
    public static PacManRMSData GetPacManRMSDataFromRMS() { return pRMSGameplay.pRMSData.m_pPacManRMSData; }
    public static GhostsManagerRMSData GetGhostsManagerRMSDataFromRMS() { return pRMSGameplay.pRMSData.m_pGhostsManagerRMSData; }

    void OnDestroy()
    {
    
    }

    void OnEnable()
    {
        
    }

    void OnDisable()
    {

    }

    void OnApplicationFocus(bool hasFocus)
    {
        // Losing focus is handled as a pause. Regaining focus calls OnApplicationPause(false),
        // which does nothing.
        OnApplicationPause(!hasFocus);
    }

    public void OnApplicationPause(bool pauseStatus)
    {
        // This only acts on a pause, and only once the managers have reached ENABLE_UPDATE, which
        // happens after the first initialized Update.
        if (pauseStatus && m_eManagersHaveBeenInitialized == EManagersHaveBeenInitializedType.TYPE_ENABLE_UPDATE)
        {
            if (LogicsManager.Instance.GetLogics().pLevelManager != null &&
                MenuManager.Instance.GetCurrentScreenType() == EMenuScreenType.MENU_SCREEN_INGAME)
            {
                // The pause menu opens when the game is not already paused. It also opens when it
                // is paused but the ready text is still showing; in that case the text is hidden
                // as well.
                if (LogicsManager.Instance.GetLogics().pLevelManager.IsGameInPause() == false ||
                    (LogicsManager.Instance.GetLogics().pLevelManager.textReady != null && LogicsManager.Instance.GetLogics().pLevelManager.textReady.crtState != TextReady.EStates.HIDDEN))
                {
                    LogicsManager.Instance.GetLogics().pLevelManager.StartGamePause();
                    if (LogicsManager.Instance.GetLogics().pLevelManager.textReady != null)
                    {
                        LogicsManager.Instance.GetLogics().pLevelManager.textReady.Hide();
                    }

                    // The game type picks the pause screen: saga games get the saga maze pause,
                    // and every other type gets the classic pause.
                    if (s_pRoundStaticRMSData.eGameType == EGameType.GAME_TYPE_SAGA)
                    {
                        MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_SAGA_MAZE_PAUSE, true, true);
                    }
                    else
                    {
                        MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_CLASSIC_PAUSE, true, true);
                    }

                    SpecificAudioManager.Instance.OnFromGameplayToMenu();
                }
            }
            // This save runs on every pause once managers are fully enabled, even when the current
            // screen is not the in-game one.
            SaveRMS(true);
        }
    }

    void OnApplicationQuit()
    {
        // Quitting takes the same path as a pause, so a fully initialized session is saved with
        // the in-gameplay flag on.
        OnApplicationPause(true);
    }

    void Start()
    {
        LoadRMS();

        // Special configuration for tutorial
        if (IsInGameplay() == true)
        {

        }
        else
        {
            // The tutorial hints are reset only when this is not a resumed game and the tutorial
            // starts at round 0.
            if (IsTutorialStage() == true && s_pRoundStaticRMSData.nRoundToStart == 0)
            {
                PlayerProgressManager.ResetTutorialEntity(ETutorialType.SAGA_LEVEL_1_V2_SWIPE_HINT);
                PlayerProgressManager.ResetTutorialEntity(ETutorialType.SAGA_LEVEL_1_V2_LOSE_LIFE_HINT);
                PlayerProgressManager.ResetTutorialEntity(ETutorialType.SAGA_LEVEL_1_V2_POWER_PELLET_HINT);
                PlayerProgressManager.ResetTutorialEntity(ETutorialType.SAGA_LEVEL_1_V2_EAT_ALL_HINT);
                PlayerProgressManager.ResetTutorialEntity(ETutorialType.SAGA_LEVEL_1_V2_FRUIT_HIGHLIGHT);
                PlayerProgressManager.ResetTutorialEntity(ETutorialType.SAGA_LEVEL_1_V2_TUNNELS_HIGHLIGHT);
                PlayerProgressManager.ResetTutorialEntity(ETutorialType.SAGA_LEVEL_1_V2_HAT_REACHED);
            }

            // Save data to RMS
            gameplayStatsRMSData.m_eUsedHat = s_pRoundStaticRMSData.eSelectedHatType;
        }

        // The state only becomes INITIALIZED after every manager has started, so the next Update
        // performs the first save.
        InitManagers();
        m_eManagersHaveBeenInitialized = EManagersHaveBeenInitializedType.TYPE_INITIALIZED;
    }

    /// <summary>
    /// A tutorial here means saga game type with world 0 and game 0.
    /// </summary>
    public static bool IsTutorialStage()
    {
        bool bIsTutorial = false;
        if(s_pRoundStaticRMSData != null &&
           s_pRoundStaticRMSData.eGameType == EGameType.GAME_TYPE_SAGA && 
           s_pRoundStaticRMSData.nWorldID == 0 && 
           s_pRoundStaticRMSData.nGameID == 0)
        {
            bIsTutorial = true;
        }
        return bIsTutorial;
    }

    public static GameplayStatsRMSData gameplayStatsRMSData { get { return s_pRoundStaticRMSData.pGameplayStatsRMSData; } }
#endregion

    /////////////////// INIT
#region INIT
    private void InitManagers()
    {
        // The UI prefabs are parented to this object's transform, so they are destroyed along with
        // the Logics object.
        pUIFruits = Instantiate(PrefabUIFruiys, transform).GetComponent<UIFruits>();
        pUILifes = Instantiate(PrefabUILifes, transform).GetComponent<UILifes>();
        pUIBackground = Instantiate(PrefabUIBackground, transform).GetComponent<UIBackground>();

        pObjectPoolManager = GetComponent<ObjectPoolManager>();

        pGameplayInput = GetComponent<GameplayInput>();
        pGameplayInput.MyStart();

        pLevelManager = GetComponent<LevelManager>();
        // Keep this order when adding managers: LevelManager gets MyAwake before the maze,
        // Pac-Man, ghosts and interactive objects start, and MyInit only after all of them and
        // GameplayUI.
        pLevelManager.MyAwake();

        pStageMaze = GetComponent<StageMaze>();
        pStageMaze.MyStart();

        // The field is overwritten with the clone, so from here pPacman refers to the instance and
        // no longer to the assigned prefab.
        pPacman = Instantiate(pPacman, transform).GetComponent<PacMan>();
        pPacman.MyStart();

        pGhostsManager = GetComponent<GhostsManager>();
        pGhostsManager.MyStart();

        pInteractiveManager = GetComponent<InteractiveManager>();
        pInteractiveManager.MyStart();

        pGameplayUI.MyStart();

        pLevelManager.MyInit();

        pUILifes.MyStart();
        pUIFruits.MyStart();
        pUIBackground.MyStart();
    }
#endregion

    /////////////////// UPDATE AND LATE UPDATE
#region UPDATE AND LATE UPDATE
    void Update ()
    {
        if (m_eManagersHaveBeenInitialized == EManagersHaveBeenInitializedType.TYPE_NOT_INITIALIZED)
        {
            // First frame, do nothing
            return;
        }
        // Input updates from the first initialized frame onward, one frame before LevelManager
        // starts updating.
        pGameplayInput.MyUpdate();

        if (m_eManagersHaveBeenInitialized == EManagersHaveBeenInitializedType.TYPE_INITIALIZED)
        {
            m_eManagersHaveBeenInitialized = EManagersHaveBeenInitializedType.TYPE_ENABLE_UPDATE;

            // Runs exactly once per instance, on the first frame after Start. From then on the
            // save reports that gameplay is in progress.
            SaveRMS(true);
        }
        else if(m_eManagersHaveBeenInitialized == EManagersHaveBeenInitializedType.TYPE_ENABLE_UPDATE)
        {
            pLevelManager.MyUpdate();
        }
    }

    /// <summary>
    /// While LevelManager reports a pause, the input late update is skipped entirely.
    /// </summary>
    private void LateUpdate()
    {
        if (m_eManagersHaveBeenInitialized == EManagersHaveBeenInitializedType.TYPE_NOT_INITIALIZED)
        {
            // First frame, do nothing
            return;
        }

        else if (pLevelManager.IsGameInPause() == true)
        {
            // Do nothing in Late
        }
        else
        {
            pGameplayInput.MyLateUpdate();
        }
    }
#endregion

    /// <summary>
    /// Returns null when LogicsManager currently holds no Logics instance.
    /// </summary>
    public static GameplayDataManager GetGameplayDataManager()
    {
        if (LogicsManager.Instance.GetLogics() == null)
        {
            return null;
        }
        return LogicsManager.Instance.GetLogics().m_pGameplayDataManager;
    }
}
