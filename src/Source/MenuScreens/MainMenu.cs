/*
 * Main menu screen: builds its mode buttons from inspector entries, places a sound toggle over a
 * navigation-bar placeholder, and runs the main menu tutorial hints. Update drives the recurring
 * work: each frame it may start a hint, drops the free chest timer hint once it no longer applies,
 * finishes the toggle placement after a short frame delay, and shows the survey button until its
 * reward is received. m_eMainMenuTutorialType records which hint is on screen; each path that
 * shows a hint first calls HideAlllHints, and each path that dismisses one sets it back to NONE.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MainMenu : MenuScreen
{
    /// <summary>
    /// Inspector entry for one mode button: the prefab instance that holds it, its texture, its
    /// label text key, and the click events for the enabled and disabled states.
    /// </summary>
    [System.Serializable]
    public class Btn_Rectangle_TopLabelWithBgProperties
    {
        public Texture2D m_pTexture;
        public PrefabInstance m_pObjParent;
        public Button.ButtonClickedEvent m_pEvent;
        public Button.ButtonClickedEvent m_pEventDisabled;
        public string m_sLabel = string.Empty;
    }

    public PrefabInstance m_pSagaHintPrefParent;
    public List<Btn_Rectangle_TopLabelWithBgProperties> m_arrBtnsProperties;
    public PrefabInstance m_pPrefParentFreeChest;
    private Button_FreeChest m_pBtnFreeChest;
    private Button_Rectangle_TopLabelWithBg m_pBtnSaga;
    private Button_Rectangle_TopLabelWithBg m_pBtnTournaments;
    private Button_Rectangle_TopLabelWithBg m_pBtnClassic;
    public GameObject m_pObjPanelGray;
    private Button_Bg_Image_Centered m_pPlaceHolderBtnSound;
    public Properties_Toggle_Bg_Image_Centered m_pPropSound;
    private Toggle_Bg_Image_Centered m_pBtnToggle;
    public GameObject m_pSurveyButton;

    /// <summary>
    /// Set once the sound toggle has been placed over its placeholder; until then Update counts
    /// m_nNoFrames down.
    /// </summary>
    private bool m_bInitialized;
    private const int NO_FRAMES_TO_WAIT_BEFORE_INIT = 2;
    private int m_nNoFrames = NO_FRAMES_TO_WAIT_BEFORE_INIT;
    /// <summary>
    /// Which main menu hint is on screen now, or NONE. Whether a hint still needs showing comes
    /// from PlayerProgressManager, not from this field.
    /// </summary>
    private ETutorialType m_eMainMenuTutorialType;

    protected override void Awake()
    {
        base.Awake();

        for (int i = 0; i < m_arrBtnsProperties.Count; ++i)
        {
            Button_Rectangle_TopLabelWithBg btn = m_arrBtnsProperties[i].m_pObjParent.GetObject().GetComponent<Button_Rectangle_TopLabelWithBg>();
            btn.Init(GlobalDataManager.TXT.GetString(m_arrBtnsProperties[i].m_sLabel), m_arrBtnsProperties[i].m_pTexture, m_arrBtnsProperties[i].m_pEvent, m_arrBtnsProperties[i].m_pEventDisabled);

            // Buttons are recognised by the method name of the first persistent listener on their
            // click event: saga and classic are kept for hint highlighting, tournaments is kept as
            // the coming-soon popup anchor but set to DISABLED_INTERACTABLE, and any other button
            // gets that state too.
            if (m_arrBtnsProperties[i].m_pEvent.GetPersistentMethodName(0) == "OnSagaButtonClick")
            {
                m_pBtnSaga = btn;
            }
            else if (m_arrBtnsProperties[i].m_pEvent.GetPersistentMethodName(0) == "OnTournamentsButtonClick")
            {
                btn.SetInteractable(ButtonRelease.EState.DISABLED_INTERACTABLE);
                m_pBtnTournaments = btn;
            }
            else if (m_arrBtnsProperties[i].m_pEvent.GetPersistentMethodName(0) == "OnClassicButtonClick")
            {
                m_pBtnClassic = btn;
            }
            else
            {
                btn.SetInteractable(ButtonRelease.EState.DISABLED_INTERACTABLE);
            }
        }

        // Finds the navigation bar button whose first persistent listener is OnSoundButtonClicked;
        // Update later gives its size and position to the sound toggle. If several match, the last
        // one wins.
        for (int i = 0; i < m_pNavigationBar.m_arrButtons.Count; ++i)
        {
            if (m_pNavigationBar.m_arrButtons[i].m_pOnClick.GetPersistentMethodName(0) == "OnSoundButtonClicked")
            {
                m_pPlaceHolderBtnSound = m_pNavigationBar.m_arrButtons[i];
            }
        }

        PreInitForPrefabInstance();
    }

    private void PreInitForPrefabInstance()
    {
        // The toggle is taken from m_pPropSound's prefab instance and initialised with its sprites
        // and events only on the first call; later calls keep it.
        if (m_pPropSound != null
            && m_pPropSound.m_pPrefParent != null
            && m_pBtnToggle == null)
        {
            m_pBtnToggle = m_pPropSound.m_pPrefParent.GetObject().GetComponent<Toggle_Bg_Image_Centered>();
            m_pBtnToggle.Init(m_pPropSound.m_pSpriteBg, m_pPropSound.m_pSpriteImg, m_pPropSound.m_pSpriteBgOff, m_pPropSound.m_pSpriteImgOff, m_pPropSound.m_pEvent, m_pPropSound.m_pEventDisabled);
        }

        if (m_pPrefParentFreeChest != null
            && m_pBtnFreeChest == null)
        {
            m_pBtnFreeChest = m_pPrefParentFreeChest.GetObject().GetComponent<Button_FreeChest>();            
        }
    }

    private void OnEnable()
    {        
        // Refreshes the free chest button each time the menu is enabled, if
        // PreInitForPrefabInstance found one.
        if (m_pBtnFreeChest != null)
        {            
            m_pBtnFreeChest.RefreshUI();            
        }
    }

    protected override void Update()
    {
        base.Update();

        // Checked every frame, so a hint appears as soon as the tutorial state and the free chest
        // state allow it.
        TryToShowMainMenuHints();

		// The timer hint applies only while a free chest is available but still locked. Once no
		// chest is available or it unlocks, the hint is taken down without being marked displayed,
		// so TryToShowMainMenuHints can bring it back later.
		if (m_eMainMenuTutorialType == ETutorialType.MAIN_MENU_FREE_CHEST_TIMER_HINT)
		{
            if (PlayerProgressManager.IsFreeChestAvailable() == false || PlayerProgressManager.IsFreeChestUnlocked())
            {
                m_eMainMenuTutorialType = ETutorialType.NONE;
                HideAlllHints();
            }
		}

        if (!m_bInitialized)
        {
            // With NO_FRAMES_TO_WAIT_BEFORE_INIT at 2, the first Update takes the counter to 1 and
            // the second to 0, which runs the placement once; after that m_bInitialized stops the
            // countdown.
            m_nNoFrames--;
            if (m_nNoFrames == 0)
            {
                RectTransform rectBtnToggle = m_pPropSound.m_pPrefParent.gameObject.GetComponent<RectTransform>();
                RectTransform rectBtnPlaceHolder = m_pPlaceHolderBtnSound.gameObject.GetComponent<RectTransform>();

                // The toggle's parent takes the placeholder's rect size and the toggle moves to
                // the placeholder's world position; the placeholder is then hidden so only the
                // toggle remains.
                rectBtnToggle.sizeDelta = rectBtnPlaceHolder.rect.size;

                m_pBtnToggle.gameObject.transform.position = m_pPlaceHolderBtnSound.gameObject.transform.position;

                m_pPlaceHolderBtnSound.gameObject.SetActive(false);

                m_bInitialized = true;

            }
        }

        if (m_pSurveyButton != null)
        {
            // Re-evaluated every frame, so the survey button disappears as soon as the reward flag
            // is set.
            m_pSurveyButton.SetActive(!PlayerProgressManager.bSurveyRewardReceived);
        }
    }

    public void OnFreeChestButtonClick()
    {
        // The click completes the hint only when the free chest hint is the one showing; the
        // tutorial entity is then marked displayed and the dismissal is reported.
        if (m_eMainMenuTutorialType == ETutorialType.MAIN_MENU_FREE_CHEST_HINT)
        {
            HideAlllHints();
            m_eMainMenuTutorialType = ETutorialType.NONE;
            PlayerProgressManager.DoTutorialEntityDisplayed(ETutorialType.MAIN_MENU_FREE_CHEST_HINT);
            Statistics.OnEventTutorial(ETutorialType.MAIN_MENU_FREE_CHEST_HINT, false);
        }
    }

    public void OnSurveyButtonClick()
    {
        // The screen change is requested before the popup type is selected on the survey popup
        // instance.
        MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SURVEY_POPUP, true, false);
        MenuManager.Instance.Get_SurveyPopupMenu().SelectSurveyPopup(SurveyPopupMenu.ESurveyPopupType.SURVEY_REQUEST);    
    }

    public void OnSagaButtonClick()
    {
        Statistics.OnEventSagaOpen();
        // Opens saga regardless of hints; the saga hint is completed only if it is the one on
        // screen.
        MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_SAGA, true, true);
        if (m_eMainMenuTutorialType == ETutorialType.MAIN_MENU_SAGA_HINT)
        {
            HideAlllHints();
            m_eMainMenuTutorialType = ETutorialType.NONE;
            PlayerProgressManager.DoTutorialEntityDisplayed(ETutorialType.MAIN_MENU_SAGA_HINT);
            Statistics.OnEventTutorial(ETutorialType.MAIN_MENU_SAGA_HINT, false);
        }
    }

    public void OnClassicButtonClick()
    {
        Statistics.OnEventClassicOpen();
        MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_CLASSIC_INTRO, true, true);       
    }

    public void OnTournamentsButtonClick()
    {
        Statistics.OnEventTournamentsOpen();
        // Anchors the coming-soon popup to the tournaments button with top alignment and
        // tournament text; ShowComingSoonPopup uses no anchor and the generic text.
        MenuManager.Instance.Get_ComingSoonPopupMenu().Init(m_pBtnTournaments.gameObject, FloatingText.EVerticalAlign.TOP, GlobalDataManager.TXT.COMING_SOON_TOURNAMENTS.str);
        MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_COMING_SOON, true, false);
    }

    public void OnMazesButtonClick()
    {
        MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_MAZES, true, true);
    }

    public void OnHelpButtonClicked()
    {
        // Init runs before the switch so the help screen shows its gameplay-tutorial panels when
        // opened from here.
        MenuManager.Instance.Get_HelpMenu().Init(EMenuScreenType.MENU_SCREEN_MAIN);
        MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_HELP, true, true);
    }

    public void OnSoundButtonClicked()
    {
        SpecificAudioManager.Instance.OnToggleSounds(false);
    }

    public void OnTutorialFreeChestTimerHintButtonClick()
    {
        // Checks the stored tutorial state rather than m_eMainMenuTutorialType, so it also
        // completes the hint when OnDismiss calls it.
        if (PlayerProgressManager.IsTutorialEntityActive(ETutorialType.MAIN_MENU_FREE_CHEST_TIMER_HINT))
        {
            HideAlllHints();
            m_eMainMenuTutorialType = ETutorialType.NONE;
            PlayerProgressManager.DoTutorialEntityDisplayed(ETutorialType.MAIN_MENU_FREE_CHEST_TIMER_HINT);
            Statistics.OnEventTutorial(ETutorialType.MAIN_MENU_FREE_CHEST_TIMER_HINT, false);
        }        
    }

    private void HideAlllHints()
    {
        // Turns off the gray overlay and all hints, returns the saga, classic and free chest
        // buttons to normal drawing, and resets the current hint to NONE.
        m_pObjPanelGray.SetActive(false);
        HideAllTutorialHints();
        m_pBtnSaga.DrawOnTop(false);
        m_pBtnClassic.DrawOnTop(false);
        m_pBtnFreeChest.DrawOnTop(false);
        m_eMainMenuTutorialType = ETutorialType.NONE;
    }

    private void TryToShowMainMenuHints()
    {        
        // The free chest hint comes first: it starts when its tutorial entity is active and a free
        // chest is both available and unlocked, unless it is already showing.
        if (PlayerProgressManager.IsTutorialEntityActive(ETutorialType.MAIN_MENU_FREE_CHEST_HINT)
            && m_eMainMenuTutorialType != ETutorialType.MAIN_MENU_FREE_CHEST_HINT
            && PlayerProgressManager.IsFreeChestAvailable() && PlayerProgressManager.IsFreeChestUnlocked())
        {
            HideAlllHints();
            m_eMainMenuTutorialType = ETutorialType.MAIN_MENU_FREE_CHEST_HINT;
            m_pObjPanelGray.SetActive(true);
            m_pBtnFreeChest.DrawOnTop(true);
            ActivateHint(ETutorialType.MAIN_MENU_FREE_CHEST_HINT, true, -1, true);
            Statistics.OnEventTutorial(ETutorialType.MAIN_MENU_FREE_CHEST_HINT, true);
        }

        // The timer hint needs an available but locked chest and neither chest hint on screen;
        // since the first block sets the type, both chest hints cannot start in the same frame.
        if (m_eMainMenuTutorialType != ETutorialType.MAIN_MENU_FREE_CHEST_HINT
            && m_eMainMenuTutorialType != ETutorialType.MAIN_MENU_FREE_CHEST_TIMER_HINT
            && PlayerProgressManager.IsTutorialEntityActive(ETutorialType.MAIN_MENU_FREE_CHEST_TIMER_HINT)
            && PlayerProgressManager.IsFreeChestAvailable()
            && !PlayerProgressManager.IsFreeChestUnlocked())
        {
            HideAlllHints();
            m_eMainMenuTutorialType = ETutorialType.MAIN_MENU_FREE_CHEST_TIMER_HINT;
            m_pObjPanelGray.SetActive(true);
            m_pBtnFreeChest.DrawOnTop(true);
            ActivateHint(ETutorialType.MAIN_MENU_FREE_CHEST_TIMER_HINT, true, -1, true);
            Statistics.OnEventTutorial(ETutorialType.MAIN_MENU_FREE_CHEST_TIMER_HINT, true);
        }

        // The saga hint waits until no hint is showing. Example: with the saga and free chest
        // hints both active and an unlocked chest, the chest hint shows first; after the chest is
        // clicked the type is NONE and the next frame shows the saga hint.
        if (m_eMainMenuTutorialType == ETutorialType.NONE
            && PlayerProgressManager.IsTutorialEntityActive(ETutorialType.MAIN_MENU_SAGA_HINT))
        {
            HideAlllHints();
            m_eMainMenuTutorialType = ETutorialType.MAIN_MENU_SAGA_HINT;
            m_pObjPanelGray.SetActive(true);
            m_pBtnSaga.DrawOnTop(true);
            ActivateHint(ETutorialType.MAIN_MENU_SAGA_HINT, true, -1, false, m_pSagaHintPrefParent);
            Statistics.OnEventTutorial(ETutorialType.MAIN_MENU_SAGA_HINT, true);
        }

    }
    public void ShowComingSoonPopup()
    {
        MenuManager.Instance.Get_ComingSoonPopupMenu().Init(null, FloatingText.EVerticalAlign.NONE, GlobalDataManager.TXT.COMING_SOON.str);
        MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_COMING_SOON, true, false);

    }

    public override void OnDismiss()
    {
        // With the timer hint pending, back completes that hint instead of leaving; with the free
        // chest or saga hint pending, back does nothing; otherwise it opens the quit confirmation
        // popup.
        if (PlayerProgressManager.IsTutorialEntityActive(ETutorialType.MAIN_MENU_FREE_CHEST_TIMER_HINT))
        {
            OnTutorialFreeChestTimerHintButtonClick();
        }
        else if (!PlayerProgressManager.IsTutorialEntityActive(ETutorialType.MAIN_MENU_FREE_CHEST_HINT)
            && !PlayerProgressManager.IsTutorialEntityActive(ETutorialType.MAIN_MENU_SAGA_HINT))
        {
            MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_QUIT_CONFIRM, true, false);
        }
    }

    public override void RestorePage()
    {
        // Clears any hint on return to this screen; the next Update re-shows whichever one
        // PlayerProgressManager still reports as active.
        base.RestorePage();
        HideAlllHints();
        m_eMainMenuTutorialType = ETutorialType.NONE;
    }
}
