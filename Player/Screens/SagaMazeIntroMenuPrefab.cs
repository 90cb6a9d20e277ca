// The saga level intro prefab (MENU_SCREEN_SAGA_MAZE_INTRO): the level title, its goal (InfoGoalUI), one hat button per
// hat (HatIntroUI, the first "no hat"), the wallet's top bar (a Play spends one saga energy: its transaction animation
// starts the level), the navigation bar's BACK and PLAY (greyed until a hat is chosen), and the level 2 tutorial hints
// over a gray panel.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class SagaMazeIntroMenuPrefab
{
    public static MenuScreen Build()
    {
        SagaMazeIntroMenu s = Ui.Screen<SagaMazeIntroMenu>(EMenuScreenType.MENU_SCREEN_SAGA_MAZE_INTRO);
        GameObject go = s.gameObject;
        go.AddComponent<Image>().sprite = Ui.Sprite("intro_bg");
        WalletWidgets.TopBar(s);

        SagaMazeUIInfo info = Ui.Panel(go, "LevelInfo").AddComponent<SagaMazeUIInfo>();
        info.m_pTxtTitleLevel = Ui.Text(info.gameObject, "Title");
        info.m_pObjTimer = Ui.Image(info.gameObject, "Timer", "icon_timer", false).gameObject;
        info.m_pTxtTimerValue = Ui.Text(info.m_pObjTimer, "Seconds");

        s.m_pPrefInstInfoGoal = Ui.Holder(go, "Goal", SagaWidgets.InfoGoalUI());
        s.m_pObjHatsParent = Ui.Panel(go, "Hats");
        s.m_arrHatProperties = new List<SagaMazeIntroMenu.HatIntro_Properties>();
        foreach (EHatType hat in SagaWidgets.Hats)
        {
            s.m_arrHatProperties.Add(new SagaMazeIntroMenu.HatIntro_Properties { m_eHatType = hat, m_pObjParent = Ui.Holder(s.m_pObjHatsParent, hat.ToString(), SagaWidgets.HatIntroUI()) });
        }

        Widgets.Nav(s,
            Widgets.NavButton(ENavigationButton.BACK, s, "OnBackButton"),
            Widgets.NavButton(ENavigationButton.PLAY, s, "OnPlayButtonClicked", "OnPlayButtonDisabledClicked", true));

        // level 2's tutorial: the goal (OK closes it), then the pirate hat, then Play, each drawn over the gray panel
        s.m_pObjPanelGray = Ui.FullScreen(go, "PanelGray", false);
        s.m_pObjPanelGray.AddComponent<Image>().sprite = Ui.Sprite("panel_gray");
        s.m_pPrefHint = Widgets.HintHolder(go);
        s.m_arrHintWidgetsProperties = new List<HintWidgetProperties>
        {
            Widgets.Hint(ETutorialType.SAGA_LEVEL_2_INTRO_GOAL_HINT, s.m_pPrefInstInfoGoal.gameObject, s, "OnCloseSagaLevel2IntroTutorial", EHintArrowType.UP, EPositionRelativeToReferenceObject.POS_DOWN_LEFT),
            Widgets.Hint(ETutorialType.SAGA_LEVEL_2_INTRO_SELECT_HAT_HINT, s.m_arrHatProperties[1].m_pObjParent.gameObject),
        };
        return s;
    }
}
