/*
 * Shows the pause popup of a classic game. Awake resolves the help button, sound toggle, score
 * widget and chests widget from their prefab holders, and initializes the two buttons from their
 * property sets. Each OnEnable clears the loading overlay, writes the round number into the title
 * and plays the score widget's simple animation. OnEnable needs m_pScoreWidget to have been
 * resolved in Awake. The button handlers switch to the abandon, intro, in-game or help screen, and
 * dismissing the popup is handled as a resume.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClassicPauseMenu : MenuScreen
{
    public Text m_pTxtTitle;
    public Properties_Button_Bg_Image_Centered_Properties m_pPropHelp;
    private Button_Bg_Image_Centered m_pBtnHelp;
    public Properties_Toggle_Bg_Image_Centered m_pPropSound;
    private Toggle_Bg_Image_Centered m_pBtnSound;
    public PrefabInstance m_pPrefParentScoreWidget;
    private ScoreResultsWidget m_pScoreWidget;
    public PrefabInstance m_pPrefParentClassicChestsReceived;
    private ClassicChestsReceived m_pClassicChestsReceived;
    protected override void Awake()
    {
        base.Awake();

        PreInitForPrefabInstance();
    }

    private void OnEnable()
    {
        MenuManager.Instance.RemoveLoading();
        // Update Title
        string strLevel = GlobalDataManager.TXT.CLASSIC_PAUSED_TITLE.str;
        // The "$X$" in the title pattern gets the stored round plus one, so a stored round 0 shows
        // as 1.
        m_pTxtTitle.text = strLevel.Replace("$X$", (1 + Logics.s_pRoundStaticRMSData.nRoundToStart).ToString());
        m_pScoreWidget.SetAnimatorTrigger(ScoreResultsWidget.ETriggersAnim.Simple);
    }

    private void PreInitForPrefabInstance()
    {
        // Each block runs only when its holder is assigned and its component is still unresolved,
        // so a repeat call does not initialize the same button twice.
        if (m_pPropHelp != null && m_pBtnHelp == null && m_pPropHelp.m_pPrefParent != null)
        {
            this.m_pBtnHelp = m_pPropHelp.m_pPrefParent.GetObject(false).GetComponent<Button_Bg_Image_Centered>();
            this.m_pBtnHelp.Init(m_pPropHelp.m_pSpriteBg, m_pPropHelp.m_pSpriteImg, m_pPropHelp.m_pEvent, m_pPropHelp.m_pEventDisabled);
        }

        if (m_pPropSound != null && m_pBtnSound == null && m_pPropSound.m_pPrefParent != null)
        {
            this.m_pBtnSound = m_pPropSound.m_pPrefParent.GetObject(false).GetComponent<Toggle_Bg_Image_Centered>();
            this.m_pBtnSound.Init(m_pPropSound.m_pSpriteBg, m_pPropSound.m_pSpriteImg, m_pPropSound.m_pSpriteBgOff, m_pPropSound.m_pSpriteImgOff, m_pPropSound.m_pEvent, m_pPropSound.m_pEventDisabled);
        }

        if (m_pPrefParentScoreWidget != null && m_pScoreWidget == null)
        {
            m_pScoreWidget = m_pPrefParentScoreWidget.GetObject(false).GetComponent<ScoreResultsWidget>();
        }

        if (m_pPrefParentClassicChestsReceived != null && m_pClassicChestsReceived == null)
        {
            m_pClassicChestsReceived = m_pPrefParentClassicChestsReceived.GetObject(false).GetComponent<ClassicChestsReceived>();
            // The chests widget is shown here with its interactable state set to DISABLED.
            m_pClassicChestsReceived.SetInteractable(ButtonRelease.EState.DISABLED);
        }
    }

    public void OnExitButtonClicked()
    {
        MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_ABANDON_GAME, true, false);
    }

    public void OnRetryButtonClicked()
    {
        // The current logics object is destroyed before the classic intro screen is requested.
        LogicsManager.Instance.DestroyLogicsObject();
        MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_CLASSIC_INTRO, false/*resume possible screens*/, true/*bAddPreviousScreen*/);
    }

    public void OnResumeButtonClicked()
    {
        // The screen switch is requested first. The game is resumed only when both the manager and
        // its logics exist.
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
        // The help menu is given the classic pause screen as its return target before the switch
        // to it.
        MenuManager.Instance.Get_HelpMenu().Init(EMenuScreenType.MENU_SCREEN_CLASSIC_PAUSE);
        MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_HELP, true, true); //Needed cause the backcall since it hadn't previous menu
    }
    public override void OnDismiss()
    {
        // Dismissing the pause popup behaves exactly like pressing Resume.
        OnResumeButtonClicked();
    }
}
