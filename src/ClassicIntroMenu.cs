/*
 * Drives the classic-mode intro screen: it shows the stage at which the next chest is earned, lets
 * the player cycle through the stages they may start from, and begins a run once a quarter is
 * spent. OnEnable rebuilds the start-stage list from the classic tiers data and selects its last
 * entry. The arrow buttons move m_nCurrentIdx around that list with wrap-around, and
 * RefreshCheckPointText shows the chosen stage one-based. Pressing play only spends the quarter;
 * the level is started later in OntransactionAnimFinished, which reads the same index and list.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

//-----------------------------------------------
public class ClassicIntroMenu : MenuScreen, IPointerClickHandler
{
	public	Text									m_pTxtStageNo;
	public	Text									m_pTxtCheckPoint;
	public	GameObject								m_pPanelNextChest;

	public	PrefabInstance							m_pNextChestBtnPrefabInstance = null;

	public	GameObject								m_pPanelNoMmoreChests;

	public	PrefabInstance							m_pSelectStageLeftBtnPrefabInstance = null;
	public	PrefabInstance							m_pSelectStageRightBtnPrefabInstance = null;

	/// <summary>
	/// Index into m_arrStagesToStart of the selected start stage; -1 means nothing is selected, in
	/// which case "1" is shown and stage 0 is started.
	/// </summary>
	private int										m_nCurrentIdx = -1;

	private Button_Bg_Image_Centered				m_pBtnPlay;

	public	PrefabInstance							m_pAnimationPrefabInstance = null;

	/// <summary>
	/// Zero-based stage indices from GetStagesToStart, replaced on every RefreshUI.
	/// </summary>
	private List<int>								m_arrStagesToStart = null;

	private ETutorialType							m_eCurrentTutorialType;

	protected override void Awake()
	{
		base.Awake();

		// Each prefab instance carries its Button on a direct child; the first child that has one
		// receives the listener.
		GameObject pNextChestBtn = m_pNextChestBtnPrefabInstance.GetObject();
		Button pBtnNextChest = null;
		foreach (Transform pChild in pNextChestBtn.transform)
		{
			pBtnNextChest = pChild.GetComponent<Button>();
			if(pBtnNextChest != null)
				break;
		}
		pBtnNextChest.onClick.AddListener(()=>{OnClassicChestInfoBtnClicked();});

		GameObject pLeftBtn = m_pSelectStageLeftBtnPrefabInstance.GetObject();
		Button pLeft = null;
		foreach (Transform pChild in pLeftBtn.transform)
		{
			pLeft = pChild.GetComponent<Button>();
			if(pLeft != null)
				break;
		}
		pLeft.onClick.AddListener(()=>{OnLeftArrowBtnClicked();});

		GameObject pRightBtn = m_pSelectStageRightBtnPrefabInstance.GetObject();
		Button pRight = null;
		foreach (Transform pChild in pRightBtn.transform)
		{
			pRight = pChild.GetComponent<Button>();
			if(pRight != null)
				break;
		}
		pRight.onClick.AddListener(()=>{OnRightArrowBtnClicked();});

		// Finds the navigation-bar button whose first persistent onClick target is
		// OnPlayBtnClicked, so the play hint can point at it; if several match, the last one wins.
		for(int i = 0; i < m_pNavigationBar.m_arrButtons.Count; i++)
		{
			string sText = m_pNavigationBar.m_arrButtons[i].m_pOnClick.GetPersistentMethodName(0);
			if(sText == "OnPlayBtnClicked")
			{
				m_pBtnPlay = m_pNavigationBar.m_arrButtons[i];
			}
		}

		HintWidgetProperties pHWP = m_arrHintWidgetsProperties.Find(x => x.m_eTutorialType == ETutorialType.CLASSIC_INTRO_MENU_PLAY_HINT);
		if (pHWP != null && m_pBtnPlay != null)
		{
			pHWP.m_pReferenceObject = m_pBtnPlay.gameObject;
		}

		m_pAnimationPrefabInstance.GetObject();
	}

	//-----------------------------------------------
	private void OnEnable()
	{
		// Hints left from an earlier visit are hidden before TryShowHints decides whether to show
		// the play hint again.
		HideAllTutorialHints();

		RefreshUI();
		TryShowHints();
	}

	//-----------------------------------------------
	private void RefreshCheckPointText()
	{
		// Stored stages are zero-based and the text is one-based, so stored stage 4 displays "5".
		int nLevelIndex = 1;
		if(m_nCurrentIdx > -1)
		{
			nLevelIndex = m_arrStagesToStart[m_nCurrentIdx] + 1;
		}
		m_pTxtCheckPoint.text = nLevelIndex.ToString();
	}

	//-----------------------------------------------
	private void RefreshUI()
	{
		if(m_arrStagesToStart != null)
		{
			m_arrStagesToStart.Clear();
		}

		// Counts as all collected only when at least one classic stage is completed and no next
		// stage remains; with nothing completed, a -1 from GetNextStageToComplete still shows the
		// next-chest panel.
		bool bAllChestsCollected = PlayerProgressManager.nClassicBiggestStageCompleted >= 0 && GlobalDataManager.classicTiers.GetNextStageToComplete() == -1;
		if (bAllChestsCollected)
		{
			m_pPanelNextChest.SetActive(false);
			m_pPanelNoMmoreChests.SetActive(true);
		}
		else
		{
			m_pPanelNextChest.SetActive(true);
			m_pPanelNoMmoreChests.SetActive(false);

			string sStageNo = GlobalDataManager.TXT.STAGE_NO.str;
			// The next stage to complete is zero-based, so 9 fills the $X$ placeholder with 10.
			sStageNo = sStageNo.Replace("$X$", (GlobalDataManager.classicTiers.GetNextStageToComplete() + 1).ToString());
			m_pTxtStageNo.text = sStageNo;
		}

		m_arrStagesToStart = GlobalDataManager.classicTiers.GetStagesToStart();
		int nCount = m_arrStagesToStart.Count;
		// The selection defaults to the last entry; an empty list leaves it at -1.
		m_nCurrentIdx = nCount - 1;

		RefreshCheckPointText();
	}

	//-----------------------------------------------
	public void OnClassicChestInfoBtnClicked()
	{
		// Reports the last stage in the list, one-based, not the one picked with the arrows; 1
		// when the list is empty.
		int nLevelIndex = 1;
		int nCount = m_arrStagesToStart.Count;
		int nCurrentLevelIndex = nCount - 1;
		if(nCurrentLevelIndex >= 0)
		{
			nLevelIndex = m_arrStagesToStart[nCurrentLevelIndex] + 1;
		}
		Statistics.OnEventClassicIntroNextChestTapTap(nLevelIndex);

		HideAllTutorialHints();

		SpecificAudioManager.Instance.OnButtonPress();
		MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_CLASSIC_CHESTS_INFO);
	}
	
	//-----------------------------------------------
	public void OnBackBtnClicked()
	{
		MenuManager.Instance.OnBack();
	}
	
    //-----------------------------------------------
	public void OnPlayBtnClicked()
	{
		//Tutorial
		if(PlayerProgressManager.IsTutorialEntityActive(ETutorialType.CLASSIC_INTRO_MENU_PLAY_HINT))
		{
			PlayerProgressManager.DoTutorialEntityDisplayed(ETutorialType.CLASSIC_INTRO_MENU_PLAY_HINT);
		}

		Statistics.SetProductType(Statistics.EProductType.LEVEL_START);
		// The quarter is deducted here; the level itself is started in OntransactionAnimFinished,
		// not in this method.
		int nQuarterAmount = PlayerProgressManager.UpdateEntityInventoryAmount(EEntityInventory.QUARTERS, -1);
        Statistics.OnEventInventoryAll(true);

        // A returned amount of 0 forces the out-of-quarters popup open.
        if(nQuarterAmount == 0)
        {
            MenuManager.Instance.Get_QuartersPopupMenu().ForcePopup(EInventoryPopupType.OUT);
            MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_QUARTERS);
        }
	}

	public override void OntransactionAnimFinished(EEntityInventory eEntity)
	{
		base.OntransactionAnimFinished(eEntity);

		// Only the quarter transaction starts a level; other inventory animations stop after the
		// base handling.
		if(eEntity != EEntityInventory.QUARTERS)
		{
			return;
		}

		// Starts from the selected list entry, or from stage 0 when the index is -1.
		LogicsManager.Instance.SetLevelToPlay(MenuManager.Instance.GetCurrentScreenType(), EGameType.GAME_TYPE_CLASSIC, -1, 0, ESpeedDifficultyID.SPEED_ORIGINAL, ((m_nCurrentIdx < 0) ? 0 : m_arrStagesToStart[m_nCurrentIdx]));
		LogicsManager.Instance.StartLevel(true);
		MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_SCREEN_INGAME, false, true);
	}

	//-----------------------------------------------
	public void OnLeftArrowBtnClicked()
	{
		SpecificAudioManager.Instance.OnButtonPress();
		int nCount = m_arrStagesToStart.Count;
		if(nCount <= 0)
			return;
		
		// Stepping left from the first entry wraps to the last, so with 3 entries index 0 becomes
		// 2.
		m_nCurrentIdx = m_nCurrentIdx - 1;
		if(m_nCurrentIdx < 0)
		{
			m_nCurrentIdx = nCount - 1;
		}

		RefreshCheckPointText();
	}
	
	//-----------------------------------------------
	public void OnRightArrowBtnClicked()
	{
		SpecificAudioManager.Instance.OnButtonPress();
		int nCount = m_arrStagesToStart.Count;
		if(nCount <= 0)
			return;

		// Stepping right from the last entry wraps to the first, so with 3 entries index 2 becomes
		// 0.
		m_nCurrentIdx = m_nCurrentIdx + 1;
		if(m_nCurrentIdx >= nCount)
		{
			m_nCurrentIdx = 0;
		}

		RefreshCheckPointText();
	}

	//-------------------------------------------------------------------
	private void TryShowHints()
	{
		if(PlayerProgressManager.IsTutorialEntityActive(ETutorialType.CLASSIC_INTRO_MENU_PLAY_HINT))
		{
			m_eCurrentTutorialType = ETutorialType.CLASSIC_INTRO_MENU_PLAY_HINT;
			ActivateHint(m_eCurrentTutorialType, false);
		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		// Any tap on the screen while a tutorial type is recorded hides all hints.
		if (m_eCurrentTutorialType != ETutorialType.NONE)
		{
			HideAllTutorialHints();
			m_eCurrentTutorialType = ETutorialType.CLASSIC_INTRO_MENU_PLAY_HINT;
		}
	}
}
