// The main menu prefab (MENU_SCREEN_MAIN): Saga, Classic and Tournaments picture buttons, the free chest, the survey button,
// the sound toggle, the tutorial hints, and the navigation bar (sound placeholder, help, mazes).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class MainMenuPrefab
{
    public static MenuScreen Build()
    {
        MainMenu s = Ui.Screen<MainMenu>(EMenuScreenType.MENU_SCREEN_MAIN);
        GameObject go = s.gameObject;
        go.AddComponent<Image>().sprite = Ui.Sprite("menu_bg");
        WalletWidgets.TopBar(s);
        Ui.Image(go, "Logo", "pacman_logo");

        GameObject buttons = Ui.Panel(go, "Buttons");
        s.m_arrBtnsProperties = new List<MainMenu.Btn_Rectangle_TopLabelWithBgProperties>
        {
            Big(buttons, "Saga", "BTN_MAIN_SAGA", s, "OnSagaButtonClick", null),
            Big(buttons, "Classic", "BTN_MAIN_CLASSIC", s, "OnClassicButtonClick", null),
            // set DISABLED_INTERACTABLE by MainMenu.Awake: its taps go to the disabled event, which shows "coming soon"
            Big(buttons, "Tournaments", "BTN_MAIN_TOURNAMENTS", s, "OnTournamentsButtonClick", "OnTournamentsButtonClick"),
        };
        s.m_pPrefParentFreeChest = Ui.Holder(go, "FreeChest", ButtonFreeChest());
        s.m_pSurveyButton = Ui.Button(go, "Survey", s, "OnSurveyButtonClick", Ui.Label("SURVEY_MAIN_MENU_BTN")).gameObject;

        // the toggle is moved onto the navigation bar's sound placeholder two frames after the menu wakes
        s.m_pPropSound = Widgets.PropToggle(go, "Sound", s, "OnSoundButtonClicked");
        Widgets.Nav(s,
            Widgets.NavButton(ENavigationButton.HELP, s, "OnHelpButtonClicked"),
            Widgets.NavButton(ENavigationButton.MAZES, s, "OnMazesButtonClick"),
            Widgets.NavButton(ENavigationButton.SOUND, s, "OnSoundButtonClicked"));

        // the tutorials: a gray panel over the menu, the highlighted button drawn on top of it, and the hint
        s.m_pObjPanelGray = Ui.FullScreen(go, "PanelGray", false);
        s.m_pObjPanelGray.AddComponent<Image>().sprite = Ui.Sprite("panel_gray");
        s.m_pPrefHint = Widgets.HintHolder(go);
        s.m_pSagaHintPrefParent = Widgets.HintHolder(go, "SagaHint");
        s.m_arrHintWidgetsProperties = new List<HintWidgetProperties>
        {
            Widgets.Hint(ETutorialType.MAIN_MENU_FREE_CHEST_HINT, s.m_pPrefParentFreeChest.gameObject),
            Widgets.Hint(ETutorialType.MAIN_MENU_FREE_CHEST_TIMER_HINT, s.m_pPrefParentFreeChest.gameObject, s, "OnTutorialFreeChestTimerHintButtonClick"),
            Widgets.Hint(ETutorialType.MAIN_MENU_SAGA_HINT, s.m_arrBtnsProperties[0].m_pObjParent.gameObject),
        };
        return s;
    }

    static MainMenu.Btn_Rectangle_TopLabelWithBgProperties Big(GameObject parent, string name, string label, MainMenu s, string method, string disabledMethod)
    {
        // the picture (art: a blank texture of the picture's size, cut by the button to its own shape)
        Texture2D tex = new Texture2D(1024, 512) { name = "main_" + name.ToLowerInvariant() };
        Engine.RegisterAsset(tex);
        return new MainMenu.Btn_Rectangle_TopLabelWithBgProperties
        {
            m_pTexture = tex,
            m_pObjParent = Ui.Holder(parent, name, Widgets.ButtonRectangleTopLabelWithBg()),
            m_pEvent = Ui.Event(s, method),
            m_pEventDisabled = Ui.Event(disabledMethod != null ? s : null, disabledMethod),
            m_sLabel = label
        };
    }

    // The free chest button: a chest with its countdown or READY; tapping it when ready opens the chest.
    static GameObject ButtonFreeChest()
    {
        GameObject go = Ui.Find("Button_FreeChest");
        if (go != null)
        {
            return go;
        }
        go = Ui.Prefab("Button_FreeChest");
        Ui.Canvas(go);
        go.AddComponent<Image>().sprite = Ui.Sprite("free_chest_btn_bg");
        Button btn = go.AddComponent<Button>();
        ApplyMaterialOnAllChildren mat = go.AddComponent<ApplyMaterialOnAllChildren>();
        Button_FreeChest b = go.AddComponent<Button_FreeChest>();
        Ui.Listen(btn.onClick, b, "OnFreeChestButtonClick");
        b.m_pBtn = btn;
        b.m_pApplyMaterialOnChildren = mat;
        b.m_pObjFreeChestPanel = Ui.Panel(go, "Panel");
        Ui.Image(b.m_pObjFreeChestPanel, "Chest", "free_chest");
        b.m_pObjOutlineThick = Ui.Image(b.m_pObjFreeChestPanel, "OutlineThick", "free_chest_outline").gameObject;
        b.m_pObjNotification = Ui.Image(b.m_pObjFreeChestPanel, "Notification", "notify").gameObject;
        b.m_pTxtTimer = Ui.Text(b.m_pObjFreeChestPanel, "Timer");
        return go;
    }
}
