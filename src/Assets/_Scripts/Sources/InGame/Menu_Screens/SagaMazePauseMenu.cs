/*
 * Pause screen during a saga maze. Awake resolves the help button, sound toggle, goal widget,
 * score widget and chest bar from their prefab instances. OnEnable uses the last two to play score
 * animations. The buttons open the abandon popup, retry the level, resume, toggle sound or open
 * help, and dismissing the screen acts as resume.
 */
using UnityEngine;
using UnityEngine.UI;

public class SagaMazePauseMenu : MenuScreen
{
    public Properties_Button_Bg_Image_Centered_Properties m_pPropHelp;
    private Button_Bg_Image_Centered m_pBtnHelp;
    public Properties_Toggle_Bg_Image_Centered m_pPropSound;
    private Toggle_Bg_Image_Centered m_pBtnSound;

    public PrefabInstance m_pPrefParentInfoGoal;
    private InfoGoalUI m_pInfoGoalUI;

    public PrefabInstance m_pPrefParentScoreWidget;
    private ScoreResultsWidget m_pScoreWidget;

    public PrefabInstance m_pPrefParentScoreBar;
    private ScoreChestsBar m_pScoreChestBar;

    private bool m_bEnabled;

    protected override void Awake()
    {       
        base.Awake();

        PreInitForPrefabInstance();
    }
    
    void OnEnable()
    {
        MenuManager.Instance.RemoveLoading();

        m_bEnabled = true;

        // Depends on m_pScoreWidget having been resolved in Awake.
        m_pScoreWidget.SetAnimatorTrigger(ScoreResultsWidget.ETriggersAnim.Simple);

        int nIndexWord = Logics.s_pRoundStaticRMSData.nWorldID;
        int nIndexMaze = Logics.s_pRoundStaticRMSData.nGameID;

        // Negative world or game IDs skip the chest animation completely.
        if (nIndexWord >= 0 && nIndexMaze >= 0)
        {
            int nChestIndex = SagaManager.Instance.GetScoreChestIndex(nIndexWord, nIndexMaze, Logics.s_pRoundStaticRMSData.nTotalScore);

            // Chest indices 0 to 2 map to triggers ScoreChest1_Pause to ScoreChest3_Pause; index
            // 1, for example, gives "ScoreChest2_Pause". Any other index, including negative ones,
            // plays ScoreChestNone.
            if (nChestIndex >= 0 && nChestIndex <= 2)
            {
                m_pScoreChestBar.SetAnimatorTrigger("ScoreChest" + (1 + nChestIndex).ToString() + "_Pause");
            }
            else
            {
                m_pScoreChestBar.SetAnimatorTrigger ("ScoreChestNone");
            }
        }
    }

    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Each lookup runs only while its field is unset and its prefab reference is present, so
    /// repeated calls do nothing and missing references are skipped.
    /// </summary>
    private void PreInitForPrefabInstance()
    {
        // prefab is not loaded yet, so we need to init manually find help button
        if (m_pPropHelp != null && m_pBtnHelp == null && m_pPropHelp.m_pPrefParent != null)
        {
            m_pBtnHelp = m_pPropHelp.m_pPrefParent.GetObject(false).GetComponent<Button_Bg_Image_Centered>();
            m_pBtnHelp.Init(m_pPropHelp.m_pSpriteBg, m_pPropHelp.m_pSpriteImg, m_pPropHelp.m_pEvent, m_pPropHelp.m_pEventDisabled);
        }

        // prefab is not loaded yet, so we need to find sound toggle
        if (m_pPropSound != null && m_pBtnSound == null && m_pPropSound.m_pPrefParent != null)
        {
            m_pBtnSound = m_pPropSound.m_pPrefParent.GetObject(false).GetComponent<Toggle_Bg_Image_Centered>();
            m_pBtnSound.Init(m_pPropSound.m_pSpriteBg, m_pPropSound.m_pSpriteImg, m_pPropSound.m_pSpriteBgOff, m_pPropSound.m_pSpriteImgOff, m_pPropSound.m_pEvent, m_pPropSound.m_pEventDisabled);
        }

        // get Info Goal UI
        if (m_pPrefParentInfoGoal != null && m_pInfoGoalUI == null)
        {
            m_pInfoGoalUI = m_pPrefParentInfoGoal.GetObject(false).GetComponent<InfoGoalUI>();
        }

        // get Score Widget
        if (m_pPrefParentScoreWidget != null && m_pScoreWidget == null)
        {
            m_pScoreWidget = m_pPrefParentScoreWidget.GetObject(false).GetComponent<ScoreResultsWidget>();
        }

        // get ScoreChest Bar
        if (m_pPrefParentScoreBar != null && m_pScoreChestBar == null)
        {
            m_pScoreChestBar = m_pPrefParentScoreBar.GetObject(false).GetComponent<ScoreChestsBar>();
        }
    }

    public void OnExitButtonClicked()
    {
        MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_ABANDON_GAME, true, false);
    }

    /// <summary>
    /// Uses the same retry rule as the lose screen, but passes the pause screen type to the intro
    /// screen.
    /// </summary>
    public void OnRetryButtonClicked()
    {
        // BEWARE! If we load level from save under SAGA mode, then the retry button will restart the very same level!
        LogicsManager.Instance.DestroyLogicsObject();
        if (Logics.s_pRoundStaticRMSData.nWorldID == 0 && Logics.s_pRoundStaticRMSData.nGameID == 0)
        {
            LogicsManager.Instance.SetLevelToPlay(Logics.s_pRoundStaticRMSData.eMenuScreenStartToPlay, EGameType.GAME_TYPE_SAGA, 0, 0, ESpeedDifficultyID.SPEED_ORIGINAL, 0);
            LogicsManager.Instance.StartLevel(true);
            MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_INGAME, false, true);
        }
        else
        {
            MenuManager.Instance.GoToIntroScreen(Logics.s_pRoundStaticRMSData.nWorldID, Logics.s_pRoundStaticRMSData.nGameID, EMenuScreenType.MENU_SCREEN_SAGA_MAZE_PAUSE);
        }

    }

    public void OnResumeButtonClicked()
    {
        // Switches back to the in-game screen first, then resumes through the level manager only
        // if a logics object exists.
        MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_INGAME, false, true);

        if (LogicsManager.Instance != null && LogicsManager.Instance.GetLogics() != null)
        {
            LogicsManager.Instance.GetLogics().pLevelManager.TryResumeGame();
        }
    }

    public void OnSoundButtonClicked()
    {
        SpecificAudioManager.Instance.OnToggleSounds(false);
    }

    public void OnHelpButtonClicked()
    {
        // Passes the pause screen type to the help menu before opening it.
        MenuManager.Instance.Get_HelpMenu().Init(EMenuScreenType.MENU_SCREEN_SAGA_MAZE_PAUSE);
        MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_HELP, true, true);
    }

    public override void OnDismiss()
    {
        OnResumeButtonClicked();
    }
}
