/*
 * Help screen that assembles its example widgets from prefab instances, shows version and player
 * ID text, and can launch the first saga level as a tutorial. PreInitForPrefabInstance resolves
 * each widget once and is called from both Awake and OnEnable; its null and empty-list guards turn
 * later calls into checks only. OnEnable resets the score chest animation and goal display and
 * raises m_bEnabled, and the next Update consumes that flag. Init picks which panels are visible
 * from the screen the help was opened from, so it is called before the screen is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class HelpMenu : MenuScreen
{
    public Scrollbar m_pVerticalScrollbar;
    public GameObject m_pPanelGameplayTutorial;
    public GameObject m_pPanelSpace_1;
    public GameObject m_pPanelSeparate;
    public GameObject m_pPanelSpace_2;

    public Button m_pBtnPlayTutorial;

    public PrefabInstance m_pPrefParentScoreChestBar;
    private ScoreChestWidget m_pScoreChestBar;
    public PrefabInstance m_pPrefParentInfoGoal;
    private InfoGoalUI m_pInfoGoal;
    public PrefabInstance m_pPrefParentGate;
    private GameObject m_pGate;
    public PrefabInstance m_pPrefParentIngameHatFill;
    private GameObject m_pIngameHatFill;
    public PrefabInstance m_pPrefParentEpicChest;
    private ChestUI m_pEpicChest;
    public PrefabInstance m_pPrefParentFuelDrops;
    private GameObject m_pFuelDrops;

    public List<ButtonHelpHatProperties> m_arrHatsProperties;
    private List<ButtonHelpHat> m_arrHats = new List<ButtonHelpHat>();

    public ButtonHelpVariation m_pPrefButtonHelpVariation;    
    public List<ETutorialType> m_arrVariationTypes;
    public GameObject m_pParentVariations;
    private List<ButtonHelpVariation> m_arrVariations = new List<ButtonHelpVariation>();

    public PrefabInstance m_pPrefParentClassicChest;
    private ChestUI m_pClassicChest;

    /// <summary>
    /// Set by OnEnable and cleared by the first Update after it, so the work in Update runs once
    /// per enable.
    /// </summary>
    private bool m_bEnabled;

    public Text m_pTextVersion;
    public Text m_pTextPID;

    /// <summary>
    /// When opened from the classic or saga-maze pause screen, the gameplay-tutorial panel, its two
    /// spacers and its separator are hidden; from any other screen they are shown. MainMenu calls
    /// this with MENU_SCREEN_MAIN just before switching here.
    /// </summary>
    public void Init(EMenuScreenType prevScreen)
    {        
        if (prevScreen == EMenuScreenType.MENU_SCREEN_CLASSIC_PAUSE || prevScreen == EMenuScreenType.MENU_SCREEN_SAGA_MAZE_PAUSE)
        {
            m_pPanelGameplayTutorial.SetActive(false);
            m_pPanelSpace_1.SetActive(false);
            m_pPanelSeparate.SetActive(false);
            m_pPanelSpace_2.SetActive(false);
        }
        else
        {
            m_pPanelGameplayTutorial.SetActive(true);
            m_pPanelSpace_1.SetActive(true);
            m_pPanelSeparate.SetActive(true);
            m_pPanelSpace_2.SetActive(true);
        }

    }

    protected override void Awake()
    {
        base.Awake();
        
        PreInitForPrefabInstance();
    }

    private void OnEnable()
    {
        // Repeated here before the score chest bar and goal widget are used; fields that are
        // already resolved are left alone.
        PreInitForPrefabInstance();

        m_pScoreChestBar.SetAnimatorTrigger("ScoreChest2");        
        m_pInfoGoal.RefreshUI();
        m_bEnabled = true;
    }

    protected override void Update()
    {
        base.Update();
        // One-shot work deferred from OnEnable to the following Update: write the version and PID
        // texts, set the scrollbar value to 1, end the score chest animation, then clear the flag.
        if (m_bEnabled)
        {
            m_pTextVersion.text = GlobalDataManager.TXT.HELP_CLIENT_VERSION.str + " " + AppInfo.AppVersion;
            m_pTextPID.text = "PID: " + PlayerProgressManager.pPlayerInfoRMSData.m_nPID;
            m_pVerticalScrollbar.value = 1;
            m_pScoreChestBar.SetEndCurrentAnimation(); // if coming from game
            m_bEnabled = false;
        }

    }

    private void PreInitForPrefabInstance()
    {
        if (m_pPrefParentScoreChestBar != null
            && m_pScoreChestBar == null)
        {
            m_pScoreChestBar = m_pPrefParentScoreChestBar.GetObject().GetComponent<ScoreChestWidget>();
        }

        if (m_pPrefParentInfoGoal != null
            && m_pInfoGoal == null)
        {
            m_pInfoGoal = m_pPrefParentInfoGoal.GetObject().GetComponent<InfoGoalUI>();
            m_pInfoGoal.m_bFakeGoal = true;            
        }

        if (m_pPrefParentGate != null
            && m_pGate == null)
        {
            m_pGate = m_pPrefParentGate.GetObject();
        }

        if (m_pPrefParentIngameHatFill != null
            && m_pIngameHatFill == null)
        {
            m_pIngameHatFill = m_pPrefParentIngameHatFill.GetObject();
        }
               
        if (m_pPrefParentEpicChest != null
            && m_pEpicChest == null)
        {
            m_pEpicChest = m_pPrefParentEpicChest.GetObject().GetComponent<ChestUI>();
            m_pEpicChest.Init(EChestType.EPIC, -1);
        }

        if (m_pPrefParentFuelDrops != null
            && m_pFuelDrops == null)
        {
            m_pFuelDrops = m_pPrefParentFuelDrops.GetObject();
        }

        // Hat buttons are built only while m_arrHats is empty, so repeated calls add no
        // duplicates; each is initialised with its entry's type.
        if (m_arrHatsProperties != null
            && m_arrHatsProperties.Count > 0
            && m_arrHats.Count == 0)
        {
            for (int i = 0; i < m_arrHatsProperties.Count; ++i)
            {
                ButtonHelpHat btnHat = m_arrHatsProperties[i].m_pPrefParent.GetObject().GetComponent<ButtonHelpHat>();
                btnHat.Init(m_arrHatsProperties[i].m_eType);
                m_arrHats.Add(btnHat);
            }
        }
               
        // Unlike the other widgets, variation buttons are new instances of the prefab parented
        // under m_pParentVariations, one per entry in m_arrVariationTypes; the empty-list check
        // keeps a second call from cloning them again.
        if (m_arrVariations.Count == 0
            && m_pPrefButtonHelpVariation != null
            && m_arrVariationTypes != null
            && m_pParentVariations != null)
        {           
            for (int i = 0; i < m_arrVariationTypes.Count; ++i)
            {
                ButtonHelpVariation btnVariation = Instantiate(m_pPrefButtonHelpVariation, m_pParentVariations.transform);
                btnVariation.Init(m_arrVariationTypes[i]);
                m_arrVariations.Add(btnVariation);
            }
        }
        
        if (m_pPrefParentClassicChest != null
            && m_pClassicChest == null)
        {
            m_pClassicChest = m_pPrefParentClassicChest.GetObject().GetComponent<ChestUI>();
            m_pClassicChest.Init(EChestType.CLASSIC_TIER, -1);
        }

    }

    public void OnExitButtonClicked()
    {
        MenuManager.Instance.OnBack(false);
    }

    public void OnPlayTutorialButtonClicked()
    {
        // Starts saga level 0,0 directly: records it as the last clicked saga level, configures it
        // with the current screen as origin and original speed, starts it, then requests the
        // in-game screen. The level has to be set before StartLevel runs.
        SagaManager.Instance.SetSagaLastClickedLevelStateRMSData(0, 0);
        LogicsManager.Instance.SetLevelToPlay(MenuManager.Instance.GetCurrentScreenType(), EGameType.GAME_TYPE_SAGA, 0, 0, ESpeedDifficultyID.SPEED_ORIGINAL, 0);
        LogicsManager.Instance.StartLevel();
        MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_INGAME, false, true);
        // Also records the first-launch go-to-saga-level-1 tutorial entity as displayed.
        PlayerProgressManager.DoTutorialEntityDisplayed(ETutorialType.FIRST_LAUNCH_GO_TO_SAGA_LEVEL_1);
    }
}
