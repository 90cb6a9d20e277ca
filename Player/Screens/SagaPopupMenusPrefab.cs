// The saga side's popup prefabs: the hat popups (MENU_POPUP_HAT_INTRO: info, unlocked, out of fuel (free or paid), and
// the floating texts "locked", "not in this level", "select a hat"), the epic chest (MENU_POPUP_EPIC_CHEST_INFO: locked
// hint, the chest opening, or "already claimed") and the saga gate hints (MENU_POPUP_TUTORIAL_SAGA_GATE).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class SagaPopupMenusPrefab
{
    /// <summary>
    /// Builds the hat popup as a popup screen with a hidden gray panel and seven popups, each
    /// tagged with its EHatPopupType; several types share a prefab (HatPopup for info and unlocked,
    /// HatChargePopup for the paid and free recharge, a floating text for the three short
    /// messages).
    /// </summary>
    public static MenuScreen BuildHatIntro()
    {
        HatPopupMenu s = Ui.Screen<HatPopupMenu>(EMenuScreenType.MENU_POPUP_HAT_INTRO, true);
        s.m_pPanelGray = Ui.FullScreen(s.gameObject, "PanelGray", false);
        s.m_pPanelGray.AddComponent<Image>().sprite = Ui.Sprite("panel_gray");
        s.m_arrPopupsProp = new List<HatPopupProperties>
        {
            Popup(s, "HatInfo", SagaWidgets.HatPopup(), EHatPopupType.INFO),
            Popup(s, "HatUnlocked", SagaWidgets.HatPopup(), EHatPopupType.UNLOCKED),
            Popup(s, "HatRecharge", SagaWidgets.HatChargePopup(), EHatPopupType.OUT_OF_MAGIC_DUST),
            Popup(s, "HatRechargeFree", SagaWidgets.HatChargePopup(), EHatPopupType.OUT_OF_MAGIC_DUST_FREE),
            Popup(s, "HatLocked", Widgets.FloatingText(), EHatPopupType.LOCKED),
            Popup(s, "HatNotInLevel", Widgets.FloatingText(), EHatPopupType.UNLOCKED_SPECIAL_LEVEL_LOCKED),
            Popup(s, "SelectHat", Widgets.FloatingText(), EHatPopupType.TRY_TO_PLAY_WITHOUT_HAT_SELECTED),
        };
        // One color set per hat, added in the order of SagaWidgets.Hats, the same order the intro
        // menu's hat buttons are built in.
        s.m_arrHatInfoUI = new List<HatInfoPopupUIProperties>();
        foreach (EHatType hat in SagaWidgets.Hats)
        {
            s.m_arrHatInfoUI.Add(SagaWidgets.HatColors(hat));
        }
        return s;
    }

    static HatPopupProperties Popup(HatPopupMenu s, string name, GameObject prefab, EHatPopupType type)
    {
        // The holder is created inactive, so every popup starts hidden; its prefab is instantiated
        // under it only when a script first asks for its object.
        return new HatPopupProperties { m_pPopupParent = Ui.Holder(s.gameObject, name, prefab, false).gameObject, m_eHatPopupType = type };
    }

    public static MenuScreen BuildEpicChestInfo()
    {
        EpicChestInfoPopupMenu s = Ui.Screen<EpicChestInfoPopupMenu>(EMenuScreenType.MENU_POPUP_EPIC_CHEST_INFO, true);
        Widgets.Shade(s);
        // The chest holder stays active, unlike the hidden "Claimed" panel below it.
        s.m_pObjParentOpenChest = Ui.Holder(s.gameObject, "Chest", ChestWidgets.OpenChest());
        // "already claimed": a floating text under the chest, made by the PrefabInstance on the popup itself
        GameObject claimed = Ui.Panel(s.gameObject, "Claimed", false);
        claimed.AddComponent<PrefabInstance>().prefab = Widgets.FloatingText();
        EpicChestClaimedPopup popup = claimed.AddComponent<EpicChestClaimedPopup>();
        popup.m_eType = EEpicChestPopupType.CLAIMED;
        // The claimed popup is the list's only entry.
        s.m_arrPopups = new List<EpicChestPopup> { popup };
        s.m_pPrefHint = Widgets.HintHolder(s.gameObject);
        // The locked chest hint points at no object (null) and has no arrow; dismissing it calls
        // OnHintDismiss.
        s.m_arrHintWidgetsProperties.Add(Widgets.Hint(ETutorialType.SAGA_MAP_CHEST_LOCKED, null, s, "OnHintDismiss", EHintArrowType.NONE));
        return s;
    }

    public static MenuScreen BuildSagaGate()
    {
        // Both gate hints below go through the same OK handler, so one screen serves both
        // tutorials.
        TutorialSagaGatePopupMenu s = Ui.Screen<TutorialSagaGatePopupMenu>(EMenuScreenType.MENU_POPUP_TUTORIAL_SAGA_GATE, true);
        Widgets.Shade(s);
        s.m_pPrefHint = Widgets.HintHolder(s.gameObject);
        foreach (ETutorialType t in new[] { ETutorialType.SAGA_GATE_CLICK_ON_LOCKED_GATE_HINT, ETutorialType.SAGA_GATE_LAST_LEVEL_CLEARED_AND_NOT_ENOUGH_PIZZA_HINT })
        {
            s.m_arrHintWidgetsProperties.Add(Widgets.Hint(t, null, s, "OnOkButtonClicked", EHintArrowType.NONE));
        }
        return s;
    }
}
