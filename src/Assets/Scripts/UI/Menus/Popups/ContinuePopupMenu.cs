/*
 * Offers a continue after a game over. OnEnable shows only the diamonds inventory item and fetches
 * the continue info. RefreshUI then picks the description and price display, or closes at once
 * when no continue is offered. A buy goes through TryBuyOneContinue: a free continue is applied
 * right away, while a paid one is applied when the diamonds transaction animation finishes.
 * ApplyContinue either resumes play in place or restarts after the death, then goes back. Closing
 * records a loss, tears down the logics and routes to the screen that fits the game type.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinuePopupMenu : MenuScreen
{
    public Text m_pTxtDesc;
    public Text m_pTxtBtn;
    public Text m_pTxtPrice;

    public Image m_pImgDiamonds;

    public PrefabInstance m_pInventoryBtnPref;
    public PrefabInstance m_pBtnXPref;
    private TopBarInventoryItem m_pInventoryBtn;

    /// <summary>
    /// Continue info fetched on each enable. Null means no continue is offered, and RefreshUI then
    /// closes the popup.
    /// </summary>
    private ContinueEntity m_pContinueEntity;

    /// <summary>
    /// Reset at every buy attempt. ApplyContinue resumes gameplay only while this reads ALL_OK.
    /// </summary>
    private EApplyContinueStatus m_eApplyContinueStatus = EApplyContinueStatus.UNAVAILABLE;

    protected override void Awake ()
    {
        base.Awake ();

    	// The close button inside the X prefab is wired in code to OnCloseButton.
    	if (m_pBtnXPref != null)
        {
			GameObject obj = m_pBtnXPref.GetObject(false);
			Button btn =null;
			if (obj != null)
			{
				btn = obj.GetComponentInChildren<Button>();
				btn.onClick.AddListener(() => { OnCloseButton(); } );
			}
        }

        if (m_pInventoryBtnPref != null)
        {
            m_pInventoryBtn = m_pInventoryBtnPref.GetObject(false).GetComponent<TopBarInventoryItem>();
            // The inventory item is bound to diamonds, the currency a continue costs.
            m_pInventoryBtn.Init(EEntityInventory.DIAMONDS);
        }
    }

    private void OnEnable()
    {
        m_pTopBarInventory.ShowOnlyOneInventoryItem(EEntityInventory.DIAMONDS);
        m_pContinueEntity = Continue.GetContinueInfo();
        RefreshUI();
    }

    private void RefreshUI()
    {
        /* Check if we need to close it */
        if (m_pContinueEntity == null)
        {
            // With no continue info, the popup closes straight away, which ends the game as a
            // loss.
            OnCloseButton();
            return;
        }

        if (m_pInventoryBtn != null)
        {
            m_pInventoryBtn.RefreshAmount();
        }

        // "ERROR" stays on screen only when the entity grants neither lives nor time.
        m_pTxtDesc.text = "ERROR";
        // Update texts:
        if (m_pContinueEntity.m_nLivesReceived > 0 && m_pContinueEntity.m_fTimeReceived > 0)
        {
            if (Continue.IsFreeWithHint())
            {
                m_pTxtDesc.text = GlobalDataManager.TXT.FREE_LIVE_CONTINUE_HINT.str;
            }
            else if (m_pContinueEntity.m_nLivesReceived == 1)
            {
                m_pTxtDesc.text = GlobalDataManager.TXT.CONTINUE_LIFE_AND_TIME.str;
            }
            else
            {
                m_pTxtDesc.text = GlobalDataManager.TXT.CONTINUE_LIVES_AND_TIME.str;
            }
        }
        else if (m_pContinueEntity.m_nLivesReceived > 0)
        {
            if (Continue.IsFreeWithHint())
            {
                m_pTxtDesc.text = GlobalDataManager.TXT.FREE_LIVE_CONTINUE_HINT.str;
            }
            else if (m_pContinueEntity.m_nLivesReceived == 1)
            {
                m_pTxtDesc.text = GlobalDataManager.TXT.CONTINUE_LIFE.str;
            }
            else
            {
                m_pTxtDesc.text = GlobalDataManager.TXT.CONTINUE_LIVES.str;
            }
        }
        else if (m_pContinueEntity.m_fTimeReceived > 0)
        {
            if (Continue.IsFreeWithHint())
            {
                m_pTxtDesc.text = GlobalDataManager.TXT.FREE_TIME_CONTINUE_HINT.str;
            }
            else
            {
                m_pTxtDesc.text = GlobalDataManager.TXT.CONTINUE_TIME.str;
            }
        }
        // Placeholders are filled after the text is chosen, so 2 lives and 10 time turn "$LIVES$"
        // into "2" and "$TIME$" into "10". A text without a placeholder is left as it is.
        m_pTxtDesc.text = m_pTxtDesc.text.Replace("$LIVES$", "" + m_pContinueEntity.m_nLivesReceived);
        m_pTxtDesc.text = m_pTxtDesc.text.Replace("$TIME$", "" + m_pContinueEntity.m_fTimeReceived);

        m_pTxtBtn.transform.parent.gameObject.SetActive(true);
        // The price and diamond icon show only for a cost above zero that is not free with a hint.
        // Otherwise both are hidden and the button uses the free label.
        if (m_pContinueEntity.m_nCostItemAmount > 0 && Continue.IsFreeWithHint() == false)
        {
            m_pImgDiamonds.transform.parent.gameObject.SetActive(true);
            m_pTxtPrice.transform.parent.gameObject.SetActive(true);
            m_pTxtPrice.text = "" + m_pContinueEntity.m_nCostItemAmount;
            m_pTxtBtn.text = GlobalDataManager.TXT.CONTINUE_BUTTON.str;
        }
        else
        {
            m_pImgDiamonds.transform.parent.gameObject.SetActive(false);
            m_pTxtPrice.transform.parent.gameObject.SetActive(false);
            m_pTxtBtn.text = GlobalDataManager.TXT.CONTINUE_BUTTON_FREE.str;
        }
    }

    public void OnCloseButton()
    {
        // Closing counts as a loss for the classic tiers before any teardown happens.
        GlobalDataManager.classicTiers.OnLose();

        bool bOldObjectiveCompleted = false;
        if (Logics.s_pRoundStaticRMSData.eGameType == EGameType.GAME_TYPE_SAGA)
        {
            SagaMazeRMSData rmsSaga = SagaManager.GetSagaMazeRMS(Logics.s_pRoundStaticRMSData.nWorldID, Logics.s_pRoundStaticRMSData.nGameID);
            // For saga games, the statistic gets whether the maze's first objective was already
            // completed.
            bOldObjectiveCompleted = (rmsSaga.m_arrGameObjectivesCompleted[0] != 0);
        }
        Statistics.OnEventGameEnded(EEndGameType.LOSE, bOldObjectiveCompleted, false);

        LogicsManager.Instance.GetLogics().pLevelManager.m_bGameOverFinishedTimeToShow = false;

        // The game type is saved before ResetGameplaySave and DestroyLogicsObject run, and the
        // saga and mazes branches use that saved copy.
        EGameType eLast = Logics.s_pRoundStaticRMSData.eGameType;

        Logics.ResetGameplaySave(false);
        LogicsManager.Instance.DestroyLogicsObject();

        if (eLast == EGameType.GAME_TYPE_SAGA)
        {
            MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_SAGA_MAZE_LOSE_RESULTS, false, true);
        }
        else if (Logics.s_pRoundStaticRMSData.eGameType == EGameType.GAME_TYPE_CLASSIC)
        {
            // The classic high score keeps the larger value: a stored 1200 against a round total
            // of 900 stays 1200.
            PlayerProgressManager.nClassicHighScore = Mathf.Max(Logics.s_pRoundStaticRMSData.nTotalScore, PlayerProgressManager.nClassicHighScore);

            // The results menu is marked as a loss before it is requested.
            MenuManager.Instance.Get_ClassicResultsMenu().m_eEndGameType = EEndGameType.LOSE;
            MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_CLASSIC_RESULTS, false, true);
        }
        else if (eLast == EGameType.GAME_TYPE_MAZES)
        {
            MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_MAZES, false, true);
        }

        SpecificAudioManager.Instance.OnFromGameplayToMenu();
    }

    public void OnBuyContinueButton()
    {
        // If no continue info is present, the status stays UNAVAILABLE and the error popup opens.
        m_eApplyContinueStatus = EApplyContinueStatus.UNAVAILABLE;
        if (m_pContinueEntity != null)
        {
            m_eApplyContinueStatus = Continue.TryBuyOneContinue();
        }
        switch (m_eApplyContinueStatus)
        {
            case EApplyContinueStatus.ALL_OK:
                {
                    // A paid ALL_OK is not applied here; it waits for OntransactionAnimFinished
                    // with DIAMONDS.
                    if (Continue.IsFreeWithHint())
                    {
                        ApplyContinue();
                    }
                    break;
                }
            case EApplyContinueStatus.NOT_ENOUGH:
                {
                    // With too few diamonds, the out-of-diamonds popup opens with CONTINUE as its
                    // reason.
                    MenuManager.Instance.Get_OutOfDiamondsPopupMenu().SetReason(EOutOfDiamondsReason.CONTINUE, null);
                    MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_OUT_OF_DIAMONDS, true, false);
                    break;
                }
            case EApplyContinueStatus.UNAVAILABLE:
                {
                    MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_ERROR, true, false);
                    break;
                } 
        }
    }

    public override void OntransactionAnimFinished(EEntityInventory eEntity)
    {
        base.OntransactionAnimFinished(eEntity);
        switch (eEntity)
        {
            // Only the end of a diamonds animation applies the continue; other entities are
            // ignored.
            case EEntityInventory.DIAMONDS:
                {
                    ApplyContinue();
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    void ApplyContinue()
    {
        // Continue.ApplyContinue_AllOK runs on every call, but the gameplay below resumes only
        // when the last buy returned ALL_OK.
        Continue.ApplyContinue_AllOK();
        if (m_eApplyContinueStatus == EApplyContinueStatus.ALL_OK)
        {
            // If Pacman is moving or waiting, ghosts and Pacman are unfrozen and the ready text is
            // shown after a game pause starts. In any other state, Pacman is made visible and the
            // level restarts as after a death.
            if (LogicsManager.Instance.GetLogics().pPacman.statesManager.GetCurrentStateType() == PacManStatesManager.EStateTypes.MOVING ||
                    LogicsManager.Instance.GetLogics().pPacman.statesManager.GetCurrentStateType() == PacManStatesManager.EStateTypes.WAITING)
            {
                LogicsManager.Instance.GetLogics().pLevelManager.textGameOver.Hide();
                //Unfreeze
                LogicsManager.Instance.GetLogics().pGhostsManager.SetFreezeGhostsInPosition(false);
                LogicsManager.Instance.GetLogics().pPacman.animManager.SetFreeze(false);//Unfreeze
                LogicsManager.Instance.GetLogics().pLevelManager.textGameOver.Hide();
                LogicsManager.Instance.GetLogics().pLevelManager.StartGamePause();
                LogicsManager.Instance.GetLogics().pLevelManager.textReady.ShowForLevelRoundStart(false);
            }
            else
            {
                LogicsManager.Instance.GetLogics().pLevelManager.textGameOver.Hide();
                LogicsManager.Instance.GetLogics().pPacman.SetVisibility(true);
                LogicsManager.Instance.GetLogics().pLevelManager.RestartAfterPacmanDied();
            }

            LogicsManager.Instance.GetLogics().pLevelManager.m_bGameOverFinishedTimeToShow = false;

            // After gameplay is restored, the popup goes back with OnBack(true).
            MenuManager.Instance.OnBack(true);
        }   
    }

    public override void OnDismiss()
    {
        // Dismissing is the same as closing, so the game ends as a loss.
        OnCloseButton();
    }
}
