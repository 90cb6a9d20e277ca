/*
 * Gameplay tutorial hint popup. Show opens it only during a tutorial stage, for an active
 * tutorial, while the game is not paused. Set tells the level manager a popup is up. The OK button
 * or dismiss marks the tutorial as displayed, tells the level manager the popup closed and goes
 * back.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TutorialGameplayPopupMenu : MenuScreen
{
	private ETutorialType m_eTutorialType;

	public static void Show(ETutorialType eTutorialType)
	{
		if((Logics.IsTutorialStage() == true) && (PlayerProgressManager.IsTutorialEntityActive(eTutorialType) == true) && (LogicsManager.Instance.GetLogics().pLevelManager.IsGameInPause()==false))
		{
			MenuManager.Instance.Get_TutorialGameplayPopupMenu().Set(eTutorialType);
			MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_TUTORIAL_GAMEPLAY, true, false);
		}
	}

	public void Set(ETutorialType eTutorialType)
	{
		m_eTutorialType = eTutorialType;
		Statistics.OnEventTutorial(m_eTutorialType, true);
		
		LogicsManager.Instance.GetLogics().pLevelManager.OnShowPopup();
	}

	public void OnEnable()
	{
		HideAllTutorialHints();
	
		// The hint shown is whichever type Set stored before the screen was enabled.
		ActivateHint(m_eTutorialType, true);
	}

	public void OnOkButtonClicked()
	{
		SpecificAudioManager.Instance.OnButtonPress();

		Statistics.OnEventTutorial(m_eTutorialType, false);
		PlayerProgressManager.DoTutorialEntityDisplayed(m_eTutorialType);

		LogicsManager.Instance.GetLogics().pLevelManager.OnClosePopup();

		MenuManager.Instance.OnBack();
	}

	public override void OnDismiss()
	{
		OnOkButtonClicked();
	}
}
