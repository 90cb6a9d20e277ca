// The in-game HUD prefab (MENU_SCREEN_INGAME): saga top (hat charge, goal, score) or classic top (high score, score),
// the bottom panel with the pause button and the stage, the swipe arrow, the side backgrounds, the classic tier chest
// and the debug panel (hidden by the screen's Start).
using UnityEngine;
using UnityEngine.UI;

public static class GameScreenMenuPrefab
{
    public static MenuScreen Build()
    {
        GameScreenMenu s = Ui.Screen<GameScreenMenu>(EMenuScreenType.MENU_SCREEN_INGAME);
        GameObject go = s.gameObject;

        // saga top: the hat's charge, the goal with its tick, the score
        s.m_TopPanelSaga = Rect(Ui.Panel(go, "TopPanelSaga"), Screen.width, 200f);
        GameObject top = s.m_TopPanelSaga.gameObject;
        s.m_PanelHat = Ui.Panel(top, "PanelHat");
        s.m_ImgCurrentHat = Ui.Image(s.m_PanelHat, "Hat");
        s.m_HatSliderFill = Ui.Panel(s.m_PanelHat, "HatCharge").AddComponent<Slider>();
        s.m_HatSliderText = Ui.Text(s.m_PanelHat, "HatChargeText");
        s.m_PanelGoal = Ui.Panel(top, "PanelGoal");
        s.m_ImgObjective = Ui.Image(s.m_PanelGoal, "Goal");
        s.m_ObjText = Ui.Text(s.m_PanelGoal, "GoalText");
        s.m_ImgGoalTick = Ui.Image(s.m_PanelGoal, "GoalTick", "goal_failed");
        s.m_pSpriteGoalOk = Ui.Sprite("goal_ok");
        s.m_pSpriteGoalFailed = Ui.Sprite("goal_failed");
        s.m_PanelScore = Ui.Panel(top, "PanelScore");
        s.m_ScoreText = Ui.Text(s.m_PanelScore, "Score", "0");

        // classic top: high score and score
        s.m_TopPanelClassic = Rect(Ui.Panel(go, "TopPanelClassic", false), Screen.width, 200f);
        s.m_ClassicHighScoreText = Ui.Text(s.m_TopPanelClassic.gameObject, "HighScore", "0");
        s.m_ClassicScoreText = Ui.Text(s.m_TopPanelClassic.gameObject, "Score", "0");

        // bottom: pause and the stage number
        s.m_BottomPanel = Rect(Ui.Panel(go, "BottomPanel"), 0f, 300f);
        s.m_PauseButton = (RectTransform)Ui.Button(s.m_BottomPanel.gameObject, "Pause", s, "OnPauseButton").transform;
        s.m_StageText = Ui.Text(s.m_BottomPanel.gameObject, "Stage");
        s.m_PanelClassicTierChest = Ui.Panel(go, "PanelClassicTierChest", false);
        Rect(s.m_PanelClassicTierChest, 1152f, 300f);
        Ui.Image(s.m_PanelClassicTierChest, "TierChest", "classic_tier_chest");

        s.m_SwipeAnimation = (RectTransform)Ui.Image(go, "SwipeAnimation", "swipe_arrow").transform;
        s.m_LeftPanelBackground = (RectTransform)Ui.Image(go, "LeftPanelBackground", "gameplay_side_bg").transform;
        s.m_RightPanelBackground = (RectTransform)Ui.Image(go, "RightPanelBackground", "gameplay_side_bg").transform;

        // debug: win, lose, a life more or less, god mode
        s.m_pDebugPanel = Ui.Panel(go, "DebugPanel");
        Ui.Button(s.m_pDebugPanel, "DebugWin", s, "OnWinButtonClick", "WIN");
        Ui.Button(s.m_pDebugPanel, "DebugLose", s, "OnLoseButtonClick", "LOSE");
        Ui.Button(s.m_pDebugPanel, "DebugLifePlus", s, "OnLifePlusButtonClick", "LIFE+");
        Ui.Button(s.m_pDebugPanel, "DebugLifeMinus", s, "OnLifeMinusButtonClick", "LIFE-");
        s.toggleGodmode = Ui.Panel(s.m_pDebugPanel, "GodMode").AddComponent<Toggle>();
        s.toggleGodmode.isOn = false;
        return s;
    }

    static RectTransform Rect(GameObject go, float width, float height)
    {
        RectTransform rt = (RectTransform)go.transform;
        rt.sizeDelta = new Vector2(width, height);
        return rt;
    }
}
