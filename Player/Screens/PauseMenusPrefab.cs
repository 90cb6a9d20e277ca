// The pause screen prefabs (MENU_SCREEN_SAGA_MAZE_PAUSE, MENU_SCREEN_CLASSIC_PAUSE: level title, goal, score, score chests
// or classic chests, help and sound buttons, navigation bar Resume (PLAY), Retry (REPLAY), Exit (HOME)) and the abandon
// confirmation popup (MENU_POPUP_ABANDON_GAME: an InfoPopup, YES / NO).
using UnityEngine;
using UnityEngine.UI;

public static class PauseMenusPrefab
{
    public static MenuScreen BuildSaga()
    {
        SagaMazePauseMenu s = Ui.Screen<SagaMazePauseMenu>(EMenuScreenType.MENU_SCREEN_SAGA_MAZE_PAUSE);
        GameObject go = s.gameObject;
        go.AddComponent<Image>().sprite = Ui.Sprite("pause_bg");
        SagaMazeUIInfo info = Ui.Panel(go, "LevelInfo").AddComponent<SagaMazeUIInfo>();
        info.m_pTxtTitleLevel = Ui.Text(info.gameObject, "Title");
        info.m_pObjTimer = Ui.Panel(info.gameObject, "Timer", false);
        Ui.Image(info.m_pObjTimer, "Clock", "icon_timer");
        info.m_pTxtTimerValue = Ui.Text(info.m_pObjTimer, "Value");
        s.m_pPrefParentInfoGoal = Ui.Holder(go, "Goal", SagaWidgets.InfoGoalUI());
        s.m_pPrefParentScoreWidget = Ui.Holder(go, "Score", ChestWidgets.ScoreResultsWidgetPause());
        s.m_pPrefParentScoreBar = Ui.Holder(go, "ScoreChests", ChestWidgets.ScoreChestsBar());
        Buttons(s, s, out s.m_pPropHelp, out s.m_pPropSound);
        return s;
    }

    public static MenuScreen BuildClassic()
    {
        ClassicPauseMenu s = Ui.Screen<ClassicPauseMenu>(EMenuScreenType.MENU_SCREEN_CLASSIC_PAUSE);
        GameObject go = s.gameObject;
        go.AddComponent<Image>().sprite = Ui.Sprite("pause_bg");
        s.m_pTxtTitle = Ui.Text(go, "Title");
        s.m_pPrefParentScoreWidget = Ui.Holder(go, "Score", ChestWidgets.ScoreResultsWidgetPause());
        s.m_pPrefParentClassicChestsReceived = Ui.Holder(go, "ChestsReceived", ChestWidgets.ClassicChestsReceived());
        Buttons(s, s, out s.m_pPropHelp, out s.m_pPropSound);
        return s;
    }

    // Help and sound buttons, and the navigation bar: Resume, Retry, Exit (both pause screens name their handlers alike).
    static void Buttons(MenuScreen s, MonoBehaviour t, out Properties_Button_Bg_Image_Centered_Properties help, out Properties_Toggle_Bg_Image_Centered sound)
    {
        GameObject buttons = Ui.Panel(s.gameObject, "Buttons");
        help = Widgets.PropButton(buttons, "Help", t, "OnHelpButtonClicked");
        sound = Widgets.PropToggle(buttons, "Sound", t, "OnSoundButtonClicked");
        Widgets.Nav(s,
            Widgets.NavButton(ENavigationButton.HOME, t, "OnExitButtonClicked"),
            Widgets.NavButton(ENavigationButton.PLAY, t, "OnResumeButtonClicked", null, true),
            Widgets.NavButton(ENavigationButton.REPLAY, t, "OnRetryButtonClicked"));
    }

    public static MenuScreen BuildAbandon()
    {
        AbandonGamePopupMenu s = Ui.Screen<AbandonGamePopupMenu>(EMenuScreenType.MENU_POPUP_ABANDON_GAME, true);
        Widgets.Shade(s);
        s.m_pPrefInfoPopup = Widgets.InfoPopup();
        return s;
    }
}
