// The classic mode prefabs: MENU_SCREEN_CLASSIC_INTRO (next tier chest, checkpoint stage selector, PLAY for a quarter, the
// wallet top bar whose transaction animation starts the game, the play hint) and MENU_POPUP_CLASSIC_CHESTS_INFO (the tiers list).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class ClassicIntroMenuPrefab
{
    public static MenuScreen Build()
    {
        ClassicIntroMenu s = Ui.Screen<ClassicIntroMenu>(EMenuScreenType.MENU_SCREEN_CLASSIC_INTRO);
        GameObject go = s.gameObject;
        go.AddComponent<Image>().sprite = Ui.Sprite("classic_bg");
        WalletWidgets.TopBar(s);
        Ui.Text(go, "Title", Ui.Label("BTN_MAIN_CLASSIC"));
        s.m_pAnimationPrefabInstance = Ui.Holder(go, "Animation", Picture("ClassicIntroAnimation", "classic_intro_anim"));

        s.m_pPanelNextChest = Ui.Panel(go, "PanelNextChest");
        Ui.Text(s.m_pPanelNextChest, "Label", Ui.Label("NEXT_CHEST"));
        s.m_pNextChestBtnPrefabInstance = Ui.Holder(s.m_pPanelNextChest, "NextChest", Nested("ClassicNextChestButton", "NextChest"));
        s.m_pTxtStageNo = Ui.Text(s.m_pPanelNextChest, "StageNo");
        s.m_pPanelNoMmoreChests = Ui.Panel(go, "PanelNoMoreChests", false);
        Ui.Text(s.m_pPanelNoMmoreChests, "Label", Ui.Label("NO_MORE_CLASSIC_CHESTS"));

        GameObject checkpoint = Ui.Panel(go, "CheckPoint");
        s.m_pSelectStageLeftBtnPrefabInstance = Ui.Holder(checkpoint, "Left", Nested("ClassicArrowLeft", "Left"));
        s.m_pTxtCheckPoint = Ui.Text(checkpoint, "Stage");
        s.m_pSelectStageRightBtnPrefabInstance = Ui.Holder(checkpoint, "Right", Nested("ClassicArrowRight", "Right"));

        NavigationButtonProperties play = Widgets.NavButton(ENavigationButton.PLAY, s, "OnPlayBtnClicked", null, true);
        play.m_bHasLabel = true;
        play.m_sLabelTxt = "PLAY_BTN_LABEL_PRICE";
        play.m_pSpriteLabelItem = Ui.Sprite("icon_quarter");
        Widgets.Nav(s, Widgets.NavButton(ENavigationButton.BACK, s, "OnBackBtnClicked"), play);

        // the play hint points at the PLAY button (set by the menu's Awake)
        s.m_pPrefHint = Widgets.HintHolder(go);
        s.m_arrHintWidgetsProperties.Add(Widgets.Hint(ETutorialType.CLASSIC_INTRO_MENU_PLAY_HINT, null));
        return s;
    }

    public static MenuScreen BuildChestsInfo()
    {
        ClassicChestsInfoPopup s = Ui.Screen<ClassicChestsInfoPopup>(EMenuScreenType.MENU_POPUP_CLASSIC_CHESTS_INFO, true);
        Widgets.Shade(s);
        GameObject panel = Ui.Panel(s.gameObject, "Panel");
        panel.AddComponent<Image>().sprite = Ui.Sprite("popup_bg");
        Ui.Text(panel, "Title", Ui.Label("CLASSIC_CHESTS_INFO_POPUP_TITLE"));
        GameObject scroll = Ui.Panel(panel, "Scroll");
        s.m_pScrollRect = scroll.AddComponent<ScrollRect>();
        s.m_pContent = (RectTransform)Ui.Panel(scroll, "Content").transform;
        // the tier line the list is cloned from (hidden once the list is built)
        GameObject line = Ui.Panel(s.m_pContent.gameObject, "ChestInfo");
        ((RectTransform)line.transform).sizeDelta = new Vector2(800f, 200f);
        Ui.Image(line, "Chest", "chest_classic_tier");
        foreach (string state in new[] { "Completed", "Complete" })
        {
            Ui.Text(Ui.Panel(Ui.Panel(line, state), "Panel_Text"), "Text");
        }
        s.m_pChestInfoRef = s.m_pEditChestInfo = (RectTransform)line.transform;
        s.m_pXBtnPrefabInstance = Ui.Holder(panel, "Close", WalletWidgets.CloseChild());
        return s;
    }

    // A picture prefab (art placeholder).
    static GameObject Picture(string name, string sprite)
    {
        GameObject go = Ui.Find(name);
        if (go == null)
        {
            go = Ui.Prefab(name);
            go.AddComponent<Image>().sprite = Ui.Sprite(sprite);
        }
        return go;
    }

    // A prefab whose first child is its button (the menu wires the first child that has a Button).
    static GameObject Nested(string name, string button)
    {
        GameObject go = Ui.Find(name);
        if (go == null)
        {
            go = Ui.Prefab(name);
            Ui.Button(go, button, null, null);
        }
        return go;
    }
}
