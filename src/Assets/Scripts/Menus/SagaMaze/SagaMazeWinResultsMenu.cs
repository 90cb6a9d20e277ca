/*
 * Runs the win-results screen of a saga maze level as a state machine. After fade-in it plays the
 * goal info animation, the score count and the score chest bar fill, then waits for a press on the
 * earned chest, shows the single chest reward, and ends on the rewards recap with next and retry
 * buttons. States change on taps (OnPointerDown/OnPointerUp), on the SAGA_WIN_MENU_STATE and
 * OPEN_CHEST_STATE logic events, and on OnDismiss. m_iSkippingAnimation records how far the player
 * has tapped through the animations, and Update replays the tap handler while it is 1 or 2 so that
 * skipped stages chain forward. Round results and tutorial state are read from
 * Logics.s_pRoundStaticRMSData and PlayerProgressManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SagaMazeWinResultsMenu : MenuScreen, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// The declaration order matters: OnEventStateChanged casts an event integer straight to this
    /// enum, so NONE is 0, INFO_GOAL_ANIM is 1 and so on up to ALL_REWARDS_SCREEN at 8.
    /// </summary>
    public enum EState
    {
        NONE,
        INFO_GOAL_ANIM,
        SCORE_COUNT_ANIM,
        SCORE_CHESTS_FILL_ANIM,
        SCORE_CHESTS_SCREEN,
        SCORE_CHESTS_PRESS_ANIM,
        SCORE_CHESTS_RELEASE_ANIM,
        SINGLE_REWARD_SCREEN,
        ALL_REWARDS_SCREEN,
    }

    EState m_eState;

    public Button_Bg_Image_Centered m_pPrefBtnBgImgCentered;
    Button_Bg_Image_Centered m_pBtnBack;
    Button_Bg_Image_Centered m_pBtnRetry;

    public PrefabInstance m_pObjParentInfoGoal;
    InfoGoalUI m_pInfoGoal;

    public PrefabInstance m_pObjParentScoreWidget;
    ScoreResultsWidget m_pScoreWidget;

    public GameObject m_pObjPanelStopTap;
    public GameObject m_pObjPanelGray;

    public PrefabInstance m_pObjParentOpenChest;
    OpenChest m_pOpenChest;

    public PrefabInstance m_pPrefParentAllRewards;
    RewardsRecap m_pRewardsRecap;

    public PrefabInstance m_pParentPrefScoreChestBar;
    [HideInInspector]
    public ScoreChestsBar m_pScoreChestBar;
    /// <summary>
    /// The index of the score chest earned this round: -1 when there is none, and 0 to 2 select the
    /// first to third chest animations on the bar.
    /// </summary>
    int m_nScoreChestIndex = -1;

    UnityAction<EventData> m_aMenuStateListener;
    UnityAction<EventData> m_aOpenChestListener;

    /// <summary>
    /// The skip progress: 0 means no skip, 1 means the goal info animation was cut, 2 means the
    /// score count was cut, and 3 means the chest fill was cut too. It is reset to 0 on the reward
    /// screens and when leaving the menu.
    /// </summary>
    int m_iSkippingAnimation;

    protected override void Awake()
    {
        base.Awake();

        // Resolves the prefab components here so that m_pScoreChestBar is available to the hint
        // loop below.
        PreInitForPrefabInstance();

        m_aMenuStateListener = new UnityAction<EventData>(OnEventStateChanged);
        LogicEventManager.StartListening(LogicEventManager.GetEventName(ELogicEventType.SAGA_WIN_MENU_STATE), m_aMenuStateListener);

        m_aOpenChestListener = new UnityAction<EventData>(OnOpenChestStateChanged);
        LogicEventManager.StartListening(LogicEventManager.GetEventName(ELogicEventType.OPEN_CHEST_STATE), m_aOpenChestListener);

        // Finds the retry and back buttons by the name of the first persistent onClick method on
        // each navigation bar button, so renaming those handlers breaks the lookup.
        for (int i = 0; i < m_pNavigationBar.m_arrButtons.Count; ++i)
        {
            string sButtonFname = m_pNavigationBar.m_arrButtons[i].m_pOnClick.GetPersistentMethodName(0);
            if (sButtonFname == "OnReplayButtonClicked")
            {
                m_pBtnRetry = m_pNavigationBar.m_arrButtons[i];
            }
            else if (sButtonFname == "OnBackButton")
            {
                m_pBtnBack = m_pNavigationBar.m_arrButtons[i];
            }
        }

        // Insert correct target objects for hints
        foreach (HintWidgetProperties hint in m_arrHintWidgetsProperties)
        {
            switch (hint.m_eTutorialType)
            {
                case ETutorialType.SAGA_RESULTS_WIN_MENU_LEVEL1_SCORE_CHEST_HINT:
                    {
                        // Points the chest hint at the tap label of the chest earned this round.
                        // If no chest was earned, the hint keeps its existing reference object.
                        if (m_pScoreChestBar != null && Logics.s_pRoundStaticRMSData.pScoreChestResult != null && Logics.s_pRoundStaticRMSData.pScoreChestResult.m_nChestIndex >= 0)
                        {
                            hint.m_pReferenceObject = m_pScoreChestBar.m_arrScoreChestsInfo[Logics.s_pRoundStaticRMSData.pScoreChestResult.m_nChestIndex].m_pTxtTap.gameObject;
                        }
                        break;
                    }
                case ETutorialType.SAGA_RESULTS_WIN_MENU_LEVEL1_NEXT_BTN_HINT:
                case ETutorialType.SAGA_RESULTS_WIN_MENU_LEVEL2_NEXT_BTN_HINT:
                    {
                        if (m_pBtnBack != null)
                        {
                            hint.m_pReferenceObject = m_pBtnBack.gameObject;
                        }
                        break;
                    }
            }
        }
    }

    void OnEnable()
    {
        // Safe to repeat after Awake, because each slot is resolved only while its cached
        // component is still null.
        PreInitForPrefabInstance();

        // Entering NONE hides every panel. The sequence starts only when FadeIn moves to
        // INFO_GOAL_ANIM.
        SetState(EState.NONE);
    }

    /// <summary>
    /// Caches the component of each prefab instance slot the first time both the slot is assigned
    /// and the cache is empty. Later calls skip slots that are already resolved.
    /// </summary>
    void PreInitForPrefabInstance()
    {
        if (m_pParentPrefScoreChestBar != null && m_pScoreChestBar == null)
        {
            m_pScoreChestBar = m_pParentPrefScoreChestBar.GetObject(false).GetComponent<ScoreChestsBar>();
        }

        if (m_pObjParentInfoGoal != null && m_pInfoGoal == null)
        {
            m_pInfoGoal = m_pObjParentInfoGoal.GetObject(false).GetComponent<InfoGoalUI>();
        }

        if (m_pObjParentScoreWidget != null && m_pScoreWidget == null)
        {
            m_pScoreWidget = m_pObjParentScoreWidget.GetObject(false).GetComponent<ScoreResultsWidget>();
        }

        if (m_pObjParentOpenChest != null && m_pOpenChest == null)
        {
            m_pOpenChest = m_pObjParentOpenChest.GetObject(false).GetComponent<OpenChest>();
        }

        if (m_pPrefParentAllRewards != null && m_pRewardsRecap == null)
        {
            m_pRewardsRecap = m_pPrefParentAllRewards.GetObject(false).GetComponent<RewardsRecap>();
        }
    }

    public override void FadeIn()
    {
        base.FadeIn();

        SetState(EState.INFO_GOAL_ANIM);
    }

    protected override void Update()
    {
        base.Update();

        // With a value of 1 or 2, each frame acts as one more tap. For example, one tap during
        // INFO_GOAL_ANIM sets it to 1, and the following frames move to SCORE_COUNT_ANIM, cut it
        // (2), move to SCORE_CHESTS_FILL_ANIM, and cut that (3), at which point the loop stops.
        if (m_iSkippingAnimation > 0 && m_iSkippingAnimation < 3)
        {
            // If pressed the first time to skip animations
            OnPointerUp(null);
        }
    }

    void SetState(EState state)
    {
        m_eState = state;
        switch (m_eState)
        {
            case EState.NONE:
                {
                    HideAllPanels();
                    HideAllTutorialPanels();

                    // The chest bar is turned back on after HideAllPanels so that it stays visible
                    // through the animation states.
                    m_pScoreChestBar.gameObject.SetActive(true);
                    m_pObjPanelStopTap.SetActive(true);

                    m_nScoreChestIndex = -1;
                    // A missing chest result or a negative index leaves the index at -1, which
                    // later selects "ScoreChestNone" and skips the press animation.
                    if (Logics.s_pRoundStaticRMSData.pScoreChestResult != null && Logics.s_pRoundStaticRMSData.pScoreChestResult.m_nChestIndex >= 0)
                    {
                        m_nScoreChestIndex = Logics.s_pRoundStaticRMSData.pScoreChestResult.m_nChestIndex;
                    }
                    break;
                }
            case EState.INFO_GOAL_ANIM:
                {
                    // When this state is entered during a skip, the running goal animation is
                    // ended instead of being shown again.
                    if (m_iSkippingAnimation > 0)
                    {
                        m_pInfoGoal.EndCurrentAnimation();
                    }
                    else
                    {
                        m_pInfoGoal.gameObject.SetActive(true);
                    }
                    break;
                }
            case EState.SCORE_COUNT_ANIM:
                {
                    if (m_pScoreWidget != null)
                    {
                        // If the score count was already cut, this jumps straight to
                        // SCORE_CHESTS_SCREEN and bypasses the fill animation.
                        if (m_iSkippingAnimation < 2)
                        {
                            m_pScoreWidget.SetAnimatorTrigger(ScoreResultsWidget.ETriggersAnim.ScoreCountAnim);
                        }
                        else
                        {
                            SetState(EState.SCORE_CHESTS_SCREEN);
                        }
                    }
                    break;
                }
            case EState.SCORE_CHESTS_FILL_ANIM:
                {
                    if (m_iSkippingAnimation < 3)
                    {
                        // The trigger name is built from the index plus one. For example, index 1
                        // fires "ScoreChest2", and -1 fires "ScoreChestNone".
                        if (m_nScoreChestIndex >= 0 && m_nScoreChestIndex <= 2)
                        {
                            m_pScoreChestBar.SetAnimatorTrigger("ScoreChest" + (1 + m_nScoreChestIndex).ToString());
                        }
                        else
                        {
                            m_pScoreChestBar.SetAnimatorTrigger("ScoreChestNone");
                        }
                    }
                    else
                    {
                        SetState(EState.SCORE_CHESTS_SCREEN);
                    }
                    break;
                }
            case EState.SCORE_CHESTS_SCREEN:
                {
                    // Removes the panel that was enabled in NONE. OnPointerDown only reacts to
                    // chest bar presses in this state.
                    m_pObjPanelStopTap.SetActive(false);

                    // Hints
                    TryShowTutorialScoreChestHint();

                    break;
                }
            case EState.SCORE_CHESTS_PRESS_ANIM:
                {
                    // With no earned chest, no press animation plays, but the state still advances
                    // on pointer up.
                    if (m_nScoreChestIndex >= 0 && m_nScoreChestIndex <= 2)
                    {
                        m_pScoreChestBar.SetAnimatorTrigger("ScoreChest" + (1 + m_nScoreChestIndex).ToString() + "_Press");
                    }
                    break;
                }
            case EState.SCORE_CHESTS_RELEASE_ANIM:
                {
                    if (m_nScoreChestIndex >= 0 && m_nScoreChestIndex <= 2)
                    {
                        m_pScoreChestBar.SetAnimatorTrigger("ScoreChest" + (1 + m_nScoreChestIndex).ToString() + "_Release");
                    }
                    else
                    {
                        // With no earned chest, the release animation is skipped and the reward
                        // screen opens directly.
                        SetState(EState.SINGLE_REWARD_SCREEN);
                    }
                    break;
                }
            case EState.SINGLE_REWARD_SCREEN:
                {
                    HideAllTutorialPanels();
                    m_pObjParentOpenChest.gameObject.SetActive(true);
                    // Passes the chest index as it stands, which may be -1, together with the
                    // round's total rewards grouped by type.
                    m_pOpenChest.Init(EChestType.SCORE, m_nScoreChestIndex, Logics.s_pRoundStaticRMSData.arrTotalByTypeDropRewardsList);

                    SpecificAudioManager.Instance.StopScoreLoop();

                    m_iSkippingAnimation = 0;
                    break;
                }
            case EState.ALL_REWARDS_SCREEN:
                {
                    m_pObjParentOpenChest.gameObject.SetActive(false);
                    m_pScoreChestBar.gameObject.SetActive(false);

                    m_pRewardsRecap.gameObject.SetActive(true);
                    // The recap receives the same reward list that the chest view used.
                    m_pRewardsRecap.Init(Logics.s_pRoundStaticRMSData.arrTotalByTypeDropRewardsList);
                    LayoutGridCentered pLayoutGridCentered = m_pRewardsRecap.gameObject.GetComponent<LayoutGridCentered>();
                    if (pLayoutGridCentered != null)
                    {
                        // Forces a layout pass so that the entries just created by Init are
                        // arranged on the grid.
                        pLayoutGridCentered.TryRefreshLayout();
                    }

                    m_pBtnBack.gameObject.SetActive(true);
                    m_pBtnRetry.gameObject.SetActive(true);

                    SpecificAudioManager.Instance.PlayScoreLoop();

                    m_iSkippingAnimation = 0;

                    // Runs last so that a next-button hint can hide the retry button after it was
                    // shown just above.
                    TryShowTutorialNextBtnHint();
                    break;
                }
        }
    }

    /// <summary>
    /// The score chest bar and the recap are null-checked here. The other panels and both buttons
    /// must already be assigned.
    /// </summary>
    void HideAllPanels()
    {
        m_pObjPanelStopTap.SetActive(false);
        m_pInfoGoal.gameObject.SetActive(false);
        if (m_pScoreChestBar != null)
        {
            m_pScoreChestBar.gameObject.SetActive(false);
        }
        m_pObjParentOpenChest.gameObject.SetActive(false);
        if (m_pRewardsRecap != null)
        {
            m_pRewardsRecap.gameObject.SetActive(false);
        }
        m_pBtnBack.gameObject.SetActive(false);
        m_pBtnRetry.gameObject.SetActive(false);
    }

    /// <summary>
    /// Undoes the tutorial presentation: the grey overlay, the chest bar drawn on top, and any
    /// active hints.
    /// </summary>
    void HideAllTutorialPanels()
    {
        m_pObjPanelGray.SetActive(false);
        m_pScoreChestBar.DrawOnTop(false);
        HideAllTutorialHints();
    }

    #region Events

    private void OnEventStateChanged(EventData ev)
    {
        // The event integer maps to EState by declaration order. For example, 4 enters
        // SCORE_CHESTS_SCREEN.
        EState eState = (EState)ev.valueInt;
        SetState(eState);
    }

    private void OnOpenChestStateChanged(EventData ev)
    {
        // The event is ignored unless this menu is the current screen. Otherwise, any
        // OPEN_CHEST_STATE event moves to the recap, whatever its payload.
        if (MenuManager.Instance.GetCurrentScreenType() != m_eType)
            return;

        SetState(EState.ALL_REWARDS_SCREEN);
    }

    bool IsTutorialActive_ScoreChestHintLevel1()
    {
        // True only for world 0, game 0, and only while this tutorial entity is still active.
        if (Logics.s_pRoundStaticRMSData.nWorldID == 0 
            && Logics.s_pRoundStaticRMSData.nGameID == 0
            && PlayerProgressManager.IsTutorialEntityActive(ETutorialType.SAGA_RESULTS_WIN_MENU_LEVEL1_SCORE_CHEST_HINT))
        {
            return true;
        }
        return false;
    }

    bool IsTutorialActive_NextBtnHintLevel1()
    {
        if (Logics.s_pRoundStaticRMSData.nWorldID == 0
            && Logics.s_pRoundStaticRMSData.nGameID == 0
            && PlayerProgressManager.IsTutorialEntityActive(ETutorialType.SAGA_RESULTS_WIN_MENU_LEVEL1_NEXT_BTN_HINT))
        {
            return true;
        }
        return false;
    }

    bool IsTutorialActive_NextBtnHintLevel2()
    {
        // Same test as the other hints, but for world 0, game 1.
        if (Logics.s_pRoundStaticRMSData.nWorldID == 0
            && Logics.s_pRoundStaticRMSData.nGameID == 1
            && PlayerProgressManager.IsTutorialEntityActive(ETutorialType.SAGA_RESULTS_WIN_MENU_LEVEL2_NEXT_BTN_HINT))
        {
            return true;
        }
        return false;
    }

    void TryShowTutorialScoreChestHint()
    {
        if (IsTutorialActive_ScoreChestHintLevel1())
        {
            // Ensure that tablet is displayed, and fade out all other menus.
            m_pObjPanelGray.SetActive(true);
            // Draws the chest bar above the grey panel so that it is the only highlighted widget.
            m_pScoreChestBar.DrawOnTop(true);

            HideAllTutorialHints();

            ActivateHint(ETutorialType.SAGA_RESULTS_WIN_MENU_LEVEL1_SCORE_CHEST_HINT, true, -1, true);
            Statistics.OnEventTutorial(ETutorialType.SAGA_RESULTS_WIN_MENU_LEVEL1_SCORE_CHEST_HINT, true);
        }
    }

    void TryShowTutorialNextBtnHint()
    {
        if (IsTutorialActive_NextBtnHintLevel1() || IsTutorialActive_NextBtnHintLevel2())
        {
            // Get hint type to display
            ETutorialType eTutorialType = ETutorialType.SAGA_RESULTS_WIN_MENU_LEVEL1_NEXT_BTN_HINT;
            // When both next-button hints are active, the level 2 hint takes precedence.
            if (IsTutorialActive_NextBtnHintLevel2())
            {
                eTutorialType = ETutorialType.SAGA_RESULTS_WIN_MENU_LEVEL2_NEXT_BTN_HINT;
            }

            // Fade out all other menus, hide the replay button and draw the next button on top
            m_pObjPanelGray.SetActive(true);
            // Hiding retry leaves the next button as the only way forward while the hint is shown.
            m_pBtnRetry.gameObject.SetActive(false);
            m_pBtnBack.DrawOnTop(true);
            HideAllTutorialHints();

            ActivateHint(eTutorialType, true, -1, true);
        }
    }

    #endregion // Events

    #region Buttons

    /// <summary>
    /// Present to satisfy IPointerClickHandler. Presses and releases are handled in the two methods
    /// below.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        switch (m_eState)
        {
            case EState.SCORE_CHESTS_SCREEN:
                {
                    List<RaycastResult> raycastResults = new List<RaycastResult>();
                    // Starts the press only when the pointer hits the chest bar's own GameObject.
                    // A raycast that hits only one of its children does not match.
                    EventSystem.current.RaycastAll(eventData, raycastResults);
                    foreach (RaycastResult raycast in raycastResults)
                    {
                        if (raycast.gameObject == m_pScoreChestBar.gameObject)
                        {
                            SetState(EState.SCORE_CHESTS_PRESS_ANIM);
                            break;
                        }
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// The body never reads eventData, so Update and OnDismiss call it with null to act as a tap.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        switch (m_eState)
        {
            case EState.SCORE_CHESTS_PRESS_ANIM:
                {
                    // A release after a chest press always advances to the release state, whether
                    // or not a chest was earned.
                    SetState(EState.SCORE_CHESTS_RELEASE_ANIM);
                    break;
                }
            case EState.INFO_GOAL_ANIM:
                {
                    // The first tap only cuts the goal animation. The next call, whether a tap or
                    // the Update loop, advances to the score count.
                    if (m_iSkippingAnimation < 1)
                    {
                        ++m_iSkippingAnimation;
                        // Skip InfoGoalUI animation
                        m_pInfoGoal.EndCurrentAnimation();
                    }
                    else
                    {
                        SetState(EState.SCORE_COUNT_ANIM);
                    }
                    break;
                }
            case EState.SCORE_COUNT_ANIM:
                {
                    if (m_iSkippingAnimation < 2)
                    {
                        // Jumps straight to 2, so a tap that arrives here first still marks the
                        // goal stage as passed.
                        m_iSkippingAnimation = 2;
                        // Skip Score animation
                        m_pScoreWidget.EndCurrentAnimation();
                    }
                    else
                    {
                        SetState(EState.SCORE_CHESTS_FILL_ANIM);
                    }
                    break;
                }
            case EState.SCORE_CHESTS_FILL_ANIM:
                {
                    // Catches up on the stages that were not cut yet, so that a tap arriving first
                    // in the fill state also ends the earlier animations.
                    if (m_iSkippingAnimation < 2)
                    {
                        // Skip InfoGoalUI animation
                        m_pInfoGoal.EndCurrentAnimation();
                    }
                    if (m_iSkippingAnimation < 3)
                    {
                        m_pScoreWidget.EndCurrentAnimation();
                    }

                    // Setting 3 stops the Update loop from replaying taps.
                    m_iSkippingAnimation = 3;

                    // If pressed for the second time to skip animations
                    m_pScoreChestBar.SetEndCurrentAnimation();
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    public void OnReplayButtonClicked()
    {
        Statistics.OnEventSagaResultsRetryTap(true);

        // The round's logic object is destroyed before the intro screen is opened for the same
        // world and game, with this screen passed as the screen to come from.
        LogicsManager.Instance.DestroyLogicsObject();
        MenuManager.Instance.GoToIntroScreen(Logics.s_pRoundStaticRMSData.nWorldID, Logics.s_pRoundStaticRMSData.nGameID, EMenuScreenType.MENU_SCREEN_SAGA_MAZE_WIN_RESULTS);

        SpecificAudioManager.Instance.StopScoreLoop();

        m_iSkippingAnimation = 0;
    }

    public void OnBackButton()
    {
        // level2 hint
        if (IsTutorialActive_NextBtnHintLevel2())
        {
            PlayerProgressManager.DoTutorialEntityDisplayed(ETutorialType.SAGA_RESULTS_WIN_MENU_LEVEL2_NEXT_BTN_HINT);
        }

        Statistics.OnEventSagaResultsNextTap(true);

        PlayerProgressManager.ResetEntityInventoryAmountUpdateAll();

        SpecificAudioManager.Instance.StopScoreLoop();

        m_iSkippingAnimation = 0;

        // Returns to the help screen if the round was started from there. Otherwise it returns to
        // the saga screen.
        if (Logics.s_pRoundStaticRMSData.eMenuScreenStartToPlay == EMenuScreenType.MENU_SCREEN_HELP)
        {
            MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_HELP, false, true);
        }
        else
        {
            MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_SAGA, false, true);
        }
    }

    /// <summary>
    /// Maps a dismiss to the matching forward action for each state. States not listed, such as the
    /// chest press and release states, ignore it.
    /// </summary>
    public override void OnDismiss()
    {
        switch (m_eState)
        {
            case EState.ALL_REWARDS_SCREEN:
                {
                    OnBackButton();
                    break;
                }
            case EState.SINGLE_REWARD_SCREEN:
                {
                    // Forwards a null press to the chest view, just as if the player had tapped
                    // it.
                    m_pOpenChest.OnPointerDown(null);
                    break;
                }
            case EState.NONE:
            case EState.SCORE_CHESTS_SCREEN:
                {
                    // When the chest hint is showing, the first dismiss closes only the hint and
                    // keeps the player on the chest screen. A later dismiss leaves the menu.
                    if (!IsTutorialActive_ScoreChestHintLevel1())
                    {
                        OnBackButton();
                    }
                    else // Ignore hint
                    {
                        // We throw hint, and display back the table place without hint
                        PlayerProgressManager.DoTutorialEntityDisplayed(ETutorialType.SAGA_RESULTS_WIN_MENU_LEVEL1_SCORE_CHEST_HINT);
                        HideAllTutorialPanels();
                        HideAllTutorialHints();

                        // Re-enters the chest screen so that the stop-tap panel stays off and the
                        // hint check runs again after the entity has been marked as displayed.
                        SetState(EState.SCORE_CHESTS_SCREEN);
                    }
                    break;
                }
            case EState.INFO_GOAL_ANIM:
            case EState.SCORE_COUNT_ANIM:
            case EState.SCORE_CHESTS_FILL_ANIM:
                {
                    // During the animations, a dismiss behaves like a tap and skips them.
                    OnPointerUp(null);
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    #endregion // Buttons
}
