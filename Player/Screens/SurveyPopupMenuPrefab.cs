// The survey popup prefab (MENU_SURVEY_POPUP): the request (answer the survey for a reward) and the completed (claim it) popups.
using UnityEngine;
using UnityEngine.UI;

public static class SurveyPopupMenuPrefab
{
    public static MenuScreen Build()
    {
        SurveyPopupMenu s = Ui.Screen<SurveyPopupMenu>(EMenuScreenType.MENU_SURVEY_POPUP, true);
        Widgets.Shade(s);
        // The request popup's button sprite is "Go" and its label is the SURVEY_BTN text; the two
        // descriptions are added to it after Popup returns.
        s.m_pPopupSurveyRequest = Popup(s, "SurveyRequest", "SURVEY_TITLE", "Go", "SURVEY_BTN", "OnOpenURL");
        Ui.Text(s.m_pPopupSurveyRequest.gameObject, "Description1", Ui.Label("SURVEY_DESC_1"));
        Ui.Text(s.m_pPopupSurveyRequest.gameObject, "Description2", Ui.Label("SURVEY_DESC_2"));
        s.m_pPopupSurveyCompleted = Popup(s, "SurveyCompleted", "SURVEY_REWARD_TITLE", "Claim", "CLAIM", "OnClaimSurveyReward");
        return s;
    }

    static PopupSurvey Popup(SurveyPopupMenu s, string name, string title, string button, string label, string method)
    {
        // Inactive, so both survey popups start hidden.
        GameObject go = Ui.Panel(s.gameObject, name, false);
        go.AddComponent<Image>().sprite = Ui.Sprite("popup_bg");
        Ui.Animator(go, "Popup");
        PopupSurvey p = go.AddComponent<PopupSurvey>();
        // Ui.Label falls back to the key itself when TextsData has no such field.
        Ui.Text(go, "Title", Ui.Label(title));
        Ui.Image(go, "Reward", "icon_diamonds");
        // Created empty, so the reward amount is left for the popup script to fill in.
        p.m_pTxtAmount = Ui.Text(go, "Amount");
        // The button's sprite is looked up by the button's name, and its click calls the given
        // method on the screen.
        Ui.Button(go, button, s, method, Ui.Label(label));
        p.m_pBtnXPref = Ui.Holder(go, "Close", Widgets.ButtonX());
        return p;
    }
}
