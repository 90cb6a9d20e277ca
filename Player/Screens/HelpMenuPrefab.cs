// The help prefabs: MENU_SCREEN_HELP (HelpMenu: a scrolling page with the gameplay tutorial button, the saga basics with
// their pictures, a button per hat and per maze variation, the classic mode, the version and player id; BACK) and
// MENU_POPUP_HELP_VARIATION (HelpVariationPopup: a variation's hint with its OK button).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the help screen and the variation popup as screens made in code. Build lays out a
/// scrolling page of titled sections made by Section, and hands the HelpMenu the holders, panels
/// and lists it works with. The version and player id texts are left empty. The variation list in
/// Build and the hint list in BuildVariation walk the same inclusive enum range, from MOVING_FRUIT
/// to TIMED_LEVEL, so the two must change together.
/// </summary>
public static class HelpMenuPrefab
{
    public static MenuScreen Build()
    {
        HelpMenu s = Ui.Screen<HelpMenu>(EMenuScreenType.MENU_SCREEN_HELP);
        GameObject go = s.gameObject;
        // The background sprite goes on the screen object itself, under everything built below.
        go.AddComponent<Image>().sprite = Ui.Sprite("menu_bg");
        Ui.Text(go, "Title", Ui.Label("HELP_MENU_TITLE"));
        GameObject scroll = Ui.Panel(go, "Scroll");
        scroll.AddComponent<ScrollRect>();
        // The scrollbar is created on the screen object, beside the scroll panel rather than
        // inside it.
        s.m_pVerticalScrollbar = Ui.Panel(go, "Scrollbar").AddComponent<Scrollbar>();
        // Every section, text and holder below is parented to this content panel.
        GameObject page = Ui.Panel(scroll, "Content");

        // hidden when the help is opened from a pause screen
        s.m_pPanelGameplayTutorial = Ui.Panel(page, "PanelGameplayTutorial");
        s.m_pBtnPlayTutorial = Ui.Button(s.m_pPanelGameplayTutorial, "PlayTutorial", s, "OnPlayTutorialButtonClicked", Ui.Label("HELP_GAMEPLAY_TUTORIAL"));
        s.m_pPanelSpace_1 = Ui.Panel(page, "Space1");
        s.m_pPanelSeparate = Ui.Image(page, "Separator", "help_separator").gameObject;
        s.m_pPanelSpace_2 = Ui.Panel(page, "Space2");

        GameObject basics = Section(page, "SagaBasics", "BTN_HELP_SAGA_BASICS");
        Ui.Text(basics, "ClearMaze", Ui.Label("HELP_SAGA_BASICS_CLEAR_MAZE"));
        s.m_pPrefParentScoreChestBar = Ui.Holder(basics, "ScoreChests", ChestWidgets.ScoreChestWidget());
        Ui.Text(basics, "CompleteGoal", Ui.Label("HELP_SAGA_BASICS_COMPLETE_GOAL"));
        s.m_pPrefParentInfoGoal = Ui.Holder(basics, "InfoGoal", SagaWidgets.InfoGoalUI());
        Ui.Text(basics, "Gate", Ui.Label("HELP_SAGA_BASICS_GATE"));
        s.m_pPrefParentGate = Ui.Holder(basics, "GatePicture", Picture("HelpGate", "help_gate"));
        Ui.Text(basics, "EpicChest", Ui.Label("HELP_SAGA_BASICS_EPIC_CHEST"));
        s.m_pPrefParentEpicChest = Ui.Holder(basics, "EpicChestPicture", ChestWidgets.ChestUI());

        GameObject hats = Section(page, "SagaHats", "BTN_HELP_SAGA_HATS");
        Ui.Text(hats, "Hat", Ui.Label("HELP_SAGA_HATS_HAT"));
        Ui.Text(hats, "Fuel", Ui.Label("HELP_SAGA_HATS_FUEL"));
        s.m_pPrefParentFuelDrops = Ui.Holder(hats, "FuelDrops", Picture("HelpFuelDrops", "help_fuel_drops"));
        Ui.Text(hats, "Activate", Ui.Label("HELP_SAGA_HATS_ACTIVATE"));
        s.m_pPrefParentIngameHatFill = Ui.Holder(hats, "HatFill", Picture("HelpIngameHatFill", "help_ingame_hat_fill"));
        Ui.Text(hats, "TapToLearn", Ui.Label("HELP_SAGA_HATS_TAP_TO_LEARN"));
        GameObject hatButtons = Ui.Panel(hats, "Hats");
        // A new list replaces any the screen held. Each entry pairs a hat type with its button
        // holder, which is named after the enum value, such as HAT_PIRATE.
        s.m_arrHatsProperties = new List<ButtonHelpHatProperties>();
        // Four hats, added in this order.
        foreach (EHatType hat in new[] { EHatType.HAT_PIRATE, EHatType.HAT_ZEUS, EHatType.HAT_MAGICIAN, EHatType.HAT_ALIEN })
        {
            s.m_arrHatsProperties.Add(new ButtonHelpHatProperties { m_eType = hat, m_pPrefParent = Ui.Holder(hatButtons, hat.ToString(), SagaWidgets.ButtonHelpHat()) });
        }

        GameObject variations = Section(page, "SagaVariations", "BTN_HELP_SAGA_LEVEL_VARIATIONS");
        Ui.Text(variations, "Description", Ui.Label("HELP_SAGA_VARIATIONS_DESC"));
        Ui.Text(variations, "TapToLearn", Ui.Label("HELP_SAGA_VARIATIONS_TAP_TO_LEARN"));
        s.m_pParentVariations = Ui.Panel(variations, "Variations");
        // The variation button prefab is built once and stored on the screen; it is not parented
        // to the page here.
        s.m_pPrefButtonHelpVariation = ButtonHelpVariation();
        s.m_arrVariationTypes = new List<ETutorialType>();
        // Every enum value from MOVING_FRUIT up to TIMED_LEVEL inclusive is added, so any member
        // declared between those two joins the list.
        for (ETutorialType t = ETutorialType.MOVING_FRUIT; t <= ETutorialType.TIMED_LEVEL; t++)
        {
            s.m_arrVariationTypes.Add(t);
        }

        GameObject classic = Section(page, "Classic", "BTN_MAIN_CLASSIC");
        // Each text object is named after its own label key.
        foreach (string key in new[] { "HELP_CLASSIC_DESC", "HELP_CLASSIC_QUARTER", "HELP_CLASSIC_NO_STAGES", "HELP_CLASSIC_DIFFICULTY", "HELP_CLASSIC_CHESTS" })
        {
            Ui.Text(classic, key, Ui.Label(key));
        }
        s.m_pPrefParentClassicChest = Ui.Holder(classic, "ClassicChestPicture", ChestWidgets.ChestUI());
        Ui.Text(classic, "HELP_CLASSIC_CHECK_POINT", Ui.Label("HELP_CLASSIC_CHECK_POINT"));

        // Both texts are created empty.
        s.m_pTextVersion = Ui.Text(page, "Version");
        s.m_pTextPID = Ui.Text(page, "PID");
        // BACK is the only navigation button.
        Widgets.Nav(s, Widgets.NavButton(ENavigationButton.BACK, s, "OnExitButtonClicked"));
        return s;
    }

    public static MenuScreen BuildVariation()
    {
        HelpVariationPopup s = Ui.Screen<HelpVariationPopup>(EMenuScreenType.MENU_POPUP_HELP_VARIATION, true);
        Widgets.Shade(s);
        s.m_pPrefHint = Widgets.HintHolder(s.gameObject);
        // This is the same range as Build's variation list. Each hint is wired to the popup's
        // OnOkButtonClicked and has no arrow.
        for (ETutorialType t = ETutorialType.MOVING_FRUIT; t <= ETutorialType.TIMED_LEVEL; t++)
        {
            s.m_arrHintWidgetsProperties.Add(Widgets.Hint(t, null, s, "OnOkButtonClicked", EHintArrowType.NONE));
        }
        return s;
    }

    static GameObject Section(GameObject page, string name, string title)
    {
        // The caller adds its lines to the returned panel, below the localized title.
        GameObject go = Ui.Panel(page, name);
        Ui.Text(go, "Title", Ui.Label(title));
        return go;
    }

    // The button of a maze variation (its icon from the saga map's variation icons); a tap explains the variation.
    static ButtonHelpVariation ButtonHelpVariation()
    {
        // A new prefab is made on each call. The click is wired through Ui.Listen to the
        // component's OnClick, and the icon image starts without a sprite.
        GameObject go = Ui.Prefab("ButtonHelpVariation");
        go.AddComponent<Image>().sprite = Ui.Sprite("help_variation_btn_bg");
        Button btn = go.AddComponent<Button>();
        ButtonHelpVariation b = go.AddComponent<ButtonHelpVariation>();
        Ui.Listen(btn.onClick, b, "OnClick");
        b.m_pImgVariation = Ui.Image(go, "Icon");
        return b;
    }

    // A picture prefab (art placeholder).
    static GameObject Picture(string name, string sprite)
    {
        // Unlike the Picture helpers that look a prefab up with Ui.Find first, this one always
        // makes a new prefab.
        GameObject go = Ui.Prefab(name);
        go.AddComponent<Image>().sprite = Ui.Sprite(sprite);
        return go;
    }
}
