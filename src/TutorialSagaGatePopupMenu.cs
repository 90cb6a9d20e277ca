/*
 * Saga gate tutorial popup. Show stores the world id in a static field, sets the tutorial type and
 * opens the screen. OnEnable shows the hint for that world, and OK or dismiss reports the close,
 * clears the type and goes back. It neither marks the tutorial as displayed nor notifies the level
 * manager.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TutorialSagaGatePopupMenu : MenuScreen
{
	private ETutorialType m_eTutorialType;
	/// <summary>
	/// Static, so the world id set by Show is available to OnEnable on the screen instance.
	/// </summary>
	private static int m_nWorldID = 0;

	public static void Show(ETutorialType eTutorialType, int nWorldID)
	{
		m_nWorldID = nWorldID;
		MenuManager.Instance.Get_TutorialSagaGatePopupMenu().Set(eTutorialType);
		MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_TUTORIAL_SAGA_GATE, true, false);
	}

	public void Set(ETutorialType eTutorialType)
	{
		m_eTutorialType = eTutorialType;
		Statistics.OnEventTutorial(m_eTutorialType, true);
	}
	
	public void OnEnable()
	{
		HideAllTutorialHints();
		
		ActivateHint(m_eTutorialType, true, m_nWorldID);
	}
	
	public void OnOkButtonClicked()
	{
		SpecificAudioManager.Instance.OnButtonPress();

		Statistics.OnEventTutorial(m_eTutorialType, false);
		m_eTutorialType = ETutorialType.NONE;
		
		MenuManager.Instance.OnBack();
	}
	
	public override void OnDismiss()
	{
		OnOkButtonClicked();
	}
}
