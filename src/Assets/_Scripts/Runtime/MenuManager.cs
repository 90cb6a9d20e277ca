/*
 * Keeps one MenuManager reachable through Instance and builds every menu screen at startup. Awake
 * instantiates each screen prefab under the canvas, keyed by its type. Navigation runs on a stack
 * of screen types. SetNextScreen and OnBack only queue transitions. Update applies one queued
 * transition at a time, and only while m_NextTrans is null, so a screen that fades in holds the
 * queue until FadeIn clears it. Pause, focus and quit events save progress or refresh player data.
 * Overlay panels block touches or show loading, each moved to last sibling so it draws over the
 * screens.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// Set at the end of Awake's setup, so reads before that return null; a second MenuManager's
    /// Awake would replace it.
    /// </summary>
    private static MenuManager s_instance = null;

    /// <summary>
    /// Starts at zero, so the first Update always sees a size change and fires SCREEN_SIZE_CHANGED
    /// once.
    /// </summary>
    Vector2 m_pScreenSize = new Vector2(0.0f, 0.0f);

    public Canvas m_Canvas;
    public GameObject m_BgForFade;
    public FPSCounter fpsCounter;
    public GameObject m_pPanelStopTouchObjectSelected;
    public GameObject m_pPanelStopTouchSimple;
    public GameObject m_pPanelLoading;
    /// <summary>
    /// Null entries are skipped; two prefabs with the same m_eType would make Dictionary.Add throw
    /// in Awake.
    /// </summary>
    public List<MenuScreen> m_arrScreenPrefabs;

    /// <summary>
    /// The last element is the current screen; lower entries stay listed, and may still be visible,
    /// until back navigation or a stack reset removes them.
    /// </summary>
    List<EMenuScreenType> m_ScreensStack = new List<EMenuScreenType>();
    Dictionary<EMenuScreenType, MenuScreen> m_arrScreens = new Dictionary<EMenuScreenType, MenuScreen>();

    bool m_bFirstInit = true;

    /// <summary>
    /// Set only by the first SelectObj call; while non-null, further selections are ignored.
    /// </summary>
    GameObject m_pObjSelected = null;

    [HideInInspector]
    public MenuScreenTransition m_NextTrans = null;
    /// <summary>
    /// First-in, first-out queue of requested transitions.
    /// </summary>
    List<MenuScreenTransition> m_MenuScreenTransitionList = new List<MenuScreenTransition>();

    /// <summary>
    /// Keeps pause handling from saving or requesting data before Awake has loaded progress with
    /// LoadRMS.
    /// </summary>
    bool m_bAwaked = false;

    //--------------------------------------------------------------------------------------------------------------------
    public static MenuManager Instance
    {
        // Returns null, after logging, when no MenuManager has finished Awake.
        get
        {
            if (s_instance == null)
            {
                Debug.Log("--- MenuManager instance is null - and someone is trying to access it ---");
            }

            return s_instance;
        }
    }

    //--------------------------------------------------------------------------------------------------------------------
    void Awake()
    {
        // All overlay panels start hidden; they are shown later by StopTouch, SelectObj and
        // AddLoading.
        m_pPanelStopTouchObjectSelected.SetActive(false);
        m_pPanelStopTouchSimple.SetActive(false);
        m_pPanelLoading.SetActive(false);

        Input.multiTouchEnabled = false;

        Application.targetFrameRate = 60;

        Time.timeScale = 1.0f;

        // Progress is loaded before m_bAwaked is set, so a pause callback can only save data that
        // was loaded first.
        PlayerProgressManager.LoadRMS();

        m_bAwaked = true;

        RequestPlayer.GetPlayerFromServer();
        RequestEvent.m_bEnabled = true;

        s_instance = this;

        // Each screen is created as a child of the canvas; its own Awake runs here and caches its
        // Animator and bars.
        for (int i = 0; i < m_arrScreenPrefabs.Count; i++)
        {
            if (m_arrScreenPrefabs[i] != null)
            {
                MenuScreen pInstance = UnityEngine.Object.Instantiate(m_arrScreenPrefabs[i], m_Canvas.transform);				
				m_arrScreens.Add(m_arrScreenPrefabs[i].m_eType, pInstance);				
			}
        }

        // Every screen starts inactive; Start then queues the title screen.
        HideAllScreens();
    }

    //--------------------------------------------------------------------------------------------------------------------
    void OnApplicationFocus(bool hasFocus)
    {
        // Losing focus is handled as a pause and regaining it as a resume, so focus changes also
        // save progress or refresh the player.
        OnApplicationPause(!hasFocus);
    }

    /// <summary>
    /// Forwards the state to the active logics when present, then saves progress on pause and
    /// requests player data on resume.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (m_bAwaked)
        {
            if (LogicsManager.Instance != null && LogicsManager.Instance.GetLogics() != null)
            {
                LogicsManager.Instance.GetLogics().OnApplicationPause(pause);
            }

            if (pause == true)
            {
                PlayerProgressManager.SaveRMS();
            }
            else
            {
                RequestPlayer.GetPlayerFromServer();
            }
        }
    }

    void OnApplicationQuit()
    {
        // Quitting runs the pause path, so progress is saved on exit.
        OnApplicationPause(true);
    }

    //--------------------------------------------------------------------------------------------------------------------
    void Start()
    {
        // Debug info and FPS counter are hidden at start; this needs
        // DeviceGraphicsQuality.Instance to exist already.
        DeviceGraphicsQuality.Instance.m_pDeviceDebugInfo.gameObject.SetActive(false);
        fpsCounter.gameObject.SetActive(false);

        if (m_bFirstInit)
        {
            HideAllScreens();
            // keepScreensStack false clears the stack, so the title screen becomes the only entry
            // once Update applies it.
            SetNextScreen(EMenuScreenType.MENU_SCREEN_TITLE_SCREEN, false, true);
            m_bFirstInit = false;
        }
    }

    //--------------------------------------------------------------------------------------------------------------------
    public MenuScreen GetScreen(EMenuScreenType type)
    {
        // Gives null for any type with no instantiated screen.
        MenuScreen pScreen = null;
        m_arrScreens.TryGetValue(type, out pScreen);
        return pScreen;
    }

    void HideAllScreens()
    {   
        foreach (MenuScreen pScreenTmp in m_arrScreens.Values)
        {
            pScreenTmp.gameObject.SetActive(false);
        }
    }

    //--------------------------------------------------------------------------------------------------------------------
    // Navigation - SCREENS
    public void SetNextScreen(EMenuScreenType type, bool keepScreensStack = true, bool hidePrevScreen = false)
    {
        // Nothing changes yet; the screen switches on a later Update, after earlier queued
        // transitions.
        MenuScreenTransition pTransition = new MenuScreenTransition(type, false, keepScreensStack, hidePrevScreen, false);
        m_MenuScreenTransitionList.Add(pTransition);
    }

    public void OnBack(bool withoutFade = false)
    {
        // A back request; withoutFade makes the revealed screen appear without playing its FadeIn
        // animation.
        MenuScreenTransition pTransition = new MenuScreenTransition(EMenuScreenType.MENU_SCREEN_NONE, true, true, false, withoutFade);
        m_MenuScreenTransitionList.Add(pTransition);
    }

    /// <summary>
    /// Applies the oldest queued transition. Back pops the top screen; forward pushes the requested
    /// one.
    /// </summary>
    void RefreshScreensTransition()
    {
        if (m_MenuScreenTransitionList.Count <= 0)
        {
            return;
        }

        // Taken from the front, so transitions apply in request order.
        m_NextTrans = m_MenuScreenTransitionList[0];
        m_MenuScreenTransitionList.RemoveAt(0);

        if (m_NextTrans.m_bBack == true)
        {
            // The top screen is hidden and popped first; this assumes the stack is not empty.
            MenuScreen pCurrentScreen = GetScreen(m_ScreensStack[m_ScreensStack.Count - 1]);
            pCurrentScreen.gameObject.SetActive(false);
            m_ScreensStack.RemoveAt(m_ScreensStack.Count - 1);

            // Removes every popup that is already hidden, anywhere in the stack. Example: [MAIN,
            // POPUP hidden, SAGA] after popping INTRO becomes [MAIN, SAGA], and SAGA is shown.
            int i = 0;
            while (i < m_ScreensStack.Count)
            {
                if (GetScreen(m_ScreensStack[i]).m_bIsPopup == true && !GetScreen(m_ScreensStack[i]).gameObject.activeSelf)
                {
                    m_ScreensStack.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }

            // If nothing is left, the main screen is queued with a cleared stack; m_NextTrans is
            // reset so Update can apply it.
            if (m_ScreensStack.Count <= 0)
            {
                Debug.LogError(" MenuManager - ERROR - ONBACK - screen not found");
                m_NextTrans = null;
                SetNextScreen(EMenuScreenType.MENU_SCREEN_MAIN, false, false);
                return;
            }

            MenuScreen pNextScreen = GetScreen(m_ScreensStack[m_ScreensStack.Count - 1]);
            // The revealed screen is reactivated, because a forward move with hidePrev may have
            // hidden it.
            pNextScreen.RestorePage();

            // Without a fade, m_NextTrans is cleared now. Otherwise it stays set, holding the
            // queue, until the screen's FadeIn clears it.
            if (m_NextTrans.m_bWithoutFade == true || pNextScreen.m_ScreenAnimator == null)
            {
                m_NextTrans = null;
            }
            else
            {
                // Turning the Animator off and on resets it, so the FadeIn trigger starts from the
                // default state.
                pNextScreen.m_ScreenAnimator.enabled = false;
                pNextScreen.m_ScreenAnimator.enabled = true;
                pNextScreen.m_ScreenAnimator.SetTrigger("FadeIn");
            }
        }
        else
        {
            // Without keepStack, all screens are hidden and the stack is emptied before the push.
            if (m_NextTrans.m_bKeepStack == false)
            {
                HideAllScreens();

                m_ScreensStack.Clear();
            }

            // A request for the screen already on top is dropped, so the same screen is never
            // stacked twice in a row.
            if (m_ScreensStack.Count > 0 && m_ScreensStack[m_ScreensStack.Count - 1] == m_NextTrans.m_eScreen)
            {
                Debug.LogError("MenuManager - ERROR - Next screen same as current - will not set next screen");
                m_NextTrans = null;
                return;
            }

            // hidePrev hides every screen in the stack, not only the top one; tutorial hints are
            // hidden on all of them either way.
            for (int i = 0; i < m_ScreensStack.Count; i++)
            {
                if (m_NextTrans.m_bHidePrev == true)
                {
                    GetScreen(m_ScreensStack[i]).gameObject.SetActive(false);
                }

                GetScreen(m_ScreensStack[i]).HideAllTutorialHints();
            }
                
            m_ScreensStack.Add(m_NextTrans.m_eScreen);

            GetScreen(m_NextTrans.m_eScreen).gameObject.SetActive(true);
            // Last sibling under the canvas, so the new screen draws above the others.
            GetScreen(m_NextTrans.m_eScreen).gameObject.transform.SetAsLastSibling();

            if (m_NextTrans.m_bWithoutFade == true || GetScreen(m_NextTrans.m_eScreen).m_ScreenAnimator == null)
            {
                m_NextTrans = null;
            }
            else
            {
                GetScreen(m_NextTrans.m_eScreen).m_ScreenAnimator.enabled = false;
                GetScreen(m_NextTrans.m_eScreen).m_ScreenAnimator.enabled = true;
                GetScreen(m_NextTrans.m_eScreen).m_ScreenAnimator.SetTrigger("FadeIn");
            }
        }

        // Keeps the FPS text drawn above whichever screen was just shown.
        fpsCounter.UI_Text.transform.SetAsLastSibling();
    }

    //--------------------------------------------------------------------------------------------------------------------
    void Update()
    {
        //for editor
        if (m_pScreenSize.x != Screen.width || m_pScreenSize.y != Screen.height)
        {
            // Compared each frame, so any resolution change, including an editor window resize,
            // fires the event once.
            m_pScreenSize = new Vector2(Screen.width, Screen.height);

            LogicEventManager.TriggerEvent(LogicEventManager.GetEventName(ELogicEventType.SCREEN_SIZE_CHANGED));
        }

        // A queued transition waits until the current one has finished.
        if (m_NextTrans == null)
        {
            if (m_MenuScreenTransitionList.Count > 0)
            {
                RefreshScreensTransition();
            }
        }
    }

    //--------------------------------------------------------------------------------------------------------------------
    private void SetScreenVisible(EMenuScreenType type, bool visible)
    {
        GetScreen(type).gameObject.SetActive(visible);
    }

    /// <summary>
    /// Sets the saga level first, then picks the transition from the calling screen. From SAGA the
    /// stack is kept and the saga screen hidden, so back returns to it. From pause or results
    /// screens the stack is reset. Any other source sets the level without changing screens.
    /// </summary>
    public void GoToIntroScreen(int worldIndex, int sagaMazeIndex, EMenuScreenType eFromMenuScreenType)
    {
        LogicsManager.Instance.SetLevelToPlay(eFromMenuScreenType, EGameType.GAME_TYPE_SAGA, worldIndex, sagaMazeIndex, ESpeedDifficultyID.SPEED_ORIGINAL, 0);

        switch (eFromMenuScreenType)
        {
            case EMenuScreenType.MENU_SCREEN_SAGA:
            {
                SetNextScreen(EMenuScreenType.MENU_SCREEN_SAGA_MAZE_INTRO, true, true);
            }
            break;

            case EMenuScreenType.MENU_SCREEN_SAGA_MAZE_PAUSE:   
            case EMenuScreenType.MENU_SCREEN_SAGA_MAZE_WIN_RESULTS:
            case EMenuScreenType.MENU_SCREEN_SAGA_MAZE_LOSE_RESULTS:
            {
                SetNextScreen(EMenuScreenType.MENU_SCREEN_SAGA_MAZE_INTRO, false, false);
            }
            break;

            case EMenuScreenType.MENU_SCREEN_CLASSIC_RESULTS:
            case EMenuScreenType.MENU_SCREEN_CLASSIC_PAUSE:   
            {
                SetNextScreen(EMenuScreenType.MENU_SCREEN_CLASSIC_INTRO, false, false);
            }
            break;
        }
    }

    /// <summary>
    /// Gives MENU_SCREEN_NONE when the stack is empty.
    /// </summary>
    public EMenuScreenType GetCurrentScreenType()
    {
        if (m_ScreensStack.Count >= 1)
            return m_ScreensStack[m_ScreensStack.Count - 1];

        return EMenuScreenType.MENU_SCREEN_NONE;
    }

    //--------------------------------------------------------------------------------------------------------------------
    // SCREENS
    public MainMenu Get_MainMenu()
    {
        // Each getter casts the registered screen: null if that type was never instantiated,
        // InvalidCastException if its component is another class.
        return (MainMenu)GetScreen(EMenuScreenType.MENU_SCREEN_MAIN);
    }

    public SagaMenu Get_SagaMenu()
    {
        return (SagaMenu)GetScreen(EMenuScreenType.MENU_SCREEN_SAGA);
    }

    public SagaMazeIntroMenu Get_SagaMazeIntroMenu()
    {
        return (SagaMazeIntroMenu)GetScreen(EMenuScreenType.MENU_SCREEN_SAGA_MAZE_INTRO);
    }

    public GameScreenMenu Get_GameScreenMenu()
    {
        return (GameScreenMenu)GetScreen(EMenuScreenType.MENU_SCREEN_INGAME);
    }

    public HatPopupMenu Get_HatPopupMenu()
    {
        return (HatPopupMenu)GetScreen(EMenuScreenType.MENU_POPUP_HAT_INTRO);
    }

    public FreeChestPopupMenu Get_FreeChestPopupMenu()
    {
        return (FreeChestPopupMenu)GetScreen(EMenuScreenType.MENU_POPUP_FREE_CHEST);
    }

    public SagaMazeWinResultsMenu Get_SagaMazeWinResultsMenu()
    {
        return (SagaMazeWinResultsMenu)GetScreen(EMenuScreenType.MENU_SCREEN_SAGA_MAZE_WIN_RESULTS);
    }

    public EpicChestInfoPopupMenu Get_EpicChestInfoPopupMenu()
    {
        return (EpicChestInfoPopupMenu)GetScreen(EMenuScreenType.MENU_POPUP_EPIC_CHEST_INFO);
    }

    public TutorialGameplayVariationPopupMenu Get_TutorialGameplayVariationPopupMenu()
    {
        return (TutorialGameplayVariationPopupMenu)GetScreen(EMenuScreenType.MENU_POPUP_TUTORIAL_GAMEPLAY_VARIATION);
    }
    public TutorialGameplayPopupMenu Get_TutorialGameplayPopupMenu()
    {
        return (TutorialGameplayPopupMenu)GetScreen(EMenuScreenType.MENU_POPUP_TUTORIAL_GAMEPLAY);
    }
    public TutorialSagaGatePopupMenu Get_TutorialSagaGatePopupMenu()
    {
        return (TutorialSagaGatePopupMenu)GetScreen(EMenuScreenType.MENU_POPUP_TUTORIAL_SAGA_GATE);
    }

    public QuartersPopupMenu Get_QuartersPopupMenu()
    {
        return (QuartersPopupMenu)GetScreen(EMenuScreenType.MENU_POPUP_QUARTERS);
    }

    public OutOfDiamondsPopupMenu Get_OutOfDiamondsPopupMenu()
    {
        return (OutOfDiamondsPopupMenu)GetScreen(EMenuScreenType.MENU_POPUP_OUT_OF_DIAMONDS);
    }

    public StaminaPopupMenu Get_DiamondsPopupMenu()
    {
        return (StaminaPopupMenu)GetScreen(EMenuScreenType.MENU_POPUP_DIAMONDS);
    }

    public ClassicResultsMenu Get_ClassicResultsMenu()
    {
        return (ClassicResultsMenu)GetScreen(EMenuScreenType.MENU_SCREEN_CLASSIC_RESULTS);
    }

    public HelpDropDownMenu Get_HelpDropDownMenu()
    {
        return (HelpDropDownMenu)GetScreen(EMenuScreenType.MENU_SCREEN_HELP);
    }

    public HelpMenu Get_HelpMenu()
    {
        return (HelpMenu)GetScreen(EMenuScreenType.MENU_SCREEN_HELP);
    }

    public HelpVariationPopup Get_HelpVariationPopupMenu()
    {
        return (HelpVariationPopup)GetScreen(EMenuScreenType.MENU_POPUP_HELP_VARIATION);
    }

    public ComingSoonPopupMenu Get_ComingSoonPopupMenu()
    {
        return (ComingSoonPopupMenu)GetScreen(EMenuScreenType.MENU_POPUP_COMING_SOON);
    }

    public SurveyPopupMenu Get_SurveyPopupMenu()
    {
        return (SurveyPopupMenu)GetScreen(EMenuScreenType.MENU_SURVEY_POPUP);
    }

    public OfflineMenu Get_OfflineMenu()
    {
        return (OfflineMenu)GetScreen(EMenuScreenType.MENU_OFFLINE);
    }

    //--------------------------------------------------------------------------------------------------------------------
    public void StopTouch()
    {
        // Moved to last sibling, so the blocking panel sits over every screen shown so far.
        m_pPanelStopTouchSimple.gameObject.SetActive(true);
        m_pPanelStopTouchSimple.transform.SetAsLastSibling();
    }

    /// <summary>
    /// A single call hides the panel, however many StopTouch calls came before.
    /// </summary>
    public void AllowTouch()
    {
        m_pPanelStopTouchSimple.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only the first selection counts; the panel also stops MenuInputController from treating
    /// Escape as back.
    /// </summary>
    public void SelectObj(GameObject obj)
    {
        if (m_pObjSelected == null)
        {
            m_pPanelStopTouchObjectSelected.SetActive(true);
            m_pPanelStopTouchObjectSelected.transform.SetAsLastSibling();
            m_pObjSelected = obj;
        }
    }

    /// <summary>
    /// Clears the selection even if nothing was selected.
    /// </summary>
    public void UnselectObj()
    {
        m_pPanelStopTouchObjectSelected.SetActive(false);
        m_pObjSelected = null;
    }

    public bool IsObjSelected()
    {
        return (m_pObjSelected != null);
    }

    /// <summary>
    /// Not counted, so one RemoveLoading hides the panel after any number of AddLoading calls.
    /// </summary>
    public void AddLoading()
    {
        m_pPanelLoading.SetActive(true);
        m_pPanelLoading.transform.SetAsLastSibling();
    }

    public void RemoveLoading()
    {
        m_pPanelLoading.SetActive(false);
    }
}
