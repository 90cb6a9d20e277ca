/*
 * Shows the results of a finished classic game through a small state machine in SetState. OnEnable
 * resets to NONE, which fills the stat texts and hides every panel, then chains straight to
 * CHESTS_RECEIVED or NO_CHEST depending on whether the round stored any tier chest results.
 * SINGLE_REWARD is entered through the public SetState and plays the chest opening. The
 * OPEN_CHEST_STATE logic event then moves the menu to ALL_REWARDS, which shows the recap and
 * brings back Retry and Home. Every state change is ignored unless this menu is the current
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ClassicResultsMenu : MenuScreen
{
    /// <summary>
    /// NONE is a transient entry state: SetState(NONE) always chains into NO_CHEST or
    /// CHESTS_RECEIVED.
    /// </summary>
    public enum EState
    {
        NONE,
        NO_CHEST,
        CHESTS_RECEIVED,
        SINGLE_REWARD,
        ALL_REWARDS
    }

    [HideInInspector]
    public EEndGameType m_eEndGameType = EEndGameType.LOSE; //Set after Losing/Winning a classic game

    public GameObject m_pPanelNoChest;
    public GameObject m_pPanelChestsWon;
    public GameObject m_pPanelAllRewardsRecap;

    public PrefabInstance m_pPrefParentOpenChest;
    private OpenChest m_pOpenChest;

    public Text m_pTxtStatPelletsEaten;
    public Text m_pTxtStatPowerPelletsEaten;
    public Text m_pTxtStatFruitsEaten;
    public Text m_pTxtStatGhostsEaten;

    public Text m_pTxtStageCompleted;

    public PrefabInstance m_pPrefParentChestForbidden;
    private GameObject m_pObjChestForbidden;

    public PrefabInstance m_pPrefParentChestsReceived;
    private GameObject m_pObjChestsReceived;

    public PrefabInstance m_pPrefParentScoreResultsWidget;
    private ScoreResultsWidget m_pScoreResultsWidget;

    public PrefabInstance m_pPrefParentRewardsRecap;
    private RewardsRecap m_pRewardsRecap;

    /// <summary>
    /// Last state accepted by SetState, read by OnDismiss to decide what dismissing does.
    /// </summary>
    private EState m_eState;

    /// <summary>
    /// Resolved in Awake from the navigation bar. A field stays null if no bar button is bound to
    /// the matching handler name.
    /// </summary>
    private Button_Bg_Image_Centered m_pBtnRetry;
    private Button_Bg_Image_Centered m_pBtnHome;

    UnityAction<EventData> m_aOpenChestListener;

    protected override void Awake()
    {
        base.Awake();

        m_aOpenChestListener = new UnityAction<EventData>(OnOpenChestStateChanged);
        // The subscription is made once in Awake, not in OnEnable, so the handler below must
        // filter out events that arrive while another screen is current.
        LogicEventManager.StartListening(LogicEventManager.GetEventName(ELogicEventType.OPEN_CHEST_STATE), m_aOpenChestListener);

        PreInitForPrefabInstance();

        // Buttons are matched by the name of the first persistent method on their click event.
        // Renaming OnButtonRetryClicked or OnButtonHomeClicked would leave the matching field
        // null.
        for (int i = 0; i < m_pNavigationBar.m_arrButtons.Count; i++)
        {
            string method = m_pNavigationBar.m_arrButtons[i].m_pOnClick.GetPersistentMethodName(0);
            if (method == "OnButtonRetryClicked")
            {
                m_pBtnRetry = m_pNavigationBar.m_arrButtons[i];
            }
            else if (method == "OnButtonHomeClicked")
            {
                m_pBtnHome = m_pNavigationBar.m_arrButtons[i];
            }
        }
    }

    private void OnOpenChestStateChanged(EventData ev)
    {
        // OPEN_CHEST_STATE is a shared event, so it only counts when this menu is the screen on
        // display.
        if (MenuManager.Instance.GetCurrentScreenType() != m_eType)
        {
            return;
        }

        SetState(EState.ALL_REWARDS);
    }

    private void PreInitForPrefabInstance()
    {
        if (m_pPrefParentChestForbidden != null && m_pObjChestForbidden == null)
        {
            m_pObjChestForbidden = m_pPrefParentChestForbidden.GetObject(false);
        }

        if (m_pPrefParentChestsReceived != null && m_pObjChestsReceived == null)
        {
            m_pObjChestsReceived = m_pPrefParentChestsReceived.GetObject(false);
        }

        if (m_pPrefParentRewardsRecap != null && m_pRewardsRecap == null)
        {
            m_pRewardsRecap = m_pPrefParentRewardsRecap.GetObject(false).GetComponent<RewardsRecap>();
        }

        if (m_pPrefParentScoreResultsWidget != null && m_pScoreResultsWidget == null)
        {
            m_pScoreResultsWidget = m_pPrefParentScoreResultsWidget.GetObject(false).GetComponent<ScoreResultsWidget>();
        }

        if (m_pPrefParentOpenChest != null && m_pOpenChest == null)
        {
            m_pOpenChest = m_pPrefParentOpenChest.GetObject(false).GetComponent<OpenChest>();
        }
    }

    private void OnEnable()
    {
        // Resolving again here picks up holders assigned after Awake. The null checks make a
        // repeat call do nothing.
        PreInitForPrefabInstance();
        SetState(EState.NONE);
    }

    public void SetState(EState state)
    {
        // When another screen is current, SetState is a no-op and m_eState keeps its old value.
        // OnEnable therefore works only if this menu is already the current screen when it is
        // enabled.
        if (MenuManager.Instance.GetCurrentScreenType() != m_eType)
        {
            return;
        }

        m_eState = state;

        switch (m_eState)
        {
            case EState.NONE:
                {
                    int nValue = Logics.gameplayStatsRMSData.m_nEatenPellets;
                    m_pTxtStatPelletsEaten.text = GlobalDataManager.TXT.STATISTIC_PELLETS_EATEN.str.Replace("$X$", nValue.ToString());

                    nValue = Logics.gameplayStatsRMSData.m_nEatenPowerPellets;
                    m_pTxtStatPowerPelletsEaten.text = GlobalDataManager.TXT.STATISTIC_POWER_PELLETS_EATEN.str.Replace("$X$", nValue.ToString());

                    nValue = Logics.gameplayStatsRMSData.m_nEatenFruits;
                    m_pTxtStatFruitsEaten.text = GlobalDataManager.TXT.STATISTIC_FRUITS_EATEN.str.Replace("$X$", nValue.ToString());

                    // The ghost total adds the four per-ghost counters, e.g. 2 + 1 + 0 + 3 = 6.
                    nValue = Logics.gameplayStatsRMSData.m_nEatenBlinkyGhosts + Logics.gameplayStatsRMSData.m_nEatenPinkyGhosts
                        + Logics.gameplayStatsRMSData.m_nEatenInkyGhosts + Logics.gameplayStatsRMSData.m_nEatenClydeGhosts;
                    m_pTxtStatGhostsEaten.text = GlobalDataManager.TXT.STATISTIC_GHOSTS_EATEN.str.Replace("$X$", nValue.ToString());

                    m_pPanelNoChest.SetActive(false);
                    m_pPanelChestsWon.SetActive(false);
                    m_pPanelAllRewardsRecap.SetActive(false);
                    // Every panel is hidden before the nested SetState call turns on the one that
                    // fits.
                    m_pPrefParentOpenChest.gameObject.SetActive(false);
                    // A null or empty chest result list leads to NO_CHEST. The nested call sets up
                    // its panels and returns here, so the score animation is triggered after the
                    // chosen panel is active.
                    if (Logics.s_pRoundStaticRMSData.m_arrClassicTierChestResult != null
                        && Logics.s_pRoundStaticRMSData.m_arrClassicTierChestResult.Count > 0)
                    {
                        SetState(EState.CHESTS_RECEIVED);
                    }
                    else
                    {
                        SetState(EState.NO_CHEST);
                    }
                    m_pScoreResultsWidget.SetAnimatorTrigger(ScoreResultsWidget.ETriggersAnim.ScoreCountAnim);
                }
                break;
            case EState.NO_CHEST:
                m_pBtnRetry.gameObject.SetActive(true);
                m_pBtnHome.gameObject.SetActive(true);
                m_pPanelNoChest.SetActive(true);
                break;
            case EState.CHESTS_RECEIVED:
                //Set state text depending on last result
                int nTierIdCompleted = Logics.s_pRoundStaticRMSData.m_arrClassicTierChestResult[Logics.s_pRoundStaticRMSData.m_arrClassicTierChestResult.Count - 1].m_nTierId;
                if (nTierIdCompleted >= 0 && nTierIdCompleted < GlobalDataManager.classicTiers.m_arrClassicTiersData.Count)
                {
                    string pattern = GlobalDataManager.TXT.STAGE_NO_COMPLETED.str;
                    m_pTxtStageCompleted.text = pattern.Replace("$X$", (1 + GlobalDataManager.classicTiers.m_arrClassicTiersData[nTierIdCompleted].m_nStageToComplete).ToString());
                }
                // Retry and Home stay hidden through the chest states until ALL_REWARDS shows them
                // again.
                m_pBtnRetry.gameObject.SetActive(false);
                m_pBtnHome.gameObject.SetActive(false);
                m_pPanelChestsWon.SetActive(true);
            break;
                
            case EState.SINGLE_REWARD:
                m_pPanelChestsWon.SetActive(false);
                m_pPrefParentOpenChest.gameObject.SetActive(true);
                // The open-chest view gets the CLASSIC_TIER type, index -1 and the round's total
                // drop list.
                m_pOpenChest.Init(EChestType.CLASSIC_TIER, -1, Logics.s_pRoundStaticRMSData.arrTotalByTypeDropRewardsList);
                break;
            case EState.ALL_REWARDS:
                m_pBtnRetry.gameObject.SetActive(true);
                m_pBtnHome.gameObject.SetActive(true);
                m_pPrefParentOpenChest.gameObject.SetActive(false);
                // The recap is filled with the same total drop list before its panel is shown.
                m_pRewardsRecap.Init(Logics.s_pRoundStaticRMSData.arrTotalByTypeDropRewardsList);
                m_pPanelAllRewardsRecap.SetActive(true);
            break;
        }
    }

    public void OnButtonRetryClicked()
    {
        // The statistic records whether the game that just ended was won.
        Statistics.OnEventClassicResultsRetryTap(m_eEndGameType == EEndGameType.WIN);

        LogicsManager.Instance.DestroyLogicsObject();

        // The score loop sound is stopped before leaving, since this screen does not stop it
        // anywhere else.
        SpecificAudioManager.Instance.StopScoreLoop();

        MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_CLASSIC_INTRO, false/*resume possible screens*/, true/*bAddPreviousScreen*/);
    }

    public void OnButtonHomeClicked()
    {
        Statistics.OnEventClassicResultsHomeButtonTap(m_eEndGameType == EEndGameType.WIN);

        SpecificAudioManager.Instance.StopScoreLoop();

        MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_MAIN, false/*resume possible screens*/, true/*bAddPreviousScreen*/);
    }

    public override void OnDismiss()
    {
        //Allow to dismiss from results
        if (m_eState == EState.NO_CHEST || m_eState == EState.ALL_REWARDS)
        {
            OnButtonHomeClicked();
        }
        else if (m_eState == EState.SINGLE_REWARD)
        {
            // In SINGLE_REWARD, a dismiss is passed to the chest as a pointer-down with no event
            // data.
            m_pOpenChest.OnPointerDown(null);
        }
    }
}
