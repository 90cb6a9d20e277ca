/*
 * Popup that shows one tutorial hint. Show stores the hint type on the popup instance before
 * opening the screen, because OnEnable reads it to clear all hints and activate only that one.
 */
using UnityEngine;


public class HelpVariationPopup : MenuScreen
{
    private ETutorialType m_eTutorialType;

    public static void Show(ETutorialType eTutorialType)
    {
        MenuManager.Instance.Get_HelpVariationPopupMenu().Set(eTutorialType);
        MenuManager.Instance.SetNextScreen(EMenuScreenType.MENU_POPUP_HELP_VARIATION, true, false);
    }

    public void Set(ETutorialType eTutorialType)
    {
        m_eTutorialType = eTutorialType;
    }

    public void OnEnable()
    {
        HideAllTutorialHints();
        ActivateHint(m_eTutorialType, true, -1, true);
    }

    public void OnOkButtonClicked()
    {
        SpecificAudioManager.Instance.OnButtonPress();
        MenuManager.Instance.OnBack(true);
    }
}
