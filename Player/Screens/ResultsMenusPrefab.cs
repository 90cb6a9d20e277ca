// The results screen prefabs: saga win (MENU_SCREEN_SAGA_MAZE_WIN_RESULTS: goal, score, score chests, the chest opening,
// the rewards recap, navigation Next (PLAY) / Retry (REPLAY), tutorial hints), saga lose (MENU_SCREEN_SAGA_MAZE_LOSE_RESULTS:
// the defeat message, Back / Retry) and classic (MENU_SCREEN_CLASSIC_RESULTS: stats, score, tier chests, Home / Retry).
using UnityEngine;
using UnityEngine.UI;

public static class ResultsMenusPrefab
{
    public static MenuScreen BuildSagaWin()
    {
        SagaMazeWinResultsMenu s = Ui.Screen<SagaMazeWinResultsMenu>(EMenuScreenType.MENU_SCREEN_SAGA_MAZE_WIN_RESULTS);
        GameObject go = s.gameObject;
        go.AddComponent<Image>().sprite = Ui.Sprite("results_win_bg");
        LevelTitle(go);
        s.m_pObjParentInfoGoal = Ui.Holder(go, "Goal", SagaWidgets.InfoGoalUI(false));
        s.m_pObjParentScoreWidget = Ui.Holder(go, "Score", ChestWidgets.ScoreResultsWidget());
        // tapped to open the chest won: the screen's pointer handlers look for it under the finger
        s.m_pParentPrefScoreChestBar = Ui.Holder(go, "ScoreChests", ChestWidgets.ScoreChestsBar());
        s.m_pPrefParentAllRewards = Ui.Holder(go, "Rewards", ChestWidgets.RewardsRecap());
        Widgets.Nav(s,
            Widgets.NavButton(ENavigationButton.REPLAY, s, "OnReplayButtonClicked"),
            Widgets.NavButton(ENavigationButton.PLAY, s, "OnBackButton", null, true));
        s.m_pObjParentOpenChest = Ui.Holder(go, "Chest", ChestWidgets.OpenChest());
        // the tutorials: a gray panel over the screen, the chests bar or the Next button drawn on top, and the hint
        s.m_pObjPanelGray = Ui.FullScreen(go, "PanelGray", false);
        s.m_pObjPanelGray.AddComponent<Image>().sprite = Ui.Sprite("panel_gray");
        s.m_pPrefHint = Widgets.HintHolder(go);
        s.m_arrHintWidgetsProperties.Add(Widgets.Hint(ETutorialType.SAGA_RESULTS_WIN_MENU_LEVEL1_SCORE_CHEST_HINT, null));
        s.m_arrHintWidgetsProperties.Add(Widgets.Hint(ETutorialType.SAGA_RESULTS_WIN_MENU_LEVEL1_NEXT_BTN_HINT, null));
        s.m_arrHintWidgetsProperties.Add(Widgets.Hint(ETutorialType.SAGA_RESULTS_WIN_MENU_LEVEL2_NEXT_BTN_HINT, null));
        // over everything while the results animate: a tap skips to the end of the animations (the screen handles it)
        s.m_pObjPanelStopTap = Ui.FullScreen(go, "PanelStopTap");
        s.m_pObjPanelStopTap.AddComponent<Image>().sprite = Ui.Sprite("transparent");
        return s;
    }

    public static MenuScreen BuildSagaLose()
    {
        SagaMazeLoseResultsMenu s = Ui.Screen<SagaMazeLoseResultsMenu>(EMenuScreenType.MENU_SCREEN_SAGA_MAZE_LOSE_RESULTS);
        GameObject go = s.gameObject;
        go.AddComponent<Image>().sprite = Ui.Sprite("results_lose_bg");
        LevelTitle(go);
        s.m_pDefeatWidgetParent = Ui.Holder(go, "Defeat", DefeatWidget());
        Widgets.Nav(s,
            Widgets.NavButton(ENavigationButton.BACK, s, "OnBackButton"),
            Widgets.NavButton(ENavigationButton.REPLAY, s, "OnReplayButtonClicked", null, true));
        return s;
    }

    public static MenuScreen BuildClassic()
    {
        ClassicResultsMenu s = Ui.Screen<ClassicResultsMenu>(EMenuScreenType.MENU_SCREEN_CLASSIC_RESULTS);
        GameObject go = s.gameObject;
        go.AddComponent<Image>().sprite = Ui.Sprite("results_classic_bg");
        GameObject stats = Ui.Panel(go, "Stats");
        s.m_pTxtStatPelletsEaten = Ui.Text(stats, "Pellets");
        s.m_pTxtStatPowerPelletsEaten = Ui.Text(stats, "PowerPellets");
        s.m_pTxtStatFruitsEaten = Ui.Text(stats, "Fruits");
        s.m_pTxtStatGhostsEaten = Ui.Text(stats, "Ghosts");
        s.m_pPrefParentScoreResultsWidget = Ui.Holder(go, "Score", ChestWidgets.ScoreResultsWidgetCount());
        s.m_pPanelNoChest = Ui.Panel(go, "NoChest", false);
        s.m_pPrefParentChestForbidden = Ui.Holder(s.m_pPanelNoChest, "ChestForbidden", ChestWidgets.ChestUI());
        s.m_pPanelChestsWon = Ui.Panel(go, "ChestsWon", false);
        s.m_pTxtStageCompleted = Ui.Text(s.m_pPanelChestsWon, "StageCompleted");
        s.m_pPrefParentChestsReceived = Ui.Holder(s.m_pPanelChestsWon, "ChestsReceived", ChestWidgets.ClassicChestsReceived());
        Ui.Text(s.m_pPanelChestsWon, "TapToOpen", Ui.Label("TAP_TO_OPEN"));
        s.m_pPanelAllRewardsRecap = Ui.Panel(go, "AllRewards", false);
        s.m_pPrefParentRewardsRecap = Ui.Holder(s.m_pPanelAllRewardsRecap, "Rewards", ChestWidgets.RewardsRecap());
        Widgets.Nav(s,
            Widgets.NavButton(ENavigationButton.HOME, s, "OnButtonHomeClicked"),
            Widgets.NavButton(ENavigationButton.REPLAY, s, "OnButtonRetryClicked", null, true));
        s.m_pPrefParentOpenChest = Ui.Holder(go, "Chest", ChestWidgets.OpenChest());
        return s;
    }

    // "LEVEL 3": the saga level's title.
    static void LevelTitle(GameObject go)
    {
        SagaMazeUIInfo info = Ui.Panel(go, "LevelInfo").AddComponent<SagaMazeUIInfo>();
        info.m_pTxtTitleLevel = Ui.Text(info.gameObject, "Title");
    }

    // The lost level's message: Blinky and "BLINKY WINS! TRY AGAIN".
    static GameObject DefeatWidget()
    {
        GameObject go = Ui.Find("DefeatWidget");
        if (go == null)
        {
            go = Ui.Prefab("DefeatWidget");
            Ui.Image(go, "Blinky", "defeat_blinky");
            Ui.Text(go, "Title", Ui.Label("BLINKY_WINS"));
            Ui.Text(go, "TryAgain", Ui.Label("TRY_AGAIN"));
        }
        return go;
    }
}
