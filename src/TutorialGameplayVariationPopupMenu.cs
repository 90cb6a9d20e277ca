/*
 * Variant of the gameplay tutorial popup that handles one hint at a time. Show is ignored while a
 * tutorial type is still stored, and OK clears it back to NONE. Unlike the plain gameplay popup,
 * it marks the tutorial as displayed when shown, not when closed.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TutorialGameplayVariationPopupMenu : MenuScreen
{
	private ETutorialType m_eTutorialType;

	public static void Show(ETutorialType eTutorialType)
	{
		if (MenuManager.Instance.Get_TutorialGameplayVariationPopupMenu().m_eTutorialType != ETutorialType.NONE)
			return;

		MenuManager.Instance.Get_TutorialGameplayVariationPopupMenu().Set(eTutorialType);
		MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_TUTORIAL_GAMEPLAY_VARIATION, true, false);
	}

	public void Set(ETutorialType eTutorialType)
	{
		m_eTutorialType = eTutorialType;
		Statistics.OnEventTutorial(m_eTutorialType, true);
		
		LogicsManager.Instance.GetLogics().pLevelManager.OnShowPopup();
		// Marking at show time means the hint counts as displayed whichever way the popup is
		// closed.
		PlayerProgressManager.DoTutorialEntityDisplayed(eTutorialType);
	}

	public void OnEnable()
	{
		HideAllTutorialHints();
	
		ActivateHint(m_eTutorialType, true);
	}

	public void OnOkButtonClicked()
	{
		SpecificAudioManager.Instance.OnButtonPress();

		Statistics.OnEventTutorial(m_eTutorialType, false);
		// Clearing the type lets the next Show call through.
		m_eTutorialType = ETutorialType.NONE;
		
		LogicsManager.Instance.GetLogics().pLevelManager.OnClosePopup();

		MenuManager.Instance.OnBack();
	}

	public override void OnDismiss()
	{
		OnOkButtonClicked();
	}
}
