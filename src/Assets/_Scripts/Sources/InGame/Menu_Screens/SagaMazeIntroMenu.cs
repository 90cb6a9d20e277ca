/*
 * Shows the hat picker before a saga maze level starts. For world 0, game 1, while that maze is
 * not completed, it also runs a tutorial in three steps: goal, hat selection, then play. Awake
 * builds one HatIntroUI per serialized hat entry and finds the play button among the navigation
 * bar buttons. OnEnable disables play, clears the shown tutorial step and resets the hat
 * selection, and Update then shows whichever tutorial step is pending. Pressing play asks for one
 * saga stamina. The level itself is started from OntransactionAnimFinished once the STAMINA_SAGA
 * transaction animation ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SagaMazeIntroMenu : MenuScreen, IPointerClickHandler
{
	[SerializeField]
    public GameObject m_pObjHatsParent;
	[SerializeField]
    public List<HatIntro_Properties> m_arrHatProperties;
    /// <summary>
    /// Filled in Awake with one entry per m_arrHatProperties item, in the same order. Lookups by
    /// m_eType take the first match.
    /// </summary>
    private List<HatIntroUI> m_arrHatIntroUI = new List<HatIntroUI>();

    private UnityEngine.Events.UnityAction<EventData> m_aButtonHatSelectedListener;
	
	[Header("Info Goal Widget")]
    public PrefabInstance m_pPrefInstInfoGoal;
    private InfoGoalUI m_pInfoGoal;
    
    public GameObject m_pObjPanelGray;
    /// <summary>
    /// Set in Awake only if a navigation button's first persistent listener is OnPlayButtonClicked,
    /// so it can stay null; most uses check for that.
    /// </summary>
    private Button_Bg_Image_Centered m_pBtnPlay;
    /// <summary>
    /// The tutorial step currently on screen. NONE means nothing has been shown yet, so OnEnable
    /// and RestorePage reset it to make Update show the pending step again.
    /// </summary>
    private ETutorialType m_eSagaLevel2IntroTutorialType;

    [System.Serializable]
    public class HatIntro_Properties
    {
        public EHatType                 m_eHatType;
        public PrefabInstance           m_pObjParent;
    };

	/// <summary>
	/// Forwards a click anywhere on the screen to the play button, but only during the play step of
	/// the tutorial: goal and hat hints done, play hint still active. Otherwise no target is set
	/// and the method returns before raycasting.
	/// </summary>
	public void OnPointerClick(PointerEventData eventData)
    {
        Button_Bg_Image_Centered pButtonToClick = null;
        if (IsSagaLevel2IntroTutorialActive())
        {
            if (!PlayerProgressManager.IsTutorialEntityActive(ETutorialType.SAGA_LEVEL_2_INTRO_GOAL_HINT) && !PlayerProgressManager.IsTutorialEntityActive(ETutorialType.SAGA_LEVEL_2_INTRO_SELECT_HAT_HINT) && PlayerProgressManager.IsTutorialEntityActive(ETutorialType.SAGA_LEVEL_2_INTRO_PLAY_HINT))
            {
                pButtonToClick = m_pBtnPlay;
            }
        }

        if (pButtonToClick == null)
        {
            return;
        }

        var results = new List<RaycastResult>();
        // RaycastAll collects every UI hit under the pointer, not just the topmost one, so the
        // play button is found even when other objects lie above it.
        EventSystem.current.RaycastAll(eventData, results);
        foreach( RaycastResult result in results )
        {
            if ( result.gameObject == pButtonToClick.gameObject )
            {
                pButtonToClick.m_pOnClick.Invoke();
                // Stops after the first match so the play action runs at most once per click.
                break;
            }
        }
    }
	
    /// <summary>
    /// Unpresses every hat whose type differs from hatSelected. Entries of the selected type are
    /// left as they are.
    /// </summary>
    public void UnpressUnselectedHats(EHatType hatSelected)
    {
        for (int i = 0; i < m_arrHatIntroUI.Count; ++i)
        {
            if (m_arrHatIntroUI[i].m_eType != hatSelected)
            {
                m_arrHatIntroUI[i].Unpress();
            }
        }
    }

    /// <summary>
    /// True enables the play button. False sets DISABLED_INTERACTABLE, which
    /// OnPlayButtonDisabledClicked handles. Does nothing when no play button was found.
    /// </summary>
    public void SetPlayButtonInteractable(bool b)
    {
        if (m_pBtnPlay != null)
        {
            m_pBtnPlay.SetInteractable(b ? ButtonRelease.EState.ENABLED : ButtonRelease.EState.DISABLED_INTERACTABLE);
        }
    }

    private void RefreshButtonHatSelect(EventData ev)
    {
    }

    protected override void Awake()
    {
        base.Awake();

        m_aButtonHatSelectedListener = new UnityEngine.Events.UnityAction<EventData>(this.RefreshButtonHatSelect);
        // RefreshButtonHatSelect is the handler for BUTTON_HAT_INTRO_SELECTED and has an empty
        // body.
        LogicEventManager.StartListening(LogicEventManager.GetEventName(ELogicEventType.BUTTON_HAT_INTRO_SELECTED), m_aButtonHatSelectedListener);

        m_arrHatIntroUI.Clear();
        for (int i = 0; i < m_arrHatProperties.Count; ++i)
        {
            // Each hat widget is taken from its prefab instance object and initialised with its
            // configured hat type before being stored.
            HatIntroUI pHatIntroUI = m_arrHatProperties[i].m_pObjParent.GetObject(false).GetComponent<HatIntroUI>();
            pHatIntroUI.Init(m_arrHatProperties[i].m_eHatType, false, true);
            m_arrHatIntroUI.Add(pHatIntroUI);
        }

        // Runs after the hat list is built, because SetSelectedHatButton searches that list.
        // OnEnable repeats it each time the screen is shown.
        InitSelectedHatButton();

        // prefab is not loaded yet, so we start looking into the button directly
        for (int i = 0; i < m_pNavigationBar.m_arrButtons.Count; ++i)
        {
            // Reads the first persistent listener set on each button. If several buttons point to
            // OnPlayButtonClicked, the last one wins.
            string functionName = m_pNavigationBar.m_arrButtons[i].m_pOnClick.GetPersistentMethodName(0);

            if (functionName == "OnPlayButtonClicked")
            {
                m_pBtnPlay = m_pNavigationBar.m_arrButtons[i];
            }
        }
    }

    /// <summary>
    /// Looks up the goal widget on first use and caches it for later calls.
    /// </summary>
    private InfoGoalUI GetInfoGoalUI()
    {
        if (m_pInfoGoal == null)
        {
            m_pInfoGoal = m_pPrefInstInfoGoal.GetObject(false).GetComponent<InfoGoalUI>();
        }

        return m_pInfoGoal;
    }

    void OnEnable()
    {
        // Play starts disabled on every show. Clearing the step makes Update show the pending
        // tutorial hint again.
        SetPlayButtonInteractable(false);
        m_eSagaLevel2IntroTutorialType = ETutorialType.NONE;
        InitSelectedHatButton();
        RefreshUI();
    }

    protected override void Update()
    {
        base.Update();

        TryToShowSagaLevel2IntroTutorials();
    }
	
	/// <summary>
	/// Clears the round's selected hat first, then presses the first hat widget of the given type.
	/// When no widget has that type, nothing is pressed and the selection stays HAT_SELECTED_NONE.
	/// </summary>
	public void SetSelectedHatButton(EHatType hatType)
    {
        Logics.s_pRoundStaticRMSData.eSelectedHatType = EHatType.HAT_SELECTED_NONE;

        HatIntroUI pHatType = m_arrHatIntroUI.Find(x => x.m_eType == hatType);

        if (pHatType != null)
        {
            pHatType.Press(false);
        }
    }	

    /// <summary>
    /// With valid world and game IDs, asks whether this level unlocks a new hat. If it does,
    /// HAT_NONE is passed on; otherwise HAT_SELECTED_NONE is. Negative IDs keep HAT_NONE and take
    /// the second branch.
    /// </summary>
    private void InitSelectedHatButton()
    {
        EHatType eHatType = EHatType.HAT_NONE;

        if (Logics.s_pRoundStaticRMSData.nWorldID >= 0 && Logics.s_pRoundStaticRMSData.nGameID >= 0)
        {
            eHatType = GlobalDataManager.hats.SagaLevelUnlockingNewHat(Logics.s_pRoundStaticRMSData.nWorldID, Logics.s_pRoundStaticRMSData.nGameID);
        }

		if (eHatType != EHatType.HAT_NONE)
		{
			SetSelectedHatButton(EHatType.HAT_NONE);
		}
		else
		{
			SetSelectedHatButton(EHatType.HAT_SELECTED_NONE);
		}		
    }

	private void RefreshUI()
    {
        // Hides all tutorial highlighting before the hats redraw themselves.
        HideAlllHints();
        for (int i = 0; i < m_arrHatIntroUI.Count; ++i)
        {
            m_arrHatIntroUI[i].RefreshUI();
        }
    }

    /// <summary>
    /// Has three outcomes: with no hat chosen it opens the hat popup above the play button; when
    /// the stamina update returns non-zero the start proceeds; otherwise it opens the stamina
    /// popup. The LEVEL_START product type is reset on both failure paths.
    /// </summary>
    public void OnPlayButtonClicked()
    {
        Statistics.SetProductType(Statistics.EProductType.LEVEL_START);

        if (Logics.s_pRoundStaticRMSData.eSelectedHatType == EHatType.HAT_SELECTED_NONE)
        {
            Statistics.ResetProductType();
            MenuManager.Instance.Get_HatPopupMenu().SelectHatPopup(Logics.s_pRoundStaticRMSData.eSelectedHatType, EHatPopupType.TRY_TO_PLAY_WITHOUT_HAT_SELECTED, m_pBtnPlay.gameObject, FloatingText.EVerticalAlign.TOP);
            MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_HAT_INTRO, true, false);
        }
        else if(PlayerProgressManager.UpdateEntityInventoryAmount(EEntityInventory.STAMINA_SAGA, -1, false) != 0)
        {
            // Starting play completes the tutorial's final step.
            if (IsSagaLevel2IntroTutorialActive() && PlayerProgressManager.IsTutorialEntityActive(ETutorialType.SAGA_LEVEL_2_INTRO_PLAY_HINT))
            {
                HideAlllHints();
                PlayerProgressManager.DoTutorialEntityDisplayed(ETutorialType.SAGA_LEVEL_2_INTRO_PLAY_HINT);
            }

            Statistics.OnEventSagaLevelPlayTap();
        }
        else
        {
            Statistics.ResetProductType();
            MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_STAMINA, true, false);
        }
    }

    /// <summary>
    /// Only the STAMINA_SAGA animation starts the level. It uses one charge of the selected hat,
    /// fires an event named after that hat's inventory entity, then starts the level and switches
    /// to the in-game screen.
    /// </summary>
    public override void OntransactionAnimFinished(EEntityInventory eEntity)
    {
        base.OntransactionAnimFinished(eEntity);

        if (eEntity != EEntityInventory.STAMINA_SAGA)
        {
            return;
        }

        GlobalDataManager.hats.UseOneHatCharge(Logics.s_pRoundStaticRMSData.eSelectedHatType);
        Statistics.OnEventInventoryAll(true);
        PlayerProgressManager.ResetEntityInventoryAmountUpdateAll();
        string strName = GlobalDataManager.hats.GetHatEntityInventory(Logics.s_pRoundStaticRMSData.eSelectedHatType).ToString();
        LogicEventManager.TriggerEvent(strName);
        LogicsManager.Instance.StartLevel(true);
        MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_INGAME, false, true);
    }

    /// <summary>
    /// Handles taps on the disabled play button. It reacts only when no hat is chosen, showing the
    /// same popup as OnPlayButtonClicked without touching statistics.
    /// </summary>
    public void OnPlayButtonDisabledClicked()
    {
        if (Logics.s_pRoundStaticRMSData.eSelectedHatType == EHatType.HAT_SELECTED_NONE)
        {
            MenuManager.Instance.Get_HatPopupMenu().SelectHatPopup(Logics.s_pRoundStaticRMSData.eSelectedHatType, EHatPopupType.TRY_TO_PLAY_WITHOUT_HAT_SELECTED, m_pBtnPlay.gameObject, FloatingText.EVerticalAlign.TOP);
            MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_HAT_INTRO, true, false);  
        }
    }

    public void OnBackButton()
    {
        MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_SAGA, false, true);
    }

	/// <summary>
	/// Undoes everything the tutorial steps switch on: the gray panel, hint widgets, and the
	/// draw-on-top state of the goal widget, play button and every hat.
	/// </summary>
	public void HideAlllHints()
    {
        m_pObjPanelGray.SetActive(false);
        HideAllTutorialHints();
        GetInfoGoalUI().DrawOnTop(false);
        
        if (m_pBtnPlay != null)
        {
            m_pBtnPlay.DrawOnTop(false);
        }

        for (int i = 0; i < m_arrHatIntroUI.Count; ++i)
        {
            m_arrHatIntroUI[i].DrawOnTop(false);
        }
    }

    public bool IsSagaLevel2IntroTutorialActive()
    {
        if (Logics.s_pRoundStaticRMSData.nWorldID == 0 && Logics.s_pRoundStaticRMSData.nGameID == 1 && !SagaManager.Instance.IsMazeCompleted(0, 1))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Acts only on the goal step: it logs the close, marks the goal hint displayed and clears the
    /// highlighting, so the next Update moves to the hat step.
    /// </summary>
    public void OnCloseSagaLevel2IntroTutorial()
    {
        if (IsSagaLevel2IntroTutorialActive())
        {
            if (PlayerProgressManager.IsTutorialEntityActive(ETutorialType.SAGA_LEVEL_2_INTRO_GOAL_HINT))
            {
                Statistics.OnEventTutorial(ETutorialType.SAGA_LEVEL_2_INTRO_GOAL_HINT, false);
                PlayerProgressManager.DoTutorialEntityDisplayed(ETutorialType.SAGA_LEVEL_2_INTRO_GOAL_HINT);
                HideAlllHints();
            }
        }
    }

    /// <summary>
    /// Shows the first pending step in order: goal, select hat, play. Comparing with
    /// m_eSagaLevel2IntroTutorialType ensures each step's setup and statistics event run once
    /// rather than every frame.
    /// </summary>
    private void TryToShowSagaLevel2IntroTutorials()
    {
        if (IsSagaLevel2IntroTutorialActive())
        {
            if (PlayerProgressManager.IsTutorialEntityActive(ETutorialType.SAGA_LEVEL_2_INTRO_GOAL_HINT))
            {
                if (m_eSagaLevel2IntroTutorialType != ETutorialType.SAGA_LEVEL_2_INTRO_GOAL_HINT)
                {
                    Statistics.OnEventTutorial(ETutorialType.SAGA_LEVEL_2_INTRO_GOAL_HINT, true);
                    m_eSagaLevel2IntroTutorialType = ETutorialType.SAGA_LEVEL_2_INTRO_GOAL_HINT;
					m_pObjPanelGray.SetActive(true);			
                    GetInfoGoalUI().DrawOnTop(true);
                    ActivateHint(ETutorialType.SAGA_LEVEL_2_INTRO_GOAL_HINT, true, -1, true, null);
                }
            }
            else if (PlayerProgressManager.IsTutorialEntityActive(ETutorialType.SAGA_LEVEL_2_INTRO_SELECT_HAT_HINT))
            {
                if (m_eSagaLevel2IntroTutorialType != ETutorialType.SAGA_LEVEL_2_INTRO_SELECT_HAT_HINT)
                {
                    Statistics.OnEventTutorial(ETutorialType.SAGA_LEVEL_2_INTRO_SELECT_HAT_HINT, true);
                    m_eSagaLevel2IntroTutorialType = ETutorialType.SAGA_LEVEL_2_INTRO_SELECT_HAT_HINT;
                    // The hat highlighted for this step is the HAT_PIRATE entry.
                    HatIntroUI pHatType = m_arrHatIntroUI.Find(x => x.m_eType == EHatType.HAT_PIRATE);
					m_pObjPanelGray.SetActive(true);					
                    ActivateHint(ETutorialType.SAGA_LEVEL_2_INTRO_SELECT_HAT_HINT, true, -1, true, null);
                    pHatType.DrawOnTop(true);
                }
            }
            else if (PlayerProgressManager.IsTutorialEntityActive(ETutorialType.SAGA_LEVEL_2_INTRO_PLAY_HINT))
            {
                // The play step sends no statistics event and no hint widget; it only dims the
                // screen and raises the play button.
                if (m_eSagaLevel2IntroTutorialType != ETutorialType.SAGA_LEVEL_2_INTRO_PLAY_HINT)
                {
                    m_eSagaLevel2IntroTutorialType = ETutorialType.SAGA_LEVEL_2_INTRO_PLAY_HINT;
					m_pObjPanelGray.SetActive(true);
                    if (m_pBtnPlay != null)
                    {
                        m_pBtnPlay.DrawOnTop(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clearing the shown step lets Update rebuild the current hint. The pirate hat is raised again
    /// while the hat or play step is still pending.
    /// </summary>
    public override void RestorePage()
    {
        base.RestorePage();
        m_eSagaLevel2IntroTutorialType = ETutorialType.NONE;

        if (PlayerProgressManager.IsTutorialEntityActive(ETutorialType.SAGA_LEVEL_2_INTRO_SELECT_HAT_HINT) || PlayerProgressManager.IsTutorialEntityActive(ETutorialType.SAGA_LEVEL_2_INTRO_PLAY_HINT))
        {
            HatIntroUI pHatType = m_arrHatIntroUI.Find(x => x.m_eType == EHatType.HAT_PIRATE);
            pHatType.DrawOnTop(true);
        }
    }

    /// <summary>
    /// While the hat or play step is pending, dismissal goes to OnCloseSagaLevel2IntroTutorial,
    /// which changes nothing unless the goal hint is also active, so the screen stays open.
    /// Otherwise it goes back to the saga screen.
    /// </summary>
    public override void OnDismiss()
    {
        if (PlayerProgressManager.IsTutorialEntityActive(ETutorialType.SAGA_LEVEL_2_INTRO_SELECT_HAT_HINT) || PlayerProgressManager.IsTutorialEntityActive(ETutorialType.SAGA_LEVEL_2_INTRO_PLAY_HINT))
        {
            OnCloseSagaLevel2IntroTutorial();
        }
        else
        {
            OnBackButton();
        }
    }
}
